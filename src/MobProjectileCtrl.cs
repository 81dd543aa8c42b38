/*
 * Drives a pooled enemy projectile. It counts down a lifetime each frame, and when that runs out
 * or it hits the player, it stops its rigidbody and deactivates itself for reuse. A player hit
 * also deals random damage and spawns a hit effect.
 */
using UnityEngine;

public class MobProjectileCtrl : MonoBehaviour
{
    private PlayerMovement player;
    public float timeDuration = 5;
    private float goTime;
    public GameObject explosionColl;

    public int maxDmg;
    public int minDmg;
    public string mobProjectileEffectName;
    public bool isSound;

    void Start()
    {
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        explosionColl.SetActive(false);
        goTime = timeDuration;
        // Start runs only once per object, so this pooled projectile plays the launch sound only
        // the first time it is activated.
        if (isSound) {
            SoundManager.instance.MobProjectileSoundStart(0);
        }
    }

    void Update()
    {
        if (goTime > 0)
        {
            // Drops by a fixed 0.05 per frame, not per second: with timeDuration 5, the projectile
            // lives 100 frames.
            goTime -= 0.05f;
            if (goTime <= 0)
            {
                goTime = timeDuration;
                // Velocity is zeroed so the next launch's AddForce starts from rest.
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                explosionColl.SetActive(false);
                gameObject.SetActive(false);


            }
        }

    }

    private void OnTriggerEnter(Collider coll)
    {
        // Integer Range excludes maxDmg, so min 10 and max 20 deal 10 to 19.
        int Dmg = UnityEngine.Random.Range(minDmg, maxDmg);
        if (coll.CompareTag("PLAYER"))
        {
            if (!player.invincibility)
            {
                player.playerCurrHp -= Dmg;

                if (player.playerCurrHp <= 0)
                {
                    player.PlayerDie();
                }
            }

            EffectPool.instance.SpawnFromEffPool(mobProjectileEffectName, coll.transform, Quaternion.identity);
            goTime = timeDuration;
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            explosionColl.SetActive(false);
            gameObject.SetActive(false);
            if (isSound) {
                SoundManager.instance.MobProjectileSoundStart(1);
            }
        }
    }


}
