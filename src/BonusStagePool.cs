/*
 * Keeps fixed pools of bonus-stage objects (stones, coins and gold pigs) and activates them
 * instead of instantiating during play. BonusPoolStanby must run first to build the three pools.
 * BonusStageStart then runs a coroutine that places a stone at one of the current stage's drop
 * points each second while the game manager's wave state stays on. The coin and gold-pig methods
 * take a position and reuse the first inactive object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusStagePool : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so other scripts can read it from their own Start onward.
    /// </summary>
    public static BonusStagePool instance;

    [Serializable]
    public class BonusPools
    {
        public string stage;
        
        /// <summary>
        /// Candidate spawn transforms for one stage. BonusStageStart picks the entry by the game
        /// manager's stage number, so list order must match stage numbers.
        /// </summary>
        public Transform[] DropTrPoints;
    }
    
    public List<BonusPools> bonusPools;
    public List<GameObject> bonusMob;
    public List<GameObject> bonusCoins;
    public List<GameObject> bonusGoldPigs;

    public GameObject bonusPrefabs;
    public GameObject bonusCoinPrefabs;
    public GameObject bonusGoldPigPrefabs;

    Transform poolParentTr;
    Transform poolParentCoinTr;
    Transform poolParentGoldPigTr;

    /// <summary>
    /// Pool sizes: at most 15 stones, 20 coins and 3 gold pigs can be active at once, since nothing
    /// here grows the pools after BonusPoolStanby.
    /// </summary>
    int stoneDropCount = 15;
    int coinDropCount = 20;
    int goldPigDropCount = 3;
    float createTime = 1f;

    GameManager gameMgr;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameMgr = GameManager.instance;
    }

    /// <summary>
    /// Each call creates three new parent objects and appends a full set to the lists, so calling
    /// it twice doubles every pool.
    /// </summary>
    public void BonusPoolStanby()
    {
        GameObject g = new GameObject("BonusStagePool");
        poolParentTr = g.GetComponent<Transform>();

        GameObject h = new GameObject("BonusCoinPool");
        poolParentCoinTr = h.GetComponent<Transform>();

        GameObject i = new GameObject("GoldPigPool");
        poolParentGoldPigTr = i.GetComponent<Transform>();

        for (int n = 0; n < stoneDropCount; n++)
        {
            GameObject obj = Instantiate(bonusPrefabs);
            obj.transform.parent = poolParentTr;
            obj.SetActive(false);
            bonusMob.Add(obj);
        }


        for (int m = 0; m < coinDropCount; m++)
        {
            GameObject obj = Instantiate(bonusCoinPrefabs);
            obj.transform.parent =poolParentCoinTr;
            obj.SetActive(false);
            bonusCoins.Add(obj);
        }

        for (int o = 0; o < goldPigDropCount; o++)
        {
            GameObject obj = Instantiate(bonusGoldPigPrefabs);
            obj.transform.parent = poolParentGoldPigTr;
            obj.SetActive(false);
            bonusGoldPigs.Add(obj);
        }
    }

    public void BonusStageStart()
    {
        int stageNum = gameMgr.stageNum;
        StartCoroutine(CreateBonusMonster(bonusPools[stageNum].DropTrPoints));
    }

    IEnumerator CreateBonusMonster(Transform[] dropTr)
    {
        while (gameMgr.waveState)
        {
            yield return new WaitForSeconds(createTime);

            // Rechecked after the wait so that a wave ending during that second does not get one
            // more stone.
            if (!gameMgr.waveState)
            { break; }

            for (int i = 0; i < bonusMob.Count; i++)
            {
                if (!bonusMob[i].activeSelf)
                {
                    // Integer Range excludes its max, so idx covers every drop point and the yaw
                    // is 0 to 359 degrees. The x/z offset scatters stones within half a unit of
                    // the point.
                    int idx = UnityEngine.Random.Range(0, dropTr.Length);
                    int ranYaw = UnityEngine.Random.Range(0, 360);
                    float ranXPos = UnityEngine.Random.Range(-0.5f, 0.5f);
                    float ranZPos = UnityEngine.Random.Range(-0.5f, 0.5f);

                    bonusMob[i].transform.position = dropTr[idx].position + new Vector3(ranXPos, 0, ranZPos);
                    bonusMob[i].transform.rotation = Quaternion.Euler(0, ranYaw, 0);
                    bonusMob[i].SetActive(true);
                    // Only one stone per tick; with all 15 active, the tick places nothing.
                    break;
                }
            }
        }
    }

    public void BonusGoldPigSpawnPoint(Transform goldTr)
    {
        // Gold pigs spawn exactly on the given transform; if all three are active, the call does
        // nothing.
        for (int i = 0; i < bonusGoldPigs.Count; i++)
        {
            if (!bonusGoldPigs[i].activeSelf)
            {
                bonusGoldPigs[i].transform.position = goldTr.position;
                bonusGoldPigs[i].SetActive(true);
                break;
            }
        }
    }

    public void BonusCoinSpawnPoint(Transform coinTr)
    {
        // The offset is rolled once per call, before the search, and applies to whichever coin is
        // found.
        float ranXPos = UnityEngine.Random.Range(-0.5f, 0.5f);
        float ranZPos = UnityEngine.Random.Range(-0.5f, 0.5f);

        for (int i=0; i<bonusCoins.Count; i++)
        {
            if (!bonusCoins[i].activeSelf)
            {
                bonusCoins[i].transform.position = coinTr.position + new Vector3(ranXPos, 0, ranZPos);
                bonusCoins[i].SetActive(true);
                break;
            }
        }
    }
}
