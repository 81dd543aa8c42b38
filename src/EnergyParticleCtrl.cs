/*
 * Plays five particle effects, each pairing a GameObject with its ParticleSystem. The get, use,
 * HP-recovery and HP-decrease effects play only during a wave and hide their object one second
 * later. The full-gauge effect stays until EnergyParticleStop, and Start stops and hides all five.
 */
using UnityEngine;

public class EnergyParticleCtrl : MonoBehaviour 
{
    public static EnergyParticleCtrl instance;
    
    public GameObject egGet;
    public GameObject egMax;
    public GameObject egUse;
    public GameObject hpRecovery;
    public GameObject hpDecrease;
    public ParticleSystem egGetEffect;
    public ParticleSystem egMaxEffect;
    public ParticleSystem egUseEffect;
    public ParticleSystem hpRecoveryEffect;
    public ParticleSystem hpDecreaseEffect;

    private void Awake() 
    {
        instance = this;    
    }

	void Start () 
    {
        egGetEffect.Stop();
        egMaxEffect.Stop();
        egUseEffect.Stop();
        hpRecoveryEffect.Stop();
        hpDecreaseEffect.Stop();

        egGet.SetActive(false);
        egMax.SetActive(false);
        egUse.SetActive(false);
        hpRecovery.SetActive(false);
        hpDecrease.SetActive(false);
    }

    public void EnergyParticleGet()
    {
        if(GameManager.instance.waveState == false)
        {
            return;
        }
        egGet.SetActive(true);
        // Stopping before Play restarts the effect from the beginning if it is already running.
        egGetEffect.Stop();
        egGetEffect.Play();

        // Each call schedules its own hide, so after a second call within one second the object is
        // hidden when the first timer fires.
        Invoke("EgGetStop", 1f);
    }

    private void EgGetStop(){ egGet.SetActive(false); }

    /// <summary>
    /// This effect has no waveState check and no timer, so it stays until EnergyParticleStop.
    /// EnergyCheck calls it when the gauge fills while the effect is not shown.
    /// </summary>
    public void EnergyParticleStart()
    {
        egMax.SetActive(true);
        egMaxEffect.Stop();
        egMaxEffect.Play();  
    }

    public void EnergyParticleStop()
    {
        // Needed to remove the full-gauge effect, which has no timer of its own.
        egMaxEffect.Stop();
        egMax.SetActive(false);
    }

    public void EnergyParticleUse()
    {
        if(GameManager.instance.waveState == false)
        {
            return;
        }
        egUse.SetActive(true);        
        egUseEffect.Stop();
        egUseEffect.Play();

        Invoke("EgUseStop", 1f);
    }
    private void EgUseStop(){ egUse.SetActive(false); }

    public void HpRecoveryParticleStart()
    {
        if(GameManager.instance.waveState == false)
        {
            return;
        }
        hpRecovery.SetActive(true);
        hpRecoveryEffect.Stop();
        hpRecoveryEffect.Play();

        // Invoke finds the method by this string, so it must match the private method below.
        Invoke("HpRecovery", 1f);
    }
    private void HpRecovery(){hpRecovery.SetActive(false);}

    public void HpDecreaseParticleStart()
    {
         if(GameManager.instance.waveState == false)
        {
            return;
        }
        hpDecrease.SetActive(true);
        hpDecreaseEffect.Stop();
        hpDecreaseEffect.Play();

        Invoke("HpDecrease", 1f);
    }
    private void HpDecrease(){hpDecrease.SetActive(false);}
}
