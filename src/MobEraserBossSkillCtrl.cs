/*
 * Runs the two timed skills of the eraser boss. Skill 1 turns the boss toward the player and then
 * dashes it forward. Skill 2 moves the boss onto the player's position. Update counts each
 * cooldown down, 5 s for skill 1 and 15 s for skill 2, and raises its flag. A coroutine polls the
 * flags every 0.1 s while the boss lives. The UseSkill flags keep the two skills from overlapping.
 * Each skill sets MobMovement.isCasting so the shared state machine holds the boss still. The end
 * of each skill comes from the casting-off and attack-off methods, which hide the skill collider,
 * reset the animator bool and clear the matching UseSkill flag.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MobEraserBossSkillCtrl : MonoBehaviour
{

    GameManager gameMgr;
    MobMovement mobMovement;
    PlayerMovement player;
    Transform playerTr;
    Transform mobTr;
    public Animator anim;

    public GameObject mobSkill01Coll;
    public GameObject mobSkill02Coll;
    public bool skill01coolOn;
    public bool skill02coolOn;
    /// <summary>
    /// True from the moment skill 1 starts until monsterSkill01AttackOff, and it keeps skill 2 from
    /// starting in between; UseSkill02 does the same for skill 2.
    /// </summary>
    bool UseSkill01;
    bool UseSkill02;

    private float skill01LeftTime;
    private float skill02LeftTime;
    private float moveLeftTime;


    private float skill01CoolTime = 5;
    private float skill02CoolTime = 15;
    private float moveTime = 0.8f;
    private float speed = 20;

    void Start()
    {
        gameMgr = GameManager.instance;
        anim = GetComponent<Animator>();
        mobMovement = GetComponent<MobMovement>();
        playerTr = GameObject.FindWithTag("PLAYER").GetComponent<Transform>();
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        // Both skill colliders are found by tag across the scene and stay hidden until their
        // attack-on calls.
        mobSkill01Coll = GameObject.FindGameObjectWithTag("mobSkill01").gameObject;
        mobSkill02Coll = GameObject.FindGameObjectWithTag("mobSkill02").gameObject;
        mobTr = gameObject.GetComponent<Transform>();

        mobSkill01Coll.SetActive(false);
        mobSkill02Coll.SetActive(false);
        skill01coolOn = false;
        skill02coolOn = false;

        skill01LeftTime = skill01CoolTime;
        skill02LeftTime = skill02CoolTime;

        StartCoroutine(BossSkillAttackCheck());
    }

    /// <summary>
    /// Each skill's damage is rolled between its minimum and maximum, as in the pencil-case boss.
    /// </summary>
    private void OnTriggerEnter(Collider coll)
    {
        // Both damages are rolled on every trigger entry. If both colliders are on at once, the
        // player takes both.
        int skill01Dmg = Random.Range(mobMovement.mobSkill01Dmg, mobMovement.mobSkill01MaxDmg);
        int skill02Dmg = Random.Range(mobMovement.mobSkill02Dmg, mobMovement.mobSkill02MaxDmg);
        if (coll.gameObject.CompareTag("PLAYER"))
        {
            // Touching the player zeroes the dash timer, so a running FowardVector stops on its
            // next tick instead of carrying the boss through the player.
            moveLeftTime = 0;
            if (!player.invincibility)
            {
                // A skill hurts only while its collider is on.
                if (mobSkill01Coll.activeSelf)
                {
                    player.playerCurrHp -= skill01Dmg;
                }
                if (mobSkill02Coll.activeSelf)
                {
                    player.playerCurrHp -= skill02Dmg;
                }
            }
        }
    }

    IEnumerator BossSkillAttackCheck()
    {
        while (!gameMgr.isBossDie)
        {
            // When both cooldowns are ready at once, skill 1 wins. Skill 2 then waits until
            // monsterSkill01AttackOff clears UseSkill01.
            if (skill01coolOn == true && UseSkill02 == false) BossSkill01Attack();
            else if (skill02coolOn == true && UseSkill01 == false) BossSkill02Attack();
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

    public void BossSkill02Attack()
    {
        UseSkill02 = true;
        mobMovement.isCasting = true;
        skill02coolOn = false;
        anim.SetBool("isSkill02", true);
        skill02LeftTime = skill02CoolTime;
    }

    void Skill01CastingOff()
    {
        // Starts the dash: at speed 20 for 0.8 s the boss travels about 16 units along its own
        // forward axis, unless it touches the player first.
        moveLeftTime = moveTime;
        StopCoroutine(LookAtPlayer());
        StartCoroutine(FowardVector());
        // Ends the cast, which also ends LookAtPlayer, so the dash keeps the facing the boss had
        // at this moment.
        mobMovement.isCasting = false;
    }

    void Skill02CastingOff()
    {
        // Skill 2 moves the boss instantly to the player's position; there is no travel in
        // between.
        mobTr.position = playerTr.position;
        mobMovement.isCasting = false;
    }

    IEnumerator FowardVector()
    {
        while (moveLeftTime > 0)
        {
            moveLeftTime -= Time.deltaTime;
            // Translate uses local space, so Vector3.forward is the direction the boss faces after
            // LookAtPlayer. The step is scaled by Time.deltaTime, so the distance does not depend
            // on frame rate.
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            if (moveLeftTime <= 0)
            {
                moveLeftTime = 0;
                StopCoroutine(FowardVector());
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    void Update()
    {
        // Each timer stops at zero and stays there until its attack method refills it. For
        // example, skill 2 counts down from 15 s, raises skill02coolOn on the first frame it drops
        // below 0, and is then clamped to 0.
        if (skill01LeftTime > 0)
        {
            skill01LeftTime -= Time.deltaTime;
            if (skill01LeftTime < 0)
            {
                skill01coolOn = true;
                skill01LeftTime = 0;
            }
        }
        if (skill02LeftTime > 0)
        {
            skill02LeftTime -= Time.deltaTime;
            if (skill02LeftTime < 0)
            {
                skill02coolOn = true;
                skill02LeftTime = 0;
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
        mobMovement.isCasting = false;
        // Clearing this flag is what lets a pending skill 2 start on the next poll.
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
        mobMovement.isCasting = false;
        UseSkill02 = false;
    }
}
