/*
 * Deactivates its object once its particle system and every child system have finished, checking
 * every half second after CheckParticleSystems is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleAutoFalseCtrl : MonoBehaviour
{
    public void CheckParticleSystems()
    {
        StartCoroutine(ParticleSystemCheck());
    }

    IEnumerator ParticleSystemCheck()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        // Without a ParticleSystem on this object the loop never runs and the object stays active.
        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                gameObject.SetActive(false);
                break;
            }
        }
    }
}
