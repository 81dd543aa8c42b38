using UnityEngine;

/// <summary>
/// Plays and stops the attack and stun particle effects, addressed by index.
/// </summary>
public class MobEffectReceiver : MonoBehaviour
{
    public ParticleSystem[] mobAttackEffect;
    public ParticleSystem mobEffect;


    void Start()
    {
        MobParticleAllReset();
    }

    public void MobParticleAllReset()
    {
        for (int i = 0; i < mobAttackEffect.Length; i++)
        {
            // Every entry must be assigned, since a missing one throws during Start.
            mobAttackEffect[i].Stop();
        }

        if (mobEffect != null)
        {
            mobEffect.Stop();
        }
    }

    public void MobEffectAttackStart(int type)
    {
        mobAttackEffect[type].Play();
    }

    public void MobEffectAttackStop(int type)
    {
        mobAttackEffect[type].Stop();
    }

    /// <summary>
    /// Stops all attack effects first so only the stun effect shows.
    /// </summary>
    public void MobStunEffectStart()
    {
        for (int i = 0; i < mobAttackEffect.Length; i++)
        {
            mobAttackEffect[i].Stop();
        }

        // Unlike the reset, this assumes mobEffect is assigned.
        mobEffect.Play();
    }
}
