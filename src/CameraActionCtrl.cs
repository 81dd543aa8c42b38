/*
 * Drives short camera effects through a static instance: a brief random shake around a fixed
 * anchor, and a skill focus that pulls the FollowingCamera action offsets in and then eases them
 * back. The focus works only through distanceAwayAction and distanceUpAction, which
 * FollowingCamera adds into the camera position on each pass of its follow loop, so that loop must
 * be running for the zoom to show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(FollowingCamera))]
public class CameraActionCtrl : MonoBehaviour
{
    public static CameraActionCtrl instance;

    public Transform camPos;
    FollowingCamera followCamPos;

    private float duration = 0.2f;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        followCamPos = GetComponent<FollowingCamera>();
    }

    /// <summary>
    /// Shakes only while the wave is active; otherwise the call does nothing.
    /// </summary>
    public void ShakeCheck(float power)
    {
        if (GameManager.instance.waveState)
        {
            StartCoroutine(ShakeCamera(power));
        }
    }

    IEnumerator ShakeCamera(float amount)
    {
        // For 0.2 seconds each pass places the camera at a random point within a sphere of radius
        // amount around camPos, then it snaps back to camPos.
        float timer = duration;
        while (timer > 0)
        {
            transform.localPosition = Random.insideUnitSphere * amount + camPos.position;
            timer -= Time.deltaTime;

            yield return new WaitForSeconds(.01f);
        }

        transform.localPosition = camPos.position;
    }

    public void SkillFocusCamCtrl()
    {
        StartCoroutine(SkillFocusCamStart());
    }

    IEnumerator SkillFocusCamStart()
    {
        bool focusStart = true;
        while (focusStart)
        {
            // Steps of 0.6 and 0.5 reach the -3 and -2.5 caps in about five passes; the clamps
            // make the exact equality test below succeed despite float rounding.
            followCamPos.distanceAwayAction -= 0.6f;
            followCamPos.distanceUpAction -= 0.5f;
            if (followCamPos.distanceAwayAction <= -3f)
            {
                followCamPos.distanceAwayAction = -3f;
            }
            if (followCamPos.distanceUpAction <= -2.5f)
            {
                followCamPos.distanceUpAction = -2.5f;
            }
            if (followCamPos.distanceAwayAction == -3f && followCamPos.distanceUpAction == -2.5f)
            {
                // FocusEnd is invoked by name, so renaming it breaks the half-second hold before
                // easing back.
                Invoke("FocusEnd", 0.5f);
                focusStart = false;
                break;
            }
            yield return new WaitForSeconds(.01f);
        }
    }

    void FocusEnd()
    {
        StartCoroutine(SkillFocusCamEnd());
    }

    IEnumerator SkillFocusCamEnd()
    {
        bool focusEnd = true;
        while (focusEnd)
        {
            // Returns at 0.2 per pass, about fifteen passes for the away offset and thirteen for
            // the up offset, each clamped at zero.
            followCamPos.distanceAwayAction += 0.2f;
            followCamPos.distanceUpAction += 0.2f;
            if (followCamPos.distanceAwayAction >= 0f)
            {
                followCamPos.distanceAwayAction = 0f;
            }
            if (followCamPos.distanceUpAction >= 0f)
            {
                followCamPos.distanceUpAction = 0f;
            }
            if (followCamPos.distanceAwayAction == 0f && followCamPos.distanceUpAction == 0f)
            {
                focusEnd = false;
                break;
            }
            yield return new WaitForSeconds(.01f);
        }

    }
}
