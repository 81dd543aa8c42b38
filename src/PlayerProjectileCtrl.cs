/*
 * Moves the chrProjectile object forward along its own axis at speed units per second. When
 * leftTime runs out (2 seconds at first, goTime afterwards), it deactivates the object and reloads
 * the timer. The static instance, set in Awake, lets other scripts play the projectile sound and
 * particles.
 */
using UnityEngine;

public class PlayerProjectileCtrl : MonoBehaviour
{
    public static PlayerProjectileCtrl instance;
    public GameObject chrProjectile;
    public ParticleSystem chrProjectileParticle;
    public float goTime = 2.0f;
    public float speed = 7.0f;
    private float leftTime = 2.0f;
       
    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (leftTime > 0f)
        {
            leftTime -= Time.deltaTime;
            chrProjectile.transform.Translate(Vector3.forward * (speed * Time.deltaTime), Space.Self);

            if (leftTime < 0f)
            {
                leftTime = 0f;
                chrProjectile.SetActive(false);
                leftTime = goTime;
            }
        }
    }

    public void ProjectileSoundPlay(int type)
    {
        SoundManager.instance.ProjectileSoundPlay(type);
    }

    public void ProjectileParticlePlay()
    {
        chrProjectileParticle.Play();        
    }
}
