/*
 * Runs a fan trap that pushes the player sideways for a random stretch, then rests and restarts
 * itself. StartFanCheck picks random push speeds from the front, back and direction flags. It
 * starts the fan coroutine only while GameManager reports a wave, and each finished run schedules
 * StartFanCheck again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapFanCtrl : MonoBehaviour
{
    public GameObject trapEffObj;
    public ParticleSystem trapEff;
    public bool fanDirectionType;
    public bool fanFront;
    public bool fanBack;

    private bool isFan;

    private PlayerMovement player;
    private Animator anim;

    float fanSpeedx = 0.1f;
    float fanSpeedz = 0.1f;

    public void StartFanCheck()
    {
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        anim = GetComponentInChildren<Animator>();
        anim.SetBool("isFan", false);

        trapEff.Stop();
        trapEffObj.SetActive(false);

        // fanBack overrides fanFront, so with both set the push along z is positive; with neither
        // it is zero.
        if(fanFront)
        {
            fanSpeedz = Random.Range(-0.1f, -0.2f);
        }
        else
        {
            fanSpeedz = 0;
        }
        if(fanBack)
        {
            fanSpeedz = Random.Range(0.1f, 0.2f);
        }
        else if(!fanFront)
        {
            fanSpeedz = 0;
        }

        if (fanDirectionType)
        {
            fanSpeedx = Random.Range(0.1f, 0.2f);
        }
        else
        {
            fanSpeedx = Random.Range(-0.1f, -0.2f);
        }

        if (!GameManager.instance.waveState)
        {
            StopCoroutine(StartFan());
            SoundManager.instance.TrapAudioStop(0);
        }
        else
        {
            SoundManager.instance.TrapAudioStart(0);
            StartCoroutine(StartFan());
        }
    }

    private IEnumerator StartFan()
    {
        isFan = true;
        anim.SetBool("isFan", true);

        trapEffObj.SetActive(true);
        trapEff.Play();

        // This is a count of steps, not seconds: each loop takes 0.1 off, so 8 gives 80 steps.
        float time = Random.Range(8f, 15f);

        while (isFan)
        {
            time -= 0.1f;

            // Each step moves the player by the fixed speeds, e.g. 80 steps at 0.15 on x moves
            // them 12 units, but no step pushes while they are stuck in paste or using the special
            // skill attack.
            if(!player.isPaste && !player.isSkillSpAttacking)
            {
                player.transform.position = new Vector3(player.transform.position.x + fanSpeedx, player.transform.position.y,
                    player.transform.position.z + fanSpeedz);
            }            

            if(time <= 0)
            {
                SoundManager.instance.TrapAudioStop(0);

                trapEff.Stop();
                trapEffObj.SetActive(false);

                isFan = false;
                anim.SetBool("isFan", false);

                // The fan rests 5 to 10 seconds, then the check runs again and starts a new run
                // only if a wave is still on.
                Invoke("StartFanCheck", Random.Range(5f, 10f));

                break;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }
}
