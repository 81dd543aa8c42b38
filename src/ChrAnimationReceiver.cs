/*
 * Turns attack and dash effects on and off by index. Each particle array pairs, index for index,
 * with a GameObject array of the same kind. An On method activates the object before playing its
 * particles, and an Off method stops the particles before deactivating the object. Normal-attack
 * and dash effects have no Off method and are turned off only by ChrParticleAllReset.
 */
using UnityEngine;

public class ChrAnimationReceiver : MonoBehaviour
{
    /// <summary>
    /// Each index here must line up with the same index in the matching underscore-prefixed
    /// GameObject array.
    /// </summary>
    public ParticleSystem[] normalAttack;
    public ParticleSystem[] skill01;
    public ParticleSystem[] skill02;
    public ParticleSystem[] skillSp;
    public ParticleSystem[] dash;

    public GameObject[] _normal;
    public GameObject[] _skill01;
    public GameObject[] _skill02;
    public GameObject[] _skillSp;
    public GameObject[] _dash;

    PlayerMovement player;

    // Start is called before the first frame update
    void Start()
    {
        // Reset runs before the player lookup, so every effect starts stopped and hidden.
        ChrParticleAllReset();
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
    }

    public void OnNormalAttackEffect(int type)
    {
        // An out-of-range type throws IndexOutOfRangeException before anything plays.
        _normal[type].SetActive(true);
        normalAttack[type].Play();
    }

    public void OnSkill01AttackEffect(int type)
    {
        _skill01[type].SetActive(true);
        skill01[type].Play();
    }

    public void OnSkill02AttackEffect(int type)
    {
        _skill02[type].SetActive(true);
        skill02[type].Play();
    }

    public void OnSkillSpAttackEffect(int type)
    {
        _skillSp[type].SetActive(true);
        skillSp[type].Play();
    }

    public void OnDashEffect(int type)
    {
        _dash[type].SetActive(true);
        dash[type].Play();
    }

    public void OffSkill01Effect(int type)
    {
        skill01[type].Stop();
        _skill01[type].SetActive(false);
    }

    public void OffSkill02Effect(int type)
    {
        skill02[type].Stop();
        _skill02[type].SetActive(false);
    }

    public void OffSkillSpEffect(int type)
    {
        skillSp[type].Stop();
        _skillSp[type].SetActive(false);
    }

    /// <summary>
    /// Each loop uses its own array's Length, so paired arrays of different sizes are still fully
    /// reset; an empty array is skipped.
    /// </summary>
    public void ChrParticleAllReset()
    {
        for (int i = 0; i < normalAttack.Length; i++)
        {
            normalAttack[i].Stop();
        }
        for (int i = 0; i < skill01.Length; i++)
        {
            skill01[i].Stop();
        }
        for (int i = 0; i < skill02.Length; i++)
        {
            skill02[i].Stop();
        }
        for (int i = 0; i < skillSp.Length; i++)
        {
            skillSp[i].Stop();
        }
        for (int i = 0; i < dash.Length; i++)
        {
            dash[i].Stop();
        }
        for (int i = 0; i < _normal.Length; i++)
        {
            _normal[i].SetActive(false);
        }
        for (int i = 0; i < _skill01.Length; i++)
        {
            _skill01[i].SetActive(false);
        }
        for (int i = 0; i < _skill02.Length; i++)
        {
            _skill02[i].SetActive(false);
        }
        for (int i = 0; i < _skillSp.Length; i++)
        {
            _skillSp[i].SetActive(false);
        }
        for (int i = 0; i < _dash.Length; i++)
        {
            _dash[i].SetActive(false);
        }
    }
}
