/*
 * Runs the special skill's hit area: for roughly five seconds it keeps jumping two colliders to
 * randomly chosen points in pos, then hides both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomTransformCtrl : MonoBehaviour
{

    public static RandomTransformCtrl instance;

    public Transform[] pos;

    public GameObject[] skillSpCollider;

    float activeTime = 10f;

    private void Awake()
    {
        instance = this;
    }

    public void RandomTransformColliderCheck()
    {
        activeTime = 10f;
        StartCoroutine(RandomTrasform());
    }

    IEnumerator RandomTrasform()
    {
        while (activeTime > 0f)
        {
            // activeTime counts passes, not seconds: 10 drops by 0.1 per pass, about 100 passes
            // with a 0.05 second wait each.
            activeTime -= 0.1f;

            // The two picks are independent, so both colliders can land on the same point.
            int randA = Random.Range(0, pos.Length);
            int randB = Random.Range(0, pos.Length);

            skillSpCollider[0].transform.position
                = pos[randA].position;
            skillSpCollider[0].SetActive(true);

            skillSpCollider[1].transform.position
                = pos[randB].position;
            skillSpCollider[1].SetActive(true);

            // Hides both on the last pass; calling RandomTransformColliderCheck resets activeTime
            // to 10 and starts a new cycle.
            if (activeTime <= 0f)
            {
                skillSpCollider[0].SetActive(false);
                skillSpCollider[1].SetActive(false);
            }

            yield return new WaitForSeconds(0.05f);
        }
    }
}
