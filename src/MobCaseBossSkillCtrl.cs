/*
 * Runs the single timed skill of a boss. It also lets that skill damage the player. Update counts
 * a 10-second cooldown down to zero and raises skill01coolOn. A coroutine polls that flag every
 * 0.1 s until GameManager reports the boss dead. It then starts the cast, which resets the
 * cooldown, sets MobMovement.isCasting so the shared state machine holds the boss still, and turns
 * the boss toward the player while casting lasts. The skill collider is enabled and disabled by
 * monsterSkill01AttackOn and monsterSkill01AttackOff. SkillCastingOff ends the cast and sets the
 * agent speed to 7, while monsterSkill01AttackOff sets it to 2.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Animator))]
public class MobCaseBossSkillCtrl : MonoBehaviour
{

    GameManager gameMgr;
    NavMeshAgent nvAgent;
    MobMovement mobMovement;
    PlayerMovement player;
    Transform playerTr;
    Transform mobTr;
    public Animator anim;

    public GameObject mobSkill01Coll;
    public bool skill01coolOn;

    private float skill01LeftTime;

    private float skill01CoolTime = 10;

    void Start()
    {
        gameMgr = GameManager.instance;
        anim = GetComponent<Animator>();
        nvAgent = GetComponent<NavMeshAgent>();
        mobMovement = GetComponent<MobMovement>();
        playerTr = GameObject.FindWithTag("PLAYER").GetComponent<Transform>();
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        mobTr = gameObject.GetComponent<Transform>();

        // The collider is found by tag across the whole scene, not among this object's children,
        // and is hidden until the attack-on call shows it.
        mobSkill01Coll = GameObject.FindGameObjectWithTag("mobSkill01");
        mobSkill01Coll.SetActive(false);
        skill01coolOn = false;
        skill01LeftTime = skill01CoolTime;

        StartCoroutine(BossSkillAttackCheck());
    }

    private void OnTriggerEnter(Collider coll)
    {
        // The roll lies between mobSkill01Dmg and mobSkill01MaxDmg. Random.Range with ints
        // excludes the max, e.g. (10, 20) gives 10 to 19.
        int skill01Dmg = Random.Range(mobMovement.mobSkill01Dmg, mobMovement.mobSkill01MaxDmg);

        if (coll.gameObject.CompareTag("PLAYER"))
        {
            // The skill hurts only while its collider is on.
            if (!player.invincibility && mobSkill01Coll.activeSelf)
            {
                // No lower bound is applied here; HP can go below zero.
                player.playerCurrHp -= skill01Dmg;
            }
        }
    }

    IEnumerator BossSkillAttackCheck()
    {
        while (!gameMgr.isBossDie)
        {
            // Firing clears skill01coolOn at once, so the 0.1 s poll cannot start a second cast
            // before the cooldown runs out again.
            if (skill01coolOn == true) BossSkill01Attack();
            yield return new WaitForSeconds(0.1f);
        }
    }

    void BossSkill01Attack()
    {
        mobMovement.isCasting = true;
        skill01coolOn = false;
        // This coroutine ends by itself on the first check after isCasting becomes false.
        StartCoroutine(LookAtPlayer());
        anim.SetBool("isSkill01", true);
        skill01LeftTime = skill01CoolTime;
    }

    IEnumerator LookAtPlayer()
    {
        while (mobMovement.isCasting == true)
        {
            mobTr.LookAt(playerTr);
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void SkillCastingOff()
    {
        mobMovement.isCasting = false;
        nvAgent.speed = 7;
    }

    void Update()
    {
        // The countdown stops at zero and stays there until BossSkill01Attack refills it. With the
        // 10 s cooldown, the flag is raised on the first frame the timer drops below 0, and the
        // timer is then clamped to 0.
        if (skill01LeftTime > 0)
        {
            skill01LeftTime -= Time.deltaTime;
            if (skill01LeftTime < 0)
            {
                skill01coolOn = true;
                skill01LeftTime = 0;
            }
        }
    }


    public void monsterSkill01AttackOn()
    {
        mobSkill01Coll.SetActive(true);
    }

    public void monsterSkill01AttackOff()
    {
        nvAgent.speed = 2;
        mobSkill01Coll.SetActive(false);
        anim.SetBool("isSkill01", false);
    }
}
