/*
 * Trap that puts the player into the chaos state on touch, with its effect and sound, and clears
 * it after a countdown; StartChaosCheck must run first to fill the effect manager and player
 * references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapChaosCtrl : MonoBehaviour
{
    EffectManager effectManager;
    PlayerMovement player;

    float chaosTime = 10f;

    public void StartChaosCheck()
    {
        effectManager = EffectManager.instance;
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("PLAYER"))
        {
            player.isChaos = true;
            SoundManager.instance.ItemAudioCtrl(8);
            effectManager.ChaosEffectStart();
            StartCoroutine(ChaosStart());
        }
    }

    IEnumerator ChaosStart()
    {
        // time drops 0.1 per pass from 10, so chaos ends after about 100 passes of at least 0.01
        // seconds each; the loop also stops as soon as anything else clears isChaos.
        float time = chaosTime;

        while (player.isChaos == true)
        {
            time -= 0.1f;

            if (time <= 0f)
            {
                player.isChaos = false;
                effectManager.ChaosEffectStop();
            }

            yield return new WaitForSeconds(0.01f);
        }
    }
}
