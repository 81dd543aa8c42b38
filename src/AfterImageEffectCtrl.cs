using System.Collections;
using UnityEngine;

/// <summary>
/// After-image trail behind the character this is on: while running, a ghost copy is left at the
/// character's place every interval and removed after its life time. Setting _duration back to
/// durationTime extends a running effect.
/// </summary>
public class AfterImageEffectCtrl : MonoBehaviour
{
    public static AfterImageEffectCtrl instance;

    public bool afterImgEffect = false;
    public float _duration = 0f;
    public float durationTime = 2f;

    void Awake()
    {
        instance = this;
    }

    public void AfterImagePlay(float interval, float lifeTime)
    {
        StopAllCoroutines();
        StartCoroutine(AfterImage(interval, lifeTime));
    }

    IEnumerator AfterImage(float interval, float lifeTime)
    {
        afterImgEffect = true;
        _duration = durationTime;
        float nextTime = 0f;

        while (_duration > 0f)
        {
            if (nextTime <= 0f)
            {
                GameObject ghost = new GameObject(gameObject.name + "AfterImage");
                ghost.transform.position = transform.position;
                ghost.transform.rotation = transform.rotation;
                Destroy(ghost, lifeTime);
                nextTime = interval;
            }
            yield return null;
            _duration -= Time.deltaTime;
            nextTime -= Time.deltaTime;
        }
        afterImgEffect = false;
    }
}
