/*
 * Energy pickup that raises the energy button's itemMax by one on touch, plays the pickup effects
 * and sound, and hides; if unclaimed it hides after five seconds or when the wave is cleared,
 * resetting its timer for the next activation.
 */
using UnityEngine;

public class ItemEgCtrl : MonoBehaviour
{
    EnergyBtnCtrl egCtrl;

    float dropTime = 5f;

    // Use this for initialization
    void Start()
    {
        egCtrl = EnergyBtnCtrl.instance;
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("PLAYER"))
        {
            egCtrl.itemMax++;
            EffectManager.instance.GetItemEffectCheck(3);
            EnergyParticleCtrl.instance.EnergyParticleGet();
            this.gameObject.SetActive(false);
            SoundManager.instance.ItemAudioCtrl(5);
            dropTime = 5f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        dropTime -= Time.deltaTime;

        if (dropTime < 0f)
        {
            this.gameObject.SetActive(false);
            dropTime = 5f;
        }

        if (GameManager.instance.waveClear)
        {
            this.gameObject.SetActive(false);
            dropTime = 5f;
        }
    }
}
