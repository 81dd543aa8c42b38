/*
 * Traps the player in paste on contact, setting isPaste for about ten seconds and playing a sound
 * and effect. StartPasteCheck must run first to cache the player and effect manager that the
 * trigger uses. The trigger collider is switched off on contact and back on 2.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapPasteCtrl : MonoBehaviour
{
    private PlayerMovement player;
    private EffectManager effectManager;

    public SphereCollider sphere;

    float pasteTime = 10f;

    public void StartPasteCheck()
    {
        effectManager = EffectManager.instance;
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if(coll.CompareTag("PLAYER"))
        {
            // Disabling the sphere stops repeated contacts from restarting the trap each frame.
            sphere.enabled = false;

            player.isPaste = true;
            SoundManager.instance.ItemAudioCtrl(9);
            effectManager.PasteEffectStart();
            StartCoroutine(PasteStart());
          
            Invoke("Resettings", 2.5f);
        }
    }

    private IEnumerator PasteStart()
    {
        // 10 at 0.1 per 0.1 s step gives 100 steps, 10 seconds.
        float time = pasteTime;

        // If something else clears isPaste, the loop ends without calling PasteEffectStop.
        while (player.isPaste)
        {
            time -= 0.1f;

            if (time <= 0)
            {
                effectManager.PasteEffectStop();
                player.isPaste = false;
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Resettings()
    {
        sphere.enabled = true;
    }
}
