/*
 * Drives one pooled monster from spawn to death. Awake and OnEnable start three coroutines.
 * CheckMonsterState picks a state every 0.2 s from distance and flags, MonsterAction applies that
 * state to the NavMeshAgent and Animator every frame, and LookAtPlayer turns the monster toward
 * the player. OnTriggerEnter does two jobs: it deals contact damage to the player, and it takes
 * damage from the player's attack colliders, with critical hits, knockback, effects and drops. At
 * zero HP, MonsterDie hands out drops and collection credit, then PushObjectPool restores HP and
 * flags and deactivates the object so the pool can reuse it. The boss skill controllers read the
 * skill damage fields and toggle isCasting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


[RequireComponent(typeof(Animator))]
public class MobMovement : MonoBehaviour
{


    private Transform monsterTr;
    private Transform playerTr;
    private NavMeshAgent nvAgent;
    public Animator mobAnim;

    public GameObject MonsterDieAni;
    public GameObject mobNormalColl;


    private PlayerMovement player;
    EnergyBtnCtrl egBtnCtrl;
    private MobKillCountCtrl mobKillCnt;
    private WaveTimerCtrl waveTimerCtrl;


    private bool isDie = false;
    private bool isDown = false;
    private bool isHit = false;
    private bool isBoss = false;
    public bool isAttacking = false;
    /// <summary>
    /// Set by the skill controllers while a skill is being cast. CheckMonsterState then forces the
    /// casting state, which stops the agent.
    /// </summary>
    public bool isCasting = false;

    public float traceDist = 100.0f;
    public float attackDist = 1.0f;

    public string MobName;
    public bool mobInvincibility;
    public bool criticalDmg;

    /// <summary>
    /// The skill fields are read by the boss skill controllers. Each pair is used as a Random.Range
    /// minimum and exclusive maximum.
    /// </summary>
    public int mobSkill01MaxDmg;
    public int mobSkill02MaxDmg;
    public int mobMaxDmg;
    public int mobMinDmg;
    private int mobDmg;
    public int mobHp;
    public int mobSkill01Dmg;
    public int mobSkill02Dmg;

    /// <summary>
    /// Holds the Number of the matching collection entry. A value of 0 makes the first death unlock
    /// this monster's collection button.
    /// </summary>
    public int collectionFirst;
    public bool isBlackMob;

    public enum MonsterState { idle, trace, attack, down, die, hit, casting };

    public MonsterState monsterState;


    /// <summary>
    /// Index 0 is the normal material and index 1 is the brief flash shown after a hit.
    /// </summary>
    public Material[] mats;
    SkinnedMeshRenderer meshRend;


    public int currHp;

    public Canvas hudCanvas;

    public Image hpBar;
    /// <summary>
    /// Static, so every monster shares one DamageText prefab loaded once from Resources.
    /// </summary>
    public static DamageText showDmgTxt;
    private ComboText comboText;

    private EffectPool effPool;
    private GameManager gameMgr;

    private CollectionManager collectMgr;



    void Awake()
    {
        monsterTr = gameObject.GetComponent<Transform>();
        nvAgent = gameObject.GetComponent<NavMeshAgent>();
        StartCoroutine(CheckMonsterState());
        StartCoroutine(MonsterAction());
        StartCoroutine(LookAtPlayer());
        mobAnim = gameObject.GetComponent<Animator>();

        hpBar = gameObject.GetComponentInChildren<Image>();
        hpBar.color = Color.red;

        // Takes the inspector value of mobHp. PushObjectPool restores it on every reuse.
        currHp = mobHp;

        gameMgr = GameManager.instance;
        collectMgr = CollectionManager.instance;
    }

    void Start()
    {
        monsterState = MonsterState.trace;

        playerTr = GameObject.FindWithTag("PLAYER").GetComponent<Transform>();

        effPool = EffectPool.instance;

        meshRend = GetComponentInChildren<SkinnedMeshRenderer>();
        meshRend.enabled = true;
        // The shared material is set back to normal here in case the object last left in its hit
        // colour.
        meshRend.sharedMaterial = mats[0];

        egBtnCtrl = GameObject.Find("TouchButton/btnEnergy").GetComponent<EnergyBtnCtrl>();

        mats = gameObject.GetComponent<MobMovement>().mats;

        comboText = GameObject.Find("ComboText").GetComponent<ComboText>();

        mobKillCnt = GameObject.Find("UI_Ingame").GetComponent<MobKillCountCtrl>();

        Initialize();
        mobNormalColl.SetActive(false);

        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();


        // Boss status comes only from these three exact names. Another spelling would skip the
        // boss death flag and the extra coins.
        if (MobName == "BOSSPencilCase" || MobName == "BOSSChalkEraser" || MobName == "BOSSWastebasket")
        {
            isBoss = true;
        }

        for (int a = 0; a < DataManager.instance.myCollection.Count; a++)
        {
            if (MobName == DataManager.instance.myCollection[a].NAME)
            {
                collectionFirst = DataManager.instance.myCollection[a].Number;
            }
        }

        waveTimerCtrl = GameObject.Find("txtTimerNum").GetComponent<WaveTimerCtrl>();

    }


    public void Initialize()
    {
        // Loads the prefab only while the shared field is empty, so later monsters reuse it.
        if (!showDmgTxt) showDmgTxt = Resources.Load<DamageText>("DamageText");
    }

    /// <summary>
    /// Re-evaluated every 0.2 s. Hit, then down, then casting override the distance result, with
    /// casting winning. A down or casting monster is not sent back to trace, which would end those
    /// states.
    /// </summary>
    IEnumerator CheckMonsterState()
    {
        while (!isDie)
        {
            yield return new WaitForSeconds(0.2f);
            float dist = Vector3.Distance(playerTr.position, monsterTr.position);
            // With the defaults attackDist 1 and traceDist 100: at 0.8 units the state is attack,
            // and at 50 units with no flags set it is trace. After an attack, if the player stands
            // 5 units away, isAttacking is still true, so this tick picks idle. The idle case in
            // MonsterAction then clears isAttacking, and the next tick picks trace.
            if (dist <= attackDist)
            {
                monsterState = MonsterState.attack;
                isAttacking = true;
            }
            else if (dist <= traceDist && (!isAttacking) && !isDown && !isCasting)
            {
                monsterState = MonsterState.trace;
                // Choosing trace also clears the down, casting and invincibility flags and hides
                // the normal attack collider.
                monsterAttackOff();
            }
            else
            {
                monsterState = MonsterState.idle;
            }

            if (isHit)
            {
                monsterState = MonsterState.hit;
            }
            if (isDown)
            {
                monsterState = MonsterState.down;
            }
            if (isCasting)
            {
                monsterState = MonsterState.casting;
            }
        }
    }

    IEnumerator MonsterAction()
    {
        // Yields null, so the state is applied every frame even though it only changes every 0.2
        // s.
        while (!isDie)
        {
            switch (monsterState)
            {
                case MonsterState.idle:
                    nvAgent.isStopped = true;
                    mobAnim.SetBool("isTrace", false);
                    isAttacking = false;
                    break;

                case MonsterState.trace:
                    // The destination is refreshed every frame while tracing, so the agent follows
                    // a moving player.
                    nvAgent.destination = playerTr.position;
                    nvAgent.isStopped = false;
                    mobAnim.SetBool("isAttack", false);
                    mobAnim.SetBool("isTrace", true);
                    isAttacking = false;
                    break;

                case MonsterState.down:
                    nvAgent.isStopped = true;
                    mobAnim.SetBool("isTrace", false);
                    isAttacking = false;
                    break;

                case MonsterState.attack:
                    nvAgent.isStopped = true;
                    isAttacking = true;
                    mobAnim.SetBool("isAttack", true);
                    break;

                case MonsterState.hit:
                    nvAgent.isStopped = true;
                    isAttacking = false;
                    break;

                case MonsterState.casting:
                    nvAgent.isStopped = true;
                    break;
            }

            yield return null;
        }
    }

    IEnumerator LookAtPlayer()
    {
        while ((!isDie) || (!isDown))
        {
            monsterTr.LookAt(playerTr);
            yield return new WaitForSeconds(1f);
        }
    }



    public void monsterAttackOn()
    {
        // The hit collider exists only between this call and monsterAttackOff.
        mobNormalColl.SetActive(true);
    }


    public void monsterAttackOff()
    {
        mobInvincibility = false;
        isCasting = false;
        isDown = false;
        isAttacking = false;
        mobNormalColl.SetActive(false);
    }

    public void monsterDownOn()
    {
        // Turns on the only invincibility in this class. OnTriggerEnter ignores player hits until
        // monsterDownOff or monsterAttackOff clears it.
        mobInvincibility = true;
        isDown = true;
    }

    public void monsterDownOff()
    {
        mobInvincibility = false;
        criticalDmg = false;
        isDown = false;
    }

    public void MonsterSoundPlay(int type)
    {
        SoundManager.instance.MobAttackSoundPlay(type);
    }

    public void BossSkillReadySoundPlay()
    {
        SoundManager.instance.MobBossSkillReadySoundPlay();
    }

    public void BossSkillReadySoundStop()
    {
        SoundManager.instance.MobBossSkillReadySoundStop();
    }

    public void BossAttackSoundPlay(int type)
    {
        // Names other than the three bosses fall through with index 0.
        int bossIndex = 0;

        if(MobName == "BOSSPencilCase")
        {
            bossIndex = 0;
        }
        else if(MobName == "BOSSChalkEraser")
        {
            bossIndex = 1;
        }
        else if(MobName == "BOSSWastebasket")
        {
            bossIndex = 2;
        }

        SoundManager.instance.MobBossAttackSoundPlay(type, bossIndex);
    }


    private void OnTriggerEnter(Collider coll)
    {
        // The contact damage is rolled between mobMinDmg and mobMaxDmg on every trigger entry. The
        // maximum is excluded.
        mobDmg = Random.Range(mobMinDmg, mobMaxDmg);

        if (coll.CompareTag("PLAYER"))
        {
            // Contact damage needs the player tag on the entering collider, a player who is not
            // invincible, and the mobNormal tag on this monster's attack collider.
            if (!player.invincibility && mobNormalColl.tag == "mobNormal")
            {
                player.playerCurrHp -= mobDmg;
            }
        }

        // Invincibility is set only by monsterDownOn, so a knocked-down monster takes no hits
        // until it gets up. A dying monster takes none either.
        if (!mobInvincibility && !isDie)
        {
            if (coll.CompareTag("chrSkill01")
                || coll.CompareTag("chrSkill02")
                || coll.CompareTag("chrSkillSp")
                || coll.CompareTag("chrNormal"))
            {
                // The base damage depends on which player attack collider entered. Only these four
                // tags reach this point.
                if (coll.CompareTag("chrNormal"))
                {
                    Damage = player.normalDamage;
                }
                else if (coll.CompareTag("chrSkill01"))
                {
                    Damage = player.skill01Damage;
                }
                else if (coll.CompareTag("chrSkill02"))
                {
                    Damage = player.skill02Damage;
                }
                else if (coll.CompareTag("chrSkillSp"))
                {
                    Damage = player.specialDamage;
                }

                nvAgent.isStopped = true;
                // Percent is 0 to 99, so with playerCrit 25 the values 0 to 24 crit, a 25% chance,
                // and a base of 30 becomes 60.
                int Percent = Random.Range(0, 100);

                if (Percent < player.playerCrit)
                {
                    criticalDmg = true;
                    Damage = Damage * 2;
                }
                else
                {
                    criticalDmg = false;
                }
                currHp -= Damage;
                // The bar fills in proportion to HP left. For example, 40 of 100 gives 0.4. Both
                // values are cast to float so the division keeps its fraction.
                hpBar.fillAmount = (float)currHp / (float)mobHp;

                ShowDamage("-" + Damage.ToString(), transform, criticalDmg);

                int mobAni = Random.Range(0, 5);

                // mobAni runs 0 to 4. A normal hit with 0 to 3 plays isHit01, and a critical hit
                // always plays isDown.
                if (!criticalDmg && (mobAni < 4))
                {
                    mobAnim.SetTrigger("isHit01");
                }
                else if (!criticalDmg && (mobAni < 2))
                {
                    mobAnim.SetTrigger("isHit02");
                }
                else if (criticalDmg)
                {
                    mobAnim.SetTrigger("isDown");
                }

                PushBack(transform);

                isHit = true;
                // isHit makes CheckMonsterState report the hit state for one second. The hit
                // material is swapped back after 0.1 s.
                Invoke("HittingFalse", 1.0f);
                effPool.SpawnFromEffPool("dmgEffect01", transform, Quaternion.identity);
                EnergyDrop();
                HitMaterialChange();
                Invoke("HitMaterialBack", 0.1f);

                egBtnCtrl.CheckHit(1);
                comboText.TextPlay(1);
                SoundManager.instance.MobHitingSoundPlay(transform.position);

                // MonsterDie sets isDie, so further hits before the monster returns to the pool
                // are ignored and the death is handled once.
                if (currHp <= 0)
                {
                    if (isBoss)
                    {
                        gameMgr.isBossDie = true;
                    }

                    // The active count never drops below zero.
                    if (MonsterPool.instance.mobActiveCount > 0)
                    {
                        MonsterPool.instance.mobActiveCount--;
                    }
                    else
                    {
                        MonsterPool.instance.mobActiveCount = 0;
                    }

                    MonsterDie();
                    // The kill is counted only here, not when a stage clear calls MonsterDie.
                    mobKillCnt.MonsterCount(1);
                }

            }

        }
    }

    void HittingFalse()
    {
        isHit = false;
    }

    void HitMaterialChange()
    {
        meshRend.sharedMaterial = mats[1];
    }

    void HitMaterialBack()
    {
        meshRend.sharedMaterial = mats[0];
    }

    public void PushBack(Transform back)
    {
        float backPower = 0.7f;

        if (criticalDmg)
        {
            backPower = 2.0f;
        }
        transform.Translate(Vector3.back * backPower);
    }

    public void ShowDamage(string text, Transform location, bool crit)
    {


        // Each hit creates its own DamageText instance from the shared prefab.
        DamageText clone = Instantiate<DamageText>(showDmgTxt);

        clone.TextPlay(text, crit);

        // The float Range gives an x offset between -1 and 1, and y is raised by 1.5 so the number
        // appears above the monster.
        clone.transform.position = new Vector3(location.position.x + UnityEngine.Random.Range(1f, -1f)
            , location.position.y + 1.5f
            , location.position.z);

    }

    /// <summary>
    /// Holds the damage of the current hit; OnTriggerEnter overwrites it on every accepted
    /// collision.
    /// </summary>
    public int Damage;

    /// <summary>
    /// Pooled monsters are enabled many times. The static events are subscribed here and removed in
    /// OnDisable, so a disabled monster gets no callbacks.
    /// </summary>
    void OnEnable()
    {
        PlayerMovement.OnPlayerDie += OnPlayerDie;
        GameManager.OnStageClear += OnStageClear;
        // A failed stage is handled the same way as the player dying: the monster freezes in
        // place.
        GameManager.OnStageFail += OnPlayerDie;
        StartCoroutine(CheckMonsterState());
        StartCoroutine(MonsterAction());
        StartCoroutine(LookAtPlayer());

    }

    void OnPlayerDie()
    {
        // Stops the state machine without setting isDie, so the monster stays frozen until it is
        // disabled and enabled again.
        StopAllCoroutines();
        nvAgent.isStopped = true;
        mobAnim.SetTrigger("isPlayerDie");
    }

    void OnStageClear()
    {
        MonsterDie();
    }

    void OnDisable()
    {
        PlayerMovement.OnPlayerDie -= OnPlayerDie;
        GameManager.OnStageClear -= OnStageClear;
        GameManager.OnStageFail -= OnPlayerDie;
    }

    void MonsterDie()
    {
        // A collectionFirst of 0 marks the first kill. It is set to 1 before the button is added,
        // so later deaths do not add another.
        if (collectionFirst == 0)
        {
            collectionFirst = 1;
            collectMgr.AddCollectionButton(collectionFirst, MobName);
        }

        if (GameManager.instance.waveState)
        {
            SoundManager.instance.MobDieSoundPlay(transform.position);
        }

        // This runs before PushObjectPool is started, so the cleanup coroutine survives while the
        // state, action and look coroutines are stopped.
        StopAllCoroutines();

        isDown = false;
        // Setting isDie makes OnTriggerEnter ignore further hits during the 0.1 s before
        // deactivation.
        isDie = true;
        isHit = false;
        monsterState = MonsterState.die;
        nvAgent.isStopped = true;

        hudCanvas.enabled = false;
        // Disables the first CapsuleCollider found on the object or its children. PushObjectPool
        // turns it back on.
        gameObject.GetComponentInChildren<CapsuleCollider>().enabled = false;



        itemDropCheck();

        MonsterDieAnimationStart();
        StartCoroutine(PushObjectPool());
    }


    void MonsterDieAnimationStart()
    {
        Instantiate(MonsterDieAni, monsterTr.position, monsterTr.rotation);
    }

    void MonsterDieAnimationEnd()
    {
    }

    IEnumerator PushObjectPool()
    {

        yield return new WaitForSeconds(0.1f);

        // Resets HP, flags and the HUD before deactivation, so the object is ready when the pool
        // enables it again.
        hpBar.fillAmount = 1;
        hudCanvas.enabled = true;
        mobInvincibility = false;
        isDown = false;
        isDie = false;

        currHp = mobHp;
        monsterState = MonsterState.idle;
        gameObject.GetComponentInChildren<CapsuleCollider>().enabled = true;

        SphereCollider[] mobSphereColl = gameObject.GetComponentsInChildren<SphereCollider>();

        // Deactivating runs OnDisable, which removes the event subscriptions.
        gameObject.SetActive(false);
    }

    void itemDropCheck()
    {
        // Values 8 and 9 pass, so an extra item drops 20% of the time. Random.Range(1, 5) then
        // picks one of the four item types with equal chance.
        int itemDropPercent = Random.Range(0, 10);
        if (itemDropPercent > 7)
        {
            switch (Random.Range(1, 5))
            {
                case 1:
                    ItemPool.instance.SpawnFromPool(DropItem.itemHp.ToString(), transform, Quaternion.identity);
                    break;

                case 2:
                    ItemPool.instance.SpawnFromPool(DropItem.itemPw.ToString(), transform, Quaternion.identity);
                    break;

                case 3:
                    ItemPool.instance.SpawnFromPool(DropItem.itemSp.ToString(), transform, Quaternion.identity);
                    break;

                case 4:
                    ItemPool.instance.SpawnFromPool(DropItem.itemCl.ToString(), transform, Quaternion.identity);
                    break;
            }
        }
        // Every death drops one coin. A boss drops ten more, 11 in all, and isBoss is then cleared
        // so the bonus is paid only once.
        ItemPool.instance.SpawnFromPool(DropItem.itemCoin.ToString(), transform, Quaternion.identity);


        if (isBoss)
        {
            for (int a = 0; a < 10; a++)
            {
                ItemPool.instance.SpawnFromPool(DropItem.itemCoin.ToString(), transform, Quaternion.identity);
            }
            isBoss = false;
        }

        if (isBlackMob)
        {
            BonusStagePool.instance.BonusGoldPigSpawnPoint(gameObject.transform);
        }
    }

    void EnergyDrop()
    {
        // The flag is consumed here, so each time EnergyBtnCtrl raises it, one energy item drops.
        if (egBtnCtrl.itemDrop)
        {
            ItemPool.instance.SpawnFromPool(DropItem.itemEg.ToString(), transform, Quaternion.identity);
            egBtnCtrl.itemDrop = false;
        }
    }

}
