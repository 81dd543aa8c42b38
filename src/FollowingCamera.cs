/*
 * Keeps the camera behind and above the player along world axes and stacks three sets of offsets:
 * a per-stage base distance, action offsets changed by other code, and attack offsets ramped here.
 * FollowCamStandBy must be called first, since it fills camTr, player and follow before starting
 * the follow loop and an attack ramp. The follow loop re-reads every offset on each pass, so
 * changes from the ramps show on the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowingCamera : MonoBehaviour
{
    public float distanceAway;
    public float distanceUp;
    public float distanceAwayAction;
    public float distanceUpAction;
    public float distanceAwayAttacking;
    public float distanceUpAttacking;

    public float attackRotateCam;

    float awayCam;
    float upCam;

    public Transform follow;

    public PlayerMovement player;

    private Transform camTr;

    public Camera followCam;

    public float rotationCam = 4.5f;

    float clippingCam = 0.3f;

    public void FollowCamStandBy()
    {
        camTr = GetComponent<Transform>();
        player = GameObject.FindGameObjectWithTag("PLAYER").GetComponent<PlayerMovement>();
        follow = player.GetComponent<Transform>();
        StartCoroutine(CameraFollow());
        StartCoroutine(CameraAttackingAction());
    }

    IEnumerator CameraFollow()
    {
        while (GameManager.instance.isCamFollwing)
        {
            // Each total is base + action + attacking; for example away 6.5 + action -3 +
            // attacking 0 puts the camera 3.5 units back.
            awayCam = distanceAway + distanceAwayAction + distanceAwayAttacking;
            upCam = distanceUp + distanceUpAction + distanceUpAttacking;

            // Pitch is the stage angle plus the attack tilt, e.g. 20 + 12 = 32 degrees at full
            // attack on the early stages.
            camTr.transform.rotation = Quaternion.Euler(rotationCam + attackRotateCam, 0f, 0f);
            // Offsets use world up and forward, so the camera does not turn with the player.
            transform.position = follow.position + Vector3.up * upCam - Vector3.forward * awayCam;

            // Stage settings are reapplied on every pass; stages above 7 match no branch and keep
            // whatever values were last set.
            if (GameManager.instance.stageNum < 4)
            {
                followCam.nearClipPlane = clippingCam;
                distanceAway = 6.5f;
                distanceUp = 4.5f;
                rotationCam = 20f;
            }
            else if (GameManager.instance.stageNum == 4)
            {
                // On stages 4 and 7 the near clip plane is pushed out to 5 except during the
                // special attack.
                if (player.isSkillSpAttacking == false)
                {
                    followCam.nearClipPlane = 5f;
                }
                else
                {
                    followCam.nearClipPlane = clippingCam;
                }

                distanceAway = 7f;
                distanceUp = 7f;
                rotationCam = 40f;
            }
            else if (GameManager.instance.stageNum >= 5 && GameManager.instance.stageNum <= 6)
            {
                followCam.nearClipPlane = clippingCam;

                distanceAway = 7f;
                distanceUp = 7f;
                rotationCam = 40f;
            }
            else if (GameManager.instance.stageNum == 7)
            {
                if (player.isSkillSpAttacking == false)
                {
                    followCam.nearClipPlane = 5f;
                }
                else
                {
                    followCam.nearClipPlane = clippingCam;
                }
                distanceAway = 7f;
                distanceUp = 7f;
                rotationCam = 40f;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    public void CameraAttackingActionStart()
    {
        StartCoroutine(CameraAttackingAction());
    }

    public void CameraAttackingActionEnd()
    {
        StartCoroutine(CameraNonAttackingAction());
    }

    public IEnumerator CameraAttackingAction()
    {
        // Runs only while some attack flag is set, adding 0.5 degrees of tilt and 0.1 height per
        // pass up to caps of 12 and 2; it ends early if every attack flag clears.
        while (player.isAttacking || player.isSkill01Attacking || player.isSkill02Attacking || player.isSkillSpAttacking)
        {
            attackRotateCam += 0.5f;
            distanceUpAttacking += 0.1f;

            if (attackRotateCam > 12f)
            {
                attackRotateCam = 12f;
            }
            if (distanceUpAttacking > 2f)
            {
                distanceUpAttacking = 2f;
            }

            // Both values must be clamped to their caps before this equality test can end the
            // loop.
            if (attackRotateCam == 12f && distanceUpAttacking == 2f)
            {
                break;
            }

            yield return new WaitForSeconds(.01f);
        }
    }

    public IEnumerator CameraNonAttackingAction()
    {
        // Runs when the wave is cleared or failed, or no attack flag is set, removing the tilt and
        // height in the same steps until both reach zero.
        while (GameManager.instance.waveClear || GameManager.instance.waveFail
            || player.isAttacking == false && player.isSkill01Attacking == false && player.isSkill02Attacking == false && player.isSkillSpAttacking == false)
        {
            attackRotateCam -= 0.5f;
            distanceUpAttacking -= 0.1f;

            if (attackRotateCam < 0f)
            {
                attackRotateCam = 0f;
            }
            if (distanceUpAttacking < 0f)
            {
                distanceUpAttacking = 0f;
            }

            if (attackRotateCam == 0f && distanceUpAttacking == 0f)
            {
                break;
            }
            yield return new WaitForSeconds(.01f);
        }
    }

    public void FollowCamReset()
    {
        StopCoroutine(CameraFollow());
    }

}
