/*
 * Builds and drives the per-stage monster pools. MonsterCreateCheck is the entry point for each
 * wave: it advances the wave counter, rebuilds the normal and named pools when a stage is cleared
 * or a boss stage starts (or relinks existing ones after a special stage), and starts the spawn
 * coroutines. Monsters are named by their prefab index, and the spawners compare that name with a
 * random number below the wave or named count, so later waves unlock more prefabs. The normal and
 * named spawners share one active-monster counter capped at 50. PoolParentDestroyCheck removes
 * parent objects and, with them, their pooled monsters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterPool : MonoBehaviour
{
    public static MonsterPool instance;

    [Serializable]
    public class MobPool
    {
        public string stage;
        public GameObject[] mobPrefab;
        public GameObject[] mobNamedPrefab;
        /// <summary>
        /// Spawn transforms for this entry; the coroutines pick one at random each time.
        /// </summary>
        public Transform[] points;
    }

    /// <summary>
    /// Indexed by stage number, by bossCnt on boss stages, and at 11 for black monsters, so the
    /// list needs entries up to the highest of these.
    /// </summary>
    public List<MobPool> mobPools;
    public GameManager gameMgr;

    public List<GameObject> pools;
    public List<GameObject> namedPools;
    public List<GameObject> blackPools;

    GameObject poolParent;
    GameObject namedPoolParent;
    GameObject bonusPoolParent;
    GameObject bossPoolParent;
    GameObject blackPoolParent;

    GameObject[] prefabs;

    Transform poolParentTr;
    Transform namedPoolParentTr;
    Transform blackPoolParentTr;

    /// <summary>
    /// Cap on monsters activated at once, shared by the normal and named spawners.
    /// </summary>
    int mobMaxCount = 50;
    int mobNamedMaxCount = 4;
    /// <summary>
    /// Copies per normal prefab; each named prefab gets mobNamedMaxCount copies instead.
    /// </summary>
    int mobCreateCount = 5;
    /// <summary>
    /// Exclusive upper bound of the prefab index the normal spawner may roll; it rises by one per
    /// call while below the pool size.
    /// </summary>
    public int waveCnt = 0;
    public int mobActiveCount = 0;

    float createTimeNormal = 0.5f;
    float createTimeNamed = 3f;
    float createTimeBlack = 10f;
    int poolNumber;

    /// <summary>
    /// Index into mobPools for boss stages; stages 5 and 7 switch it to 9 and 10.
    /// </summary>
    public int bossCnt = 8;
    int blackMonsterCount = 5;

    public bool namedSpawn = false;
    public bool blackSpawn = false;
    public int namedCount = 0;



    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameMgr = GameManager.instance;
    }

    public void MonsterCreateCheck()
    {
        // The spawners only raise this counter, so resetting it here frees the cap for the new
        // wave.
        mobActiveCount = 0;
        int stageNum = gameMgr.stageNum;

            if (stageNum == 5)
            {
                bossCnt = 9;
            }
            else if (stageNum == 7)
            {
                bossCnt = 10;
            }

            // Compared with the pool list as it stands before any rebuild below. For example, with
            // 15 pooled monsters, waveCnt grows by one per call up to 15, letting prefab indices 0
            // to waveCnt−1 spawn.
            if (pools.Count > waveCnt)
            {
                waveCnt++;
            }


            // Keeps the named spawner's random range within the number of named monsters.
            if (namedPools.Count < namedCount)
            {
                namedCount = namedPools.Count;
            }



        // Boss stages rebuild only the normal list, from mobPools[bossCnt]; other rebuilds also
        // make new parents for named and black monsters.
        if (gameMgr.stageClear || gameMgr.BossStage)
        {
            // Only the normal list is replaced; namedPools keeps its earlier entries, and new
            // copies are appended to it.
            pools = new List<GameObject>();

            if (gameMgr.BossStage)
            {
                GameObject g2 = new GameObject("DestroyBoss");
                bossPoolParent = g2;
                poolNumber = bossCnt;
                poolParentTr = g2.GetComponent<Transform>();
            }
            else
            {
                // 네임드몹
                GameObject g_named = new GameObject("DestroyNamed");
                namedPoolParent = g_named;
                namedPoolParentTr = g_named.GetComponent<Transform>();
                // 일반몹
                GameObject g = new GameObject("DestroyStage");
                poolParent = g;
                poolParentTr = g.GetComponent<Transform>();
                poolNumber = stageNum;
                GameObject g_black = new GameObject("DestroyBlackMob");
                blackPoolParent = g_black;
                blackPoolParentTr = g_black.GetComponent<Transform>();
            }

            for (int K = 0; K < mobPools[poolNumber].mobPrefab.Length; K++)
            {
                for (int j = 0; j < mobCreateCount; j++)
                {
                    GameObject obj = Instantiate(mobPools[poolNumber].mobPrefab[K]);
                    obj.transform.parent = poolParentTr;
                    obj.SetActive(false);
                    obj.transform.position = poolParentTr.transform.position;
                    // The spawners int.Parse this name, so it must stay a plain index; for
                    // example, the third prefab's five copies are all named "2".
                    obj.name = K.ToString(); // 몬스터 이름 짓기
                    
                    pools.Add(obj);

                }
            }

            for (int K = 0; K < mobPools[poolNumber].mobNamedPrefab.Length; K++)
            {
                for (int j = 0; j < mobNamedMaxCount; j++)
                {
                    GameObject obj = Instantiate(mobPools[poolNumber].mobNamedPrefab[K]);
                    obj.transform.parent = namedPoolParentTr;
                    obj.SetActive(false);
                    obj.transform.position = namedPoolParentTr.transform.position;
                    obj.name = K.ToString(); // 몬스터 이름 짓기

                    namedPools.Add(obj);
                }
            }
            



        }

        if (gameMgr.specialStageClear)
        {

            pools = new List<GameObject>();
            // Instead of instantiating, this takes the existing children of the DestroyStage
            // object in child order, prefab count × 5 of them, so that object must still exist and
            // hold at least that many children.
            poolParent = GameObject.Find("DestroyStage");
            poolNumber = stageNum;
            poolParentTr = poolParent.GetComponent<Transform>();
            int childIdx = 0;

            for (int k = 0; k < mobPools[poolNumber].mobPrefab.Length; k++)
            {
                for (int j = 0; j < mobCreateCount; j++)
                {
                    GameObject baby = poolParentTr.GetChild(childIdx).gameObject;
                    pools.Add(baby);
                    childIdx++;

                }
            }
            gameMgr.specialStageClear = false;
        }

        // The black pool is filled only when another script has set blackSpawn, and only once per
        // setting.
        if (blackSpawn)
        {
            BlackMonsterSpawnPoolStart();
            blackSpawn = false;
        }


        // Bonus stages start neither the normal nor the black spawner here.
        if (!gameMgr.BonusStage)
        {
            StartCoroutine(CreateMonsterType1(mobPools[poolNumber].points));
            BlackMonsterSpawnCheck();
        }

        if (namedSpawn)
        {
            StartCoroutine(CreateMonsterType2(mobPools[poolNumber].points));
            namedSpawn = false;
        }

        // After the first wave's call, the stage-clear flag is cleared, so the next call does not
        // rebuild the pools.
        if (waveCnt == 1) {
            GameManager.instance.stageClear = false;
        }
    }

    public void BlackMonsterSpawnPoolStart()
    {

        for (int K = 0; K < blackMonsterCount; K++)
        {
            // Black monsters always come from mobPools[11], one copy of each of its first five
            // prefabs, so that entry needs at least five.
            GameObject obj = Instantiate(mobPools[11].mobPrefab[K]);
            obj.transform.parent = blackPoolParentTr;
            obj.SetActive(false);
            obj.transform.position = blackPoolParentTr.transform.position;
            obj.name = K.ToString(); // 몬스터 이름 짓기

            blackPools.Add(obj);
        }
    }
    void BlackMonsterSpawnCheck()
    {
        if (gameMgr.stageNum == 0) { return; }

        int randNum = UnityEngine.Random.Range(0, 100);
        int stageNum = gameMgr.stageNum;

        // 13 of the 100 possible rolls (77–89) pass, a 13% chance per call; the black spawner then
        // waits 2 to 10 s.
        if (randNum >= 77 && randNum <= 89)
        {
            createTimeBlack = UnityEngine.Random.Range(2f, 10f);
            StartCoroutine(CreateMonsterType3(mobPools[stageNum].points));
        }
    }

    public void PoolParentDestroyCheck()
    {
        if (GameManager.instance.stageClear)
        {
            // Destroying a parent destroys its pooled children too; the lists keep references to
            // the destroyed objects until they are replaced.
            Destroy(namedPoolParent);
            Destroy(poolParent);

        }

        if (GameManager.instance.BossStageClear)
        {
            Destroy(bossPoolParent);
        }
    }

    IEnumerator CreateMonsterType1(Transform[] point)
    {

        while (GameManager.instance.waveState)
        {
            yield return new WaitForSeconds(createTimeNormal);

            // One pass activates at most one monster: the first inactive one whose prefab index
            // matches a fresh roll. With waveCnt 3, each inactive monster has a one-in-three
            // chance, so a pass may activate none.
            for (int i = 0; i < pools.Count; i++)
            {
                if (mobMaxCount > mobActiveCount)
                {
                    if (!GameManager.instance.waveState)
                    { break; }

                    if (!pools[i].activeSelf)
                    {
                        int idx = UnityEngine.Random.Range(0, point.Length);

                        // Boss and bonus stages skip the roll and take the first inactive monster.
                        if (gameMgr.BossStage || gameMgr.BonusStage)
                        {
                            pools[i].transform.position = point[idx].position;
                            pools[i].SetActive(true);
                            mobActiveCount++;
                            break;
                        }

                        int randomSpawn = UnityEngine.Random.Range(0, waveCnt);
                        int mobName = int.Parse(pools[i].name);

                        if (mobName == randomSpawn)
                        {
                            pools[i].transform.position = point[idx].position;
                            pools[i].SetActive(true);
                            mobActiveCount++;
                            break;
                        }
                    }

                 }
                }

            

        }
    }


    IEnumerator CreateMonsterType2(Transform[] point)
    {
        while (GameManager.instance.waveState)
        {
            yield return new WaitForSeconds(createTimeNamed);
            

            for (int i = 0; i < namedPools.Count; i++)
            {
                if (mobMaxCount > mobActiveCount)
                {
                    if (!GameManager.instance.waveState)
                    { break; }

                    if (!namedPools[i].activeSelf)
                    {
                        int idx = UnityEngine.Random.Range(0, point.Length);
                        // With namedCount 0 the range is empty and Range returns 0, so only named
                        // monsters from prefab 0 can spawn.
                        int randomSpawn = UnityEngine.Random.Range(0, namedCount);
                        int mobName = int.Parse(namedPools[i].name);

                        if (mobName == randomSpawn)
                        {
                            namedPools[i].transform.position = point[idx].position;
                            namedPools[i].SetActive(true);
                            mobActiveCount++;
                            break;
                        }
                    }

                }
            }

        }
    }

    //흑광몬스터
    IEnumerator CreateMonsterType3(Transform[] point)
    {
        // Runs once: after the delay it tries one random black slot. If that slot is already
        // active nothing spawns, but the sound and warning image still play.
        yield return new WaitForSeconds(createTimeBlack);
        
            int idx = UnityEngine.Random.Range(0, point.Length);
            int blackIndex = UnityEngine.Random.Range(0, blackMonsterCount);

            if (!blackPools[blackIndex].activeSelf)
            {
                blackPools[blackIndex].transform.position = point[idx].position;
                blackPools[blackIndex].SetActive(true);
            }
        SoundManager.instance.MobAttackSoundPlay(7);
        InGameUICtrl.instance.BlackMonsterDangerImageStart();


    }
}
