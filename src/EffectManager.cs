/*
 * Keeps the player's combo, item and particle effects in a singleton that survives scene loads.
 * ComboEffectStanby must run first: it creates each effect prefab as a child of the object tagged
 * PLAYER, hides it and keeps a reference. The other methods only switch those instances on or off
 * and play or stop their particle systems. Combo effects are chosen by combo count, item effects
 * by a type index.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{

    public static EffectManager instance;

    /// <summary>
    /// Prefabs: combo tiers by index 0 to 2, item effects by the type passed to GetItemEffectCheck.
    /// </summary>
    public GameObject[] chrComboEffects;
    public GameObject[] itemGetEffects;
    public GameObject coinGetEffects;
    public GameObject goldPigEffects;
    public GameObject chaosEffects;
    public GameObject pasteEffects;
    

    ParticleSystem coinEff;
    ParticleSystem itemEff;
    ParticleSystem goldEff;
    ParticleSystem chaosEff;
    ParticleSystem pasteEff;

    GameObject chaosObj;
    GameObject pasteObj;

    GameObject coinGetObj;
    GameObject goldPigObj;

    /// <summary>
    /// Instances built from the prefab arrays, at the same indexes.
    /// </summary>
    public List<GameObject> comboEffect;
    public List<GameObject> itemEffect;

    Transform playerTr;

    private void Awake()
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

    /// <summary>
    /// Each call creates new lists and new instances; it needs a GameObject tagged PLAYER in the
    /// scene.
    /// </summary>
    public void ComboEffectStanby()
    {

        comboEffect = new List<GameObject>();
        itemEffect = new List<GameObject>();

        playerTr = GameObject.FindGameObjectWithTag("PLAYER").GetComponent<Transform>();
        

        // Instances are added in prefab order, so comboEffect[i] belongs to chrComboEffects[i].
        for ( int i = 0; i < chrComboEffects.Length; i++)
        {
            GameObject comboobj = Instantiate(chrComboEffects[i], playerTr);
            comboEffect.Add(comboobj);
            comboEffect[i].SetActive(false);
        }

        for (int j = 0; j < itemGetEffects.Length; j++)
        {
            GameObject getitemobj = Instantiate(itemGetEffects[j], playerTr);
            itemEffect.Add(getitemobj);
            itemEffect[j].SetActive(false);
        }

        // Single effects are created stopped and inactive, and their ParticleSystem components are
        // cached for Play and Stop.
        coinGetObj = Instantiate(coinGetEffects, playerTr );
        coinEff = coinGetObj.GetComponent<ParticleSystem>();
        coinEff.Stop();
        coinGetObj.SetActive(false);

        goldPigObj = Instantiate(goldPigEffects, playerTr);
        goldEff = goldPigObj.GetComponent<ParticleSystem>();
        goldEff.Stop();
        goldPigObj.SetActive(false);

        chaosObj = Instantiate(chaosEffects, playerTr);
        chaosEff = chaosObj.GetComponent<ParticleSystem>();
        chaosEff.Stop();
        chaosObj.SetActive(false);

        pasteObj = Instantiate(pasteEffects, playerTr);
        pasteEff = pasteObj.GetComponent<ParticleSystem>();
        pasteEff.Stop();
        pasteObj.SetActive(false);

    }

    /// <summary>
    /// A count of 50 or less shows nothing; 51 to 75 shows tier 0, 76 to 100 tier 1, and above 100
    /// tier 2. Example: 80 passes the 75 test but not the 100 one, so tier 1.
    /// </summary>
    public void ComboEffectStart(int cnt) {

        int tier = 0;

        if (cnt > 50)
        {
            if (cnt > 75)
            {
                tier = 1;
            }
            if (cnt > 100)
            {
                tier = 2;
            }

            // Only the chosen tier is switched on; tiers shown earlier stay on until
            // ComboEffectStop.
            comboEffect[tier].SetActive(true);
        }
        

    }

    public void ComboEffectStop() {
        for (int i = 0; i < comboEffect.Count; i++)
        {
            if (comboEffect[i].activeSelf)
            {
                comboEffect[i].SetActive(false);
            }
        }
    }

    public void GetCoinEffectStart() {
        coinGetObj.SetActive(true);
        coinEff.Play();
    }

    public void GetGoldPigEffectStart() {
        goldPigObj.SetActive(true);
        goldEff.Play();
    }

    /// <summary>
    /// type indexes itemEffect; the itemEff field is reused for whichever effect was played last.
    /// </summary>
    public void GetItemEffectCheck(int type) {
        //0 : 고기 획득
        //1 : 스코어 획득
        //2 : 시간추가
        //3 : 열쇠 획득

        itemEff = itemEffect[type].GetComponent<ParticleSystem>();
        // Moved to the player's current position before it plays.
        itemEffect[type].transform.position = playerTr.position;
        itemEffect[type].SetActive(true);
        itemEff.Play();
    }

    public void ChaosEffectStart() {
        chaosObj.SetActive(true);
        chaosEff.Play();
    }
    public void ChaosEffectStop() {
        chaosEff.Stop();
        chaosObj.SetActive(false);
    }

    public void PasteEffectStart() {
        pasteObj.SetActive(true);
        pasteEff.Play();
    }
    public void PasteEffectStop() {
        pasteEff.Stop();
        pasteObj.SetActive(false);
    }

    /// <summary>
    /// Stops and hides only the paste and chaos effects; coin, gold pig, item and combo effects are
    /// left as they are.
    /// </summary>
    public void ResetEffectAllStop() {
        pasteEff.Stop();
        pasteObj.SetActive(false);

        chaosEff.Stop();
        chaosObj.SetActive(false);
    }


}
