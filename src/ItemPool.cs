/*
 * Builds named queues of inactive item objects at Start and returns them round-robin. Each spawn
 * dequeues the head, activates it near the given transform with the given rotation, and enqueues
 * it again at the tail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPool : MonoBehaviour
{
    public static ItemPool instance;

    [System.Serializable]
    public class Pool
    {
        public string itemName;
        public GameObject prefab;
        public int poolSize;
    }

    public List<Pool> pools;
    /// <summary>
    /// Unknown names return null from SpawnFromPool; duplicate names make Dictionary.Add in Start
    /// throw.
    /// </summary>
    public Dictionary<string, Queue<GameObject>> itemDict;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        itemDict = new Dictionary<string, Queue<GameObject>>();
        for (int i = 0; i < pools.Count; i++)
        {
            Queue<GameObject> itemPool = new Queue<GameObject>();
            for (int k = 0; k < pools[i].poolSize; k++)
            {
                GameObject g = Instantiate(pools[i].prefab);
                g.SetActive(false);
                g.transform.position = transform.position; // 오브젝트 생성시 Item 위치로 강제이동

                itemPool.Enqueue(g);
            }
            itemDict.Add(pools[i].itemName, itemPool);
        }
    }

    public GameObject SpawnFromPool(string itemName, Transform location, Quaternion rotation)
    {
        if (!itemDict.ContainsKey(itemName))
            return null;

        GameObject spawnObj = itemDict[itemName].Dequeue();
        spawnObj.SetActive(true);

        // Only x and z get a random offset of up to 0.3 units; y matches the target.
        spawnObj.transform.position = new Vector3(location.position.x + UnityEngine.Random.Range(0.3f, -0.3f), location.position.y , location.position.z + UnityEngine.Random.Range(0.3f, -0.3f));
        spawnObj.transform.rotation = rotation;

        // Because the object goes straight back into the queue, once every object is active a
        // spawn reuses the one handed out longest ago.
        itemDict[itemName].Enqueue(spawnObj);

        return spawnObj;
    }
}
