/*
 * Bonus-stage stone pig that runs from the player, takes damage from the player's attack colliders
 * and pays out on death. A polling coroutine checks every 0.1 seconds and moves the pig away while
 * the player is within 10 units. Each hit picks damage by the attacker's tag, may double it as a
 * critical, updates the HP bar and flashes the mesh red; at zero HP or less the pig spawns its
 * death object, resets through FirstSettings, drops loot and records the kill. FirstSettings
 * restores HP and also deactivates the object, and OnEnable restarts the escape check and
 * subscribes to stage clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class StonePigCtrl : MonoBehaviour
{
    public static StonePigCtrl instance;

    public StoneState stoneState = StoneState.idle;

    Animator anim;

    GameManager gameMgr;

    public GameObject stonePigDie;

    PaymentManager paymentCoin;

    PlayerMovement player;

    Transform playerTr;
    public Transform stoneTr;

    public Image stoneHp;
    public int stonePigMaxHp;
    public int stonePigCurrHp;
    int Damage;

    bool isDie;
    float escapeDist = 10f;
    public float escapeSpeed = 20f;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        gameMgr = GameManager.instance;
        anim = GetComponent<Animator>();

        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();

        playerTr = GameObject.FindWithTag("PLAYER").GetComponent<Transform>();

        stoneState = StoneState.idle;

        FirstSettings();
    }

    IEnumerator CheckStoneState()
    {
        while (!isDie)
        {
            yield return new WaitForSeconds(0.1f);

            // Escapes only within escapeDist; beyond it the pig returns to idle.
            if ((stoneTr.position - playerTr.position).magnitude < escapeDist)
            {
                Vector3 dir = (stoneTr.position - playerTr.position).normalized;

                // Steps away along the player-to-pig direction by escapeSpeed * Time.deltaTime
                // while turning to face the player.
                stoneTr.position += dir * escapeSpeed * Time.deltaTime;
                stoneTr.LookAt(playerTr);

                stoneState = StoneState.escape;
                anim.SetBool("isEscape", true);
            }
            else
            {
                stoneState = StoneState.idle;
                anim.SetBool("isEscape", false);
            }
        }
    }

    /// <summary>
    /// Sets HP on a larger scale than FirstSettings: stage 0 gives 500, stage 3 gives 6000.
    /// </summary>
    public void StageClearStonePigSettings()
    {
        int num = GameManager.instance.stageNum;

        if (num == 0)
        {
            num = 500;
        }
        else
        {
            num = num * 2000;
        }

        stonePigMaxHp= num;

        stonePigCurrHp = stonePigMaxHp;
    }

    void FirstSettings()
    {
        // Speed is zeroed before the reset and set again at the end from the stage.
        escapeSpeed = 0f;
        isDie = false;

        StartCoroutine(CheckStoneState());

        stoneState = StoneState.idle;
        anim.SetBool("isEscape", false);

        // Stage 0 gets 500 HP and later stages 500 per stage, so stage 1 also gets 500 and stage 3
        // gets 1500.
        int num = gameMgr.stageNum;

        if (num == 0)
        {
            num = 500;
        }
        else
        {
            num = num * 500;
        }

        stonePigMaxHp = num;

        stonePigCurrHp = stonePigMaxHp;

        stoneHp.fillAmount = 1f;
        // Deactivating here hides the pig after every reset, including the first one from Start.
        gameObject.SetActive(false);
        if (GameManager.instance.stageNum == 0)
        {
            escapeSpeed = 5f;
        }
        else
        {
            // Escape speed grows by 2 per stage: stage 3 gives 5 + 6 = 11.
            escapeSpeed = 5f + (GameManager.instance.stageNum * 2f);
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "chrSkill01"
            || coll.gameObject.tag == "chrSkill02"
            || coll.gameObject.tag == "chrSkillSp"
            || coll.gameObject.tag == "chrNormal")
        {
            if (coll.gameObject.tag == "chrNormal")
            {
                Damage = player.normalDamage;
            }
            else if (coll.gameObject.tag == "chrSkill01")
            {
                Damage = player.skill01Damage;
            }
            else if (coll.gameObject.tag == "chrSkill02")
            {
                Damage = player.skill02Damage;
            }
            else if (coll.gameObject.tag == "chrSkillSp")
            {
                Damage = player.specialDamage;
            }

            anim.SetTrigger("isHit");

            // Random.Range(0, 100) yields 0 to 99, so a playerCrit of 25 doubles damage on 25 of
            // the 100 values.
            int critChance = Random.Range(0, 100);

            if (critChance < player.playerCrit)
            {
                Damage = Damage * 2;
            }

            stonePigCurrHp -= Damage;
            // Float division keeps the fraction for the bar; 1000 left of 1500 gives about 0.667.
            stoneHp.fillAmount = (float)stonePigCurrHp / (float)stonePigMaxHp;


            SoundManager.instance.BonusPigHitSoundPlay(0);
            EffectPool.instance.SpawnFromEffPool
                ("itemStoneHit01", coll.transform, Quaternion.identity);

            // Flashes red for 0.1 seconds; HitMaterialEnd is invoked by name.
            HitMaterialStart();
            Invoke("HitMaterialEnd", 0.1f);

            // Death needs HP at or below zero.
            if (stonePigCurrHp <= 0)
            {
                isDie = true;
                StonePigDieAnimation();
                // The loot drops at the pig's position even though FirstSettings has already
                // hidden it, since the reset does not move the object.
                FirstSettings();
                DropItemCheck();

                DataManager.instance.SaveUserStonePigAssets(1);
            }
        }


    }

    void DropItemCheck()
    {
        int randomSpawn = Random.Range(0, 100);

        // Values 78 to 88 are 11 of the 100, so about an 11% chance of a gold pig; otherwise five
        // coins spawn.
        if (randomSpawn > 77 && randomSpawn < 89)
        {
            BonusStagePool.instance.BonusGoldPigSpawnPoint(gameObject.transform);
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                BonusStagePool.instance.BonusCoinSpawnPoint(gameObject.transform);
            }
        }
    }

    void StonePigDieAnimation()
    {
        // The death sound plays only during an active wave, but the death object is spawned every
        // time.
        if (gameMgr.waveState)
            SoundManager.instance.BonusPigHitSoundPlay(1);

        Instantiate(stonePigDie, gameObject.transform.position, gameObject.transform.rotation);
    }

    void HitMaterialStart()
    {
        // Expects each of the first seven children to carry a MeshRenderer; material gives each
        // renderer its own material instance, so the tint affects only this pig.
        for (int i = 0; i < 7; i++)
        {
            gameObject.transform.GetChild(i)
                .GetComponent<MeshRenderer>().material.color = Color.red;
        }
    }

    void HitMaterialEnd()
    {
        for (int i = 0; i < 7; i++)
        {
            gameObject.transform.GetChild(i)
                .GetComponent<MeshRenderer>().material.color = Color.white;
        }
    }

    private void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so only an active pig reacts to stage
        // clear; a new delegate for the same method removes the earlier one.
        GameManager.OnStageClear += new GameManager.StageClearHandler(OnStageClear);
        StartCoroutine(CheckStoneState());
    }

    private void OnDisable()
    {
        GameManager.OnStageClear -= new GameManager.StageClearHandler(OnStageClear);
    }

    void OnStageClear()
    {
        StonePigDieAnimation();
        FirstSettings();
        // Stops the escape check that FirstSettings has just started.
        StopAllCoroutines();
    }

    public enum StoneState
    {
        idle = 0,
        escape = 1,
        die = 2
    }
}
