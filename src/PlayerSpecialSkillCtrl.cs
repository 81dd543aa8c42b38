/*
 * After SpecialSkillCheck starts the timer, shows the special weapon, its shadow and effects for
 * coolTime seconds, then hides them. Cleanup clears PlayerMovement's specialAnimSpeed and
 * isSkillSpAttacking, tells CheckSkillCool the weapon ended, plays end effect 2 and ends the
 * camera's attack mode. Start finds these references by the PLAYER and MainCamera tags.
 */
using UnityEngine;
using System.Collections;

public class PlayerSpecialSkillCtrl : MonoBehaviour
{
    private PlayerMovement player;
    private CheckSkillCool checkSkillcool;
    private ChrAnimationReceiver chrAnimationReceiver;
    private FollowingCamera followingCamera;

    public GameObject spWeapon;
    public GameObject spWeaponShadow;
    public ParticleSystem[] spWeaponEff;

    private float weaponTimer = 0;
    public float coolTime = 15.0f;

    void Start()
    {
        chrAnimationReceiver = GameObject.FindWithTag("PLAYER")
            .GetComponent<ChrAnimationReceiver>();

        player = GameObject.FindWithTag("PLAYER")
            .GetComponent<PlayerMovement>();

        followingCamera = GameObject.FindWithTag("MainCamera")
            .GetComponent<FollowingCamera>();

        checkSkillcool = gameObject.GetComponent<CheckSkillCool>();

        // The weapon starts hidden with its effects stopped until the skill fires.
        spWeapon.SetActive(false);
        spWeaponShadow.SetActive(false);

        for (int i = 0; i < spWeaponEff.Length; ++i)
        {
            spWeaponEff[i].Stop();
        }
    }
       
    public void SpecialSkillCheck()
    {
        StartCoroutine(SpecialSkillWeaponTimer());
    }

    /// <summary>
    /// Counts down 0.1 per 0.1 second wait, so the default coolTime of 15 gives about 150 steps,
    /// roughly 15 seconds. Cleanup runs on the step that reaches zero.
    /// </summary>
    IEnumerator SpecialSkillWeaponTimer()
    {
        spWeapon.SetActive(true);
        spWeaponShadow.SetActive(true);

        for (int i = 0; i < spWeaponEff.Length; ++i)
        {
            spWeaponEff[i].Play();
        }

        weaponTimer = coolTime;
        
        while (weaponTimer > 0f)
        {
            weaponTimer -= 0.1f;
            
            if (weaponTimer <= 0f)
            {
                player.specialAnimSpeed = 0.0f;
                weaponTimer = 0f;
                spWeapon.SetActive(false);
                spWeaponShadow.SetActive(false);

                for (int i = 0; i < spWeaponEff.Length; ++i)
                {
                    spWeaponEff[i].Stop();
                }                

                checkSkillcool.CheckSpecialWeaponEnd();
                player.isSkillSpAttacking = false;
                chrAnimationReceiver.OnSkillSpAttackEffect(2);
                followingCamera.CameraAttackingActionEnd();
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}
