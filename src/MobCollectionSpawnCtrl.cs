using UnityEngine;

/// <summary>
/// Shows one monster model for the collection view, found again by its fixed name.
/// </summary>
public class MobCollectionSpawnCtrl : MonoBehaviour
{
    public GameObject[] mobPrefabs;

    GameObject destroySpawn;
    int mobIndex = 0;
    string mobName;

    public void CollectionMobSpawn(int num)
    {
        mobIndex = num;
        // num indexes mobPrefabs directly, with no range check.
        GameObject objMobSpawn = Instantiate(mobPrefabs[mobIndex]);
        objMobSpawn.name = "MobObjSpawnColl";
    }

    public void CollectionMobDestroy()
    {
        // Find returns only one match, so spawning twice without destroying leaves an extra copy
        // behind.
        destroySpawn = GameObject.Find("MobObjSpawnColl");
        Destroy(destroySpawn);
    }
}
