/*
 * Keeps the skill and dash buttons and the player's combat flags in step with each other. Start
 * looks up four button cooldown components and the main camera's follow script, then puts each
 * cooldown in standby. The public methods come in Start/End pairs that set or clear flags on the
 * PlayerMovement references, and the skill pairs also start or end the camera's attack action.
 * CheckCoolTimeStart turns off all four buttons, and Update turns them back on only after
 * CheckCoolTimeEnd, so each Start needs its matching End.
 */
using UnityEngine;

public class CheckSkillCool : MonoBehaviour
{

    public PlayerMovement attacking;
    public PlayerMovement skillAttacking;
    public PlayerMovement state;
    public PlayerMovement down;

    FollowingCamera followingCamera;

    SkillCoolTime skill01;
    SkillCoolTime skill02;
    SkillCoolTime skillSp;
    SkillCoolTime dash;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find matches by object name and returns null if nothing matches, so a renamed
        // button makes GetComponent throw here.
        skill01 = GameObject.Find("btnSkill01").GetComponent<SkillCoolTime>();
        skill02 = GameObject.Find("btnSkill02").GetComponent<SkillCoolTime>();
        skillSp = GameObject.Find("btnEnergy").GetComponent<SkillCoolTime>();
        dash = GameObject.Find("btnDash").GetComponent<SkillCoolTime>();

        followingCamera = GameObject.FindWithTag("MainCamera").GetComponent<FollowingCamera>();

        // Standby runs only after all four lookups succeed, so every button begins in the same
        // state.
        skill01.SkillCoolTimeStanby();
        skill02.SkillCoolTimeStanby();
        skillSp.SkillCoolTimeStanby();
        dash.SkillCoolTimeStanby();
    }
    /// <summary>
    /// Turns on invincibility and turns off all four buttons at once; nothing here turns them back
    /// on, which only happens in Update after CheckCoolTimeEnd clears isSkillCooling.
    /// </summary>
    public void CheckCoolTimeStart()
    {
        state.invincibility = true;
        skillAttacking.isSkillCooling = true;
        skill01.btn.enabled = false;
        skill02.btn.enabled = false;
        skillSp.btn.enabled = false;
        dash.btn.enabled = false;
    }
    /// <summary>
    /// Clears the flags but leaves the buttons alone; Update re-enables them on the next frame.
    /// </summary>
    public void CheckCoolTimeEnd()
    {
        state.invincibility = false;
        skillAttacking.isSkillCooling = false;
    }

    public void chrKnockDownOn()
    {
        state.isDown = true;
    }
    public void chrKnockDownOff()
    {
        state.isDown = false;
    }

    public void CheckSkill01Start()
    {
        skillAttacking.isSkill01Attacking = true;
        followingCamera.CameraAttackingActionStart();
    }

    public void CheckSkill01End()
    {
        skillAttacking.isSkill01Attacking = false;
        followingCamera.CameraAttackingActionEnd();
    }

    public void CheckSkill02Start()
    {
        skillAttacking.isSkill02Attacking = true;
        followingCamera.CameraAttackingActionStart();
    }

    public void CheckSkill02End()
    {
        skillAttacking.isSkill02Attacking = false;
        followingCamera.CameraAttackingActionEnd();
    }

    public void CheckSpecialStart()
    {
        skillAttacking.isSkillSpAttacking = true;
        followingCamera.CameraAttackingActionStart();
    }

    public void CheckSpecialEnd()
    {
        skillAttacking.isSkillSpAttacking = false;

        // While chrSecondWeapon is true the camera stays in its attack action after the special
        // ends.
        if (skillAttacking.chrSecondWeapon == false)
        {
            followingCamera.CameraAttackingActionEnd();
        }
    }

    public void CheckSpecialWeaponStart()
    {
        // Turns off rotation for as long as the special weapon is active; CheckSpecialWeaponEnd
        // always sets it back to true, whatever it was before.
        skillAttacking.isSkillSpWeapon = true;
        skillAttacking.isRotation = false;
        skillAttacking.SpecialSkillSpeedCheck();
    }

    public void CheckSpecialWeaponEnd()
    {
        skillAttacking.isSkillSpWeapon = false;
        skillAttacking.isRotation = true;
    }

    /// <summary>
    /// Uses the same invincibility flag as CheckCoolTimeStart, so CheckDashEnd also clears
    /// invincibility that a running cooldown had set.
    /// </summary>
    public void CheckDashStart()
    {
        state.invincibility = true;
    }

    public void CheckDashEnd()
    {
        state.invincibility = false;
    }
    private void Update()
    {
        // Runs every frame but only enables buttons; a button whose chkCoolTimeOn is false keeps
        // its current state.
        if (skillAttacking.isSkillCooling == false)
        {
            if (skill01.chkCoolTimeOn == true)
            {
                skill01.btn.enabled = true;
            }
            if (skill02.chkCoolTimeOn == true)
            {
                skill02.btn.enabled = true;
            }
            if (skillSp.chkCoolTimeOn == true)
            {
                skillSp.btn.enabled = true;
            }
            if (dash.chkCoolTimeOn == true)
            {
                dash.btn.enabled = true;
            }
        }
    }
}
