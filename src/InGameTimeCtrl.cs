/*
 * Keeps one persistent instance that, on request, freezes game time and then ramps Time.timeScale
 * back up to 1 in steps.
 */
using System.Collections;
using UnityEngine;

public class InGameTimeCtrl : MonoBehaviour
{
    public static InGameTimeCtrl instance;

    float slowTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void InGameResultSlowTime(float time)
    {
        StartCoroutine(SlowTimer(time));
    }


    IEnumerator SlowTimer(float delayTime)
    {
        Time.timeScale = 0;

        while (Time.timeScale < 1.0f)
        {
            // Adding the step before waiting lets the scaled wait elapse. A step of 0.25 gives
            // 0.25, 0.5, 0.75, then 1.
            Time.timeScale += delayTime;
            if (Time.timeScale >= 1.0f)
            {
                Time.timeScale = 1.0f;
                StopCoroutine(SlowTimer(delayTime));
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }



}
