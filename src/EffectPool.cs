/*
 * Pre-creates named pools of particle-effect objects at Start and hands them out round-robin. Each
 * spawn takes the object at the head of that name's queue, plays its particles at a jittered point
 * above the target, and puts it back at the tail.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class EffectPool : MonoBehaviour {

    public static EffectPool instance;

    [Serializable]
    public class effPool
    {
        public string effName;
        public GameObject prefab;
        public int poolSize;
    }

    public List<effPool> pools;
    /// <summary>
    /// Built in Start, so a spawn request made before this component's Start has run finds it null.
    /// </summary>
    public Dictionary<string, Queue<GameObject>> effDict;

    ParticleAutoFalseCtrl particleAutoFalseCtrl;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        effDict = new Dictionary<string, Queue<GameObject>>();

        for (int i=0; i<pools.Count; i++)
        {
            Queue<GameObject> effectPool = new Queue<GameObject>();
            for(int k=0; k<pools[i].poolSize; k++)
            {
                GameObject g = Instantiate(pools[i].prefab);
                // Each prefab needs a ParticleSystem in its children and a ParticleAutoFalseCtrl
                // on its root, or these calls throw.
                ParticleSystem particles = g.GetComponentInChildren<ParticleSystem>();
                particles.Stop();
                g.SetActive(false);
                effectPool.Enqueue(g);
            }

            // Dictionary.Add throws if two entries share an effName.
            effDict.Add(pools[i].effName, effectPool);
        }
    }
    
    public GameObject SpawnFromEffPool(string effName, Transform location, Quaternion rotation)
    {
        if (!effDict.ContainsKey(effName))
            return null;

        GameObject spawnObj = effDict[effName].Dequeue();
        spawnObj.SetActive(true);
        ParticleSystem spawnParticles = spawnObj.GetComponentInChildren<ParticleSystem>();
        spawnParticles.Play();

        // Example: a target at (1, 0, 2) yields x in 0.8–1.2, y 0.5 and z in 1.8–2.2.
        spawnObj.transform.position = new Vector3(location.position.x + UnityEngine.Random.Range(-0.2f, 0.2f), location.position.y + 0.5f, location.position.z + UnityEngine.Random.Range(-0.2f, 0.2f));
        spawnObj.transform.rotation = rotation;

        // Re-enqueued at once, so with poolSize 3 the fourth spawn of a name reuses the first
        // object even if its effect is still playing.
        effDict[effName].Enqueue(spawnObj);
        particleAutoFalseCtrl = spawnObj.GetComponent<ParticleAutoFalseCtrl>();
        particleAutoFalseCtrl.CheckParticleSystems();
        return spawnObj;
    }

}
