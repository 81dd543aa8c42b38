/*
 * Sweeps the skill02 collider forward through the first four points in pos, one point every 0.2
 * seconds, lengthening its capsule at each step and hiding it when done; pos therefore needs at
 * least four entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForwardTransformCtrl : MonoBehaviour
{

    public static ForwardTransformCtrl instance;

    public Transform[] pos;
    int countTr;

    public GameObject skill02Collider;

    int posCount = 4;

    private void Awake()
    {
        instance = this;
    }

    public void ForwardTransformCheck()
    {
        countTr = 0;
        // Height restarts at 3.5 on each call and grows by 3 per move: 6.5, 9.5, 12.5, then 15.5
        // after the fourth point.
        skill02Collider.GetComponent<CapsuleCollider>().height = 3.5f;
        StartCoroutine(ForwardTransform());
    }

    IEnumerator ForwardTransform()
    {
        while (countTr < posCount)
        {
            skill02Collider.SetActive(true);

            skill02Collider.transform.position
                = pos[countTr].position;

            if (countTr < posCount)
            {
                countTr++;
                skill02Collider.GetComponent<CapsuleCollider>().height += 3f;
            }

            // After the fourth move the collider stays there one more step, then is hidden.
            if (countTr == posCount)
            {
                yield return new WaitForSeconds(0.2f);
                countTr = 0;
                skill02Collider.SetActive(false);
                break;

            }

            yield return new WaitForSeconds(0.2f);
        }
    }
}
