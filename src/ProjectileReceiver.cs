/*
 * Fires pooled projectiles from muzzle transforms. Each shot picks an inactive object from
 * ProjectilePool's lists, moves it to the muzzle, activates it, and pushes it along the muzzle's
 * forward axis with projectileSpeed as the force.
 */
using UnityEngine;

public class ProjectileReceiver : MonoBehaviour {

    ProjectilePool projectilePool;

    public Transform[] firePos;
    public Transform[] skillFirePos;

    public float projectileSpeed = 1000.0f;

    public Transform mobFirePos;

    int arrowCnt = 4;



    // Use this for initialization
    void Start ()
    {
        // Read in Start; the pool sets its instance in its own Start, so that Start must run
        // first.
        projectilePool = ProjectilePool.instance;

    }

    
    public void OnBossProjectile(int value)
    {
        int bossBulletCount = projectilePool.BossProjectilePools.Count;
        // One random attempt only: if the chosen projectile is already active, this call fires
        // nothing.
        int ranNum = Random.Range(0, bossBulletCount);
        
        if (!projectilePool.BossProjectilePools[ranNum].activeSelf)
        {
            GameObject g = projectilePool.BossProjectilePools[ranNum];
            g.transform.position = firePos[value].position;
            g.SetActive(true);
            g.GetComponent<Rigidbody>().AddForce(firePos[value].forward * projectileSpeed);
        }
        
    }

    public void OnBossSkillProjectile()
    {
        // Up to arrowCnt (4) shots, each using a random projectile and a random skill muzzle. A
        // projectile picked a second time is already active, so that attempt is skipped.
        for (int i = 0; i < arrowCnt; i++)
        {
            int bossBulletCount = projectilePool.BossProjectilePools.Count;
            int ranNum = Random.Range(0, bossBulletCount);
            int fireNum = Random.Range(0, skillFirePos.Length);
            if (!projectilePool.BossProjectilePools[ranNum].activeSelf)
            {
                GameObject g = projectilePool.BossProjectilePools[ranNum];
                g.transform.position = skillFirePos[fireNum].position;
                g.SetActive(true);
                g.GetComponent<Rigidbody>().AddForce(skillFirePos[fireNum].forward * projectileSpeed);
            }
        }
    }

    public void OnMobProjectile(int value)
    {
        int mobBulletCount = projectilePool.MobProjectilePools.Count;
        for(int i = 0; i < mobBulletCount; i++)
        {
            // Matches the names given in ProjectilePool, so value selects the config entry; for
            // example, value 1 fires only "mobProjectile1" objects, and nothing fires if all of
            // those are active.
            if (!projectilePool.MobProjectilePools[i].activeSelf && projectilePool.MobProjectilePools[i].name == "mobProjectile" + value.ToString())
            {
                GameObject g = projectilePool.MobProjectilePools[i];
                g.transform.position = mobFirePos.position;
                g.SetActive(true);
                g.GetComponent<Rigidbody>().AddForce(mobFirePos.forward * projectileSpeed);
                break;
            }
        }
    }

}
