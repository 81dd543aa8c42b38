/*
 * Runs the boss's two timed skills. Update counts each cooldown down and raises its ready flag. A
 * coroutine polls every 0.1 s and starts a ready skill unless the other is in use; starting a
 * skill sets the movement component's casting flag, turns the boss toward the player while
 * casting, and sets the animator bool. The public On/Off methods switch the skill hit colliders
 * and clear the in-use flags, and the CastingOff methods clear the casting flag.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class MobWasteBossSkillCtrl : MonoBehaviour {

    private GameManager gameMgr;

    public Animator anim;
    public GameObject mobSkill01Coll;
    public GameObject mobSkill02Coll;

    private MobMovement mobMovement;

    private Transform playerTr;
    private Transform mobTr;

    //타이머
    public bool skill01coolOn;
    public bool skill02coolOn;
    private bool UseSkill01;
    private bool UseSkill02;
    private float skill01LeftTime; //남은 시간
    private float skill02LeftTime;
    private float skill01CoolTime = 10f; //쿨타임
    private float skill02CoolTime = 23f;


    void Start ()
    {
        gameMgr = GameManager.instance;
        anim = GetComponent<Animator>();

        mobMovement = GetComponent<MobMovement>();
        playerTr = GameObject.FindWithTag("PLAYER").GetComponent<Transform>();
        // These lookups replace whatever was assigned in the inspector, so active objects tagged
        // mobSkill01 and mobSkill02 must exist when Start runs.
        mobSkill01Coll = GameObject.FindGameObjectWithTag("mobSkill01").gameObject;
        mobSkill02Coll = GameObject.FindGameObjectWithTag("mobSkill02").gameObject;

        mobTr = gameObject.GetComponent<Transform>();
        mobSkill01Coll.SetActive(false);
        mobSkill02Coll.SetActive(false);

        skill01coolOn = false;
        skill02coolOn = false;
        // Both skills start on full cooldown, so skill 1 is first ready after 10 s and skill 2
        // after 23 s.
        skill01LeftTime = skill01CoolTime;
        skill02LeftTime = skill02CoolTime;

        StartCoroutine(BossSkillAttackCheck());
    }

    IEnumerator BossSkillAttackCheck()
    {
        // Polling stops once the game manager reports the boss dead.
        while (!gameMgr.isBossDie)
        {
            // Skill 1 wins when both are ready; the in-use checks keep one skill from starting
            // while the other is still in use.
            if (skill01coolOn && !UseSkill02)
            {
                BossSkill01Attack();

                
            }
            else if (skill02coolOn && !UseSkill01)
            {
                BossSkill02Attack();

               
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void BossSkill01Attack()
    {
        UseSkill01 = true;
        mobMovement.isCasting = true;

        skill01coolOn = false;
        StartCoroutine(LookAtPlayer());
        anim.SetBool("isSkill01", true);
        // The cooldown restarts when the cast begins, not when it ends.
        skill01LeftTime = skill01CoolTime;
    }

    public void BossSkill02Attack()
    {
        UseSkill02 = true;
        mobMovement.isCasting = true;

        skill02coolOn = false;
        StartCoroutine(LookAtPlayer());
        anim.SetBool("isSkill02", true);
        skill02LeftTime = skill02CoolTime;
    }


    IEnumerator LookAtPlayer()
    {
        // Turns toward the player at short (0.01 s) intervals until isCasting is cleared, which
        // ends this loop on its next pass.
        while (mobMovement.isCasting)
        {
            mobTr.LookAt(playerTr);
            yield return new WaitForSeconds(0.01f);
        }

    }


    private void Skill01CastingOff()
    {
        StopCoroutine(LookAtPlayer());
        mobMovement.isCasting = false;
    }

    private void Skill02CastingOff()
    {
        StopCoroutine(LookAtPlayer());
        mobMovement.isCasting = false;
    }


    // Update is called once per frame
    void Update ()
    {
        if (skill01LeftTime > 0f)
        {
            skill01LeftTime -= Time.deltaTime;
            // The ready flag is raised on the frame the timer passes below zero. The timer is
            // clamped to 0, so this block stays idle until an attack resets it.
            if (skill01LeftTime < 0f)
            {
                skill01coolOn = true;
                skill01LeftTime = 0f;

            }
        }
        if (skill02LeftTime > 0f)
        {
            skill02LeftTime -= Time.deltaTime;
            if (skill02LeftTime < 0f)
            {
                skill02coolOn = true;
                skill02LeftTime = 0f;

            }
        }


    }

    public void monsterSkill01AttackOn()
    {
        mobSkill01Coll.SetActive(true);
    }

    public void monsterSkill01AttackOff()
    {
        mobSkill01Coll.SetActive(false);
        anim.SetBool("isSkill01", false);
        // Clearing UseSkill01 is what lets skill 2 start again in the polling loop.
        UseSkill01 = false;
    }

    public void monsterSkill02AttackOn()
    {
        mobSkill02Coll.SetActive(true);
    }

    public void monsterSkill02AttackOff()
    {
        mobSkill02Coll.SetActive(false);
        anim.SetBool("isSkill02", false);
        UseSkill02 = false;
    }

    
}
