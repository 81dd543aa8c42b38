/*
 * Instantiates inactive projectile objects for the boss, regular monsters and the player character
 * at Start and keeps them in three public lists that other scripts search by activity and name.
 * Mob and character projectiles carry their config index in their names, which is how a caller
 * picks a projectile type. The scene needs objects named MobProjectileSpawn and ChrProjectileSpawn
 * to parent them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChrProjectile
{
    public GameObject prefabs;
    public int poolSize;
    public float time;
}

[Serializable]
public class MobProjectile
{
    public GameObject prefabs;
    public int poolSize;
}
[Serializable]
public class BossProjectile
{
    public GameObject prefabs;
    public int poolSize;
}

public class ProjectilePool : MonoBehaviour
{
    public static ProjectilePool instance;

    GameObject spawn;
    GameObject chrProSpawn;

    Transform spawnParent;
    Transform chrProSpawnParent;

    public List<ChrProjectile> chrProjectile;
    public List<BossProjectile> bossProjectile;
    public List<MobProjectile> mobProjectile;

    public List<GameObject> ChrProjectilePools;
    public List<GameObject> BossProjectilePools;
    public List<GameObject> MobProjectilePools;

    int proNumber = 0;

    // Use this for initialization
    void Start()
    {
        // Assigned in Start rather than Awake, so it stays null for scripts that read it before
        // this Start has run.
        instance = this;

        spawn = GameObject.Find("MobProjectileSpawn");
        spawnParent = spawn.GetComponent<Transform>();

        chrProSpawn=GameObject.Find("ChrProjectileSpawn");
        chrProSpawnParent = chrProSpawn.GetComponent<Transform>();


        // 보스 투사체 풀링
        for (int i = 0; i < bossProjectile.Count; i++)
        {
            for (int j = 0; j < bossProjectile[i].poolSize; j++)
            {
                GameObject obj = Instantiate(bossProjectile[i].prefabs);
                // All boss projectiles share one name, so callers choose among them only by
                // whether they are active.
                obj.name = "bossProjectile";
                obj.SetActive(false);
                obj.transform.parent = spawnParent;

                BossProjectilePools.Add(obj);

            }
        }
            
            

            //몹 투사체 풀링
        for (int k = 0; k < mobProjectile.Count; k++)
        {
            for (int j = 0; j < mobProjectile[k].poolSize; j++)
            {
                GameObject obj = Instantiate(mobProjectile[k].prefabs);
                obj.name = "mobProjectile"+proNumber;
                obj.SetActive(false);
                obj.transform.parent = spawnParent;

                MobProjectilePools.Add(obj);
            }
            // Incremented per config entry, not per object; for example, entries of size 4 and 2
            // give four "mobProjectile0" objects and two "mobProjectile1" objects, matching the
            // value passed to ProjectileReceiver.OnMobProjectile.
            proNumber++;

        }

        for(int i = 0; i < chrProjectile.Count; i++)
        {
            for (int j = 0; j < chrProjectile[i].poolSize; j++)
            {
                GameObject obj = Instantiate(chrProjectile[i].prefabs);
                obj.name = "chrProjectile" + i;
                obj.SetActive(false);
                obj.transform.parent = chrProSpawnParent;
                ChrProjectilePools.Add(obj);

                // Called once for each character projectile created, so a PlayerProjectileCtrl
                // instance must exist by then.
                PlayerProjectileCtrl.instance.ProjectileParticlePlay();

            }
        }

    

    }

    
}
