/*
 * Drives the player character during a wave. Update turns the stick values stored by
 * OnStickChanged into world-space movement and facing, and button listeners wired in Start fire
 * the attack, skill, special and dash animation triggers. The public collider-check coroutines
 * switch hitbox objects on for a timed window. The ChrDamageCheck coroutine rerolls every damage
 * field each 0.1 seconds from the power total that Update keeps current. Shared flags such as
 * isDown, isSkillCooling, isChaos and isPaste override moveSpeed, and later assignments in Update
 * win. Item pickups add timed power and speed boosts, and GameManager stage events lead to
 * OnStageClear or PlayerDie.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class PlayerMovement : MonoBehaviour
{
    private GameManager gameMgr;
    private DataManager dataMgr;
    private EnergyBtnCtrl egCtrl;

    private Animator anim;
    private PlayerSpecialSkillCtrl skillWeaponCtrl;
    private ChrAnimationReceiver chrEffect;
    private SkinnedMeshRenderer[] chrSkinMat;

    private ProjectilePool projectilePool;
    private FollowingCamera followingCamera;
    private EffectPool effectPool;
    private WaveTimerCtrl waveTimerCtrl;
    
    public NavMeshAgent nvAgent;
    public GameObject player;
    public Transform playerTr;
    public GameObject skill01AttackColl;
    public GameObject skill02AttackColl;
    public GameObject[] skillSpAttackColl;
    public GameObject SkillSpShockWaveColl;
    public GameObject[] normalAttackColl;
    public Button[] btn;

    /// <summary>
    /// Once true, Update stops all movement and ChrDamageCheck ends its loop; only playerReset sets
    /// it back to false.
    /// </summary>
    public bool isDead = false;    
    public bool isIdling = false;
    public bool isRunning = false;
    public bool isAttacking = false;
    public bool isSkillCooling = false;
    public bool isSkill01Attacking = false;
    public bool isSkill02Attacking = false;
    public bool isSkillSpAttacking = false;
    public bool isDown = false;
    /// <summary>
    /// While true, enemy, projectile and trap hits in OnTriggerEnter are ignored, but the trap
    /// sound check still runs.
    /// </summary>
    public bool invincibility = false;
    public bool isSkillSpWeapon = false;
    public bool chrSecondWeapon;

    public bool isMoving;
    public bool isRotation;
    public float movePower = 0;

    public bool isChaos;
    public bool isPaste;

    private float lastAttackTime = 0.0f;
    /// <summary>
    /// Seconds after OnPressKeeping last stamped lastAttackTime before Update may clear the
    /// attacking state. The button must also be released.
    /// </summary>
    private float maxComboDelay = 0.4f;
    /// <summary>
    /// Set to 1 while the attack button is held and to 0 on release. OnPressKeeping loops on it,
    /// and LastAttackTimeCheck aborts when it sees 1.
    /// </summary>
    private int clickCount = 0;

    public int projectileNumber;
    public int normalDamage;
    public int skill01Damage;
    public int skill02Damage;
    public int specialDamage;
    public int dashDamage;
    
    /// <summary>
    /// increasePw is the power item bonus and speedUp the speed item bonus. Both are zero when no
    /// item is active, and Update rebuilds power from them every frame.
    /// </summary>
    private int increasePw;
    private int power;
    private float speedUp;    
    /// <summary>
    /// Counts speed pickups whose 10 second expiry is still pending, so the boost ends only when
    /// the last one expires. powerCount does the same for power pickups.
    /// </summary>
    public int speedCount = 0;
    private int powerCount = 0;

    public ParticleSystem[] chrPowerEffect;
    public ParticleSystem chrSpeedEffect;

    public int playerPower = 300;
    public int playerComboPower = 0;
    public int playerMaxHp = 1000;
    public int playerCurrHp = 0;
    public int playerCrit = 1;

    public float moveSpeed = 3.0f;
    public float chrMoveSpeed = 0;
    public float chrSpecialMoveSpeed = 0;
    
    private float runningSpeed = 1.5f;
    public float specialAnimSpeed = 0;

    private float h;
    private float v;

    /// <summary>
    /// Raised by PlayerDie only outside bonus stages. The event is static, so subscribers hear a
    /// death from any instance.
    /// </summary>
    public delegate void PlayerDieHandler();
    public static event PlayerDieHandler OnPlayerDie;

    void Awake()
    {                       
        // Looks up the agent on the object tagged PLAYER, which need not be this object. Start
        // repeats the same lookup.
        nvAgent = GameObject.FindWithTag("PLAYER").GetComponent<NavMeshAgent>();        
    }
    
    void Start()
    {
        gameMgr = GameManager.instance;
        egCtrl = EnergyBtnCtrl.instance;
        dataMgr = DataManager.instance;
        effectPool = EffectPool.instance;

        playerTr = GameObject.FindWithTag("PLAYER")
            .GetComponent<Transform>();

        anim = GameObject.FindWithTag("PLAYER")
            .GetComponent<Animator>();
        
        nvAgent = GameObject.FindWithTag("PLAYER")
            .GetComponent<NavMeshAgent>();

        chrEffect = GetComponent<ChrAnimationReceiver>();

        followingCamera = GameObject.FindWithTag("MainCamera")
            .GetComponent<FollowingCamera>();

        waveTimerCtrl = GameObject.Find("txtTimerNum")
            .GetComponent<WaveTimerCtrl>();

        // Hold-to-attack needs separate pointer down and up events, so the attack button gets an
        // EventTrigger instead of an onClick listener. A scene object named btnAttack must exist.
        EventTrigger eventTrigger_1 = GameObject.Find("btnAttack")
            .gameObject.AddComponent<EventTrigger>();

        EventTrigger.Entry entry_1 = new EventTrigger.Entry();
        entry_1.eventID = EventTriggerType.PointerDown;
        entry_1.callback.AddListener((data) => {
            OnAttackDown((PointerEventData)data);
        });
        eventTrigger_1.triggers.Add(entry_1);

        EventTrigger.Entry entry_2 = new EventTrigger.Entry();
        entry_2.eventID = EventTriggerType.PointerUp;
        entry_2.callback.AddListener((data) => {
            OnAttackUp((PointerEventData)data);
        });
        eventTrigger_1.triggers.Add(entry_2);
        
        // btn must already have at least four slots from the inspector, because these lookups only
        // fill existing entries.
        btn[0] = GameObject.Find("btnSkill01")
            .GetComponent<Button>();
        btn[1] = GameObject.Find("btnSkill02")
            .GetComponent<Button>();
        btn[2] = GameObject.Find("btnEnergy")
            .GetComponent<Button>();
        btn[3] = GameObject.Find("btnDash")
            .GetComponent<Button>();

        btn[0].onClick.AddListener(() => { OnSkill01Attack(); });        
        btn[1].onClick.AddListener(() => { OnSkill02Attack(); });
        btn[2].onClick.AddListener(() => { OnSkillSpAttack(); });
        btn[3].onClick.AddListener(() => { OnDash(); });

        projectilePool = ProjectilePool.instance;

        // Stats are loaded before playerCurrHp is set below, so the player starts at the selected
        // character's full Health.
        UpgradeCharacterStatCheck();

        chrSpeedEffect.Stop();
        ColliderReset();

        for (int i = 0; i < chrPowerEffect.Length; ++i)
        {
            chrPowerEffect[i].Stop();
        }

        playerCurrHp = playerMaxHp;

        anim.SetBool("isIntro", true);
        anim.SetBool("isIntro", false);

        skillWeaponCtrl = GetComponent<PlayerSpecialSkillCtrl>();
        chrSkinMat = GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int i = 0; i < chrSkinMat.Length; ++i)
        {
            chrSkinMat[i].material.color = Color.white;
        }

        // Keeps the damage fields current every 0.1 seconds until isDead is set.
        StartCoroutine(ChrDamageCheck());
    }

    public void OnStickChanged(Vector2 stickPos)
    {
        // The values persist until the next call. Zero on both axes makes Update treat the player
        // as idle.
        h = stickPos.x;
        v = stickPos.y;
    }

    void Update()
    {
        // Outside a wave, or once dead, nothing moves and power is not recomputed.
        if (gameMgr.waveState && !isDead)
        {
            // For example, playerPower 300 with a power item (increasePw 450) and no combo gives
            // power 750, which the damage rolls then read.
            power = playerPower + increasePw + playerComboPower;

            // Zeroing speed here, before the translation, stops movement in the same frame an
            // attack is flagged.
            if (isAttacking)
            {
                moveSpeed = 0.0f;
            }

            // In chaos mode the stick is mirrored on both axes. Pushing right (h 1) moves the
            // player toward -x and faces it that way.
            if (isChaos)
            {
                Vector3 moveDir = (Vector3.forward * -v) +
                                  (Vector3.right * -h);
                // The translation uses moveSpeed as it stood at the end of the previous frame, so
                // the speed choices further down take effect next frame.
                playerTr.Translate(moveDir * moveSpeed * Time.deltaTime, Space.World);
            }
            else
            {
                Vector3 moveDir = (Vector3.forward * v) +
                                    (Vector3.right * h);
                playerTr.Translate(moveDir * moveSpeed * Time.deltaTime, Space.World);
            }

            // This condition is true when either axis is nonzero.
            if (h != 0 && v != 0 || h != 0 || v != 0)
            {
                // While the attack button is held, the run speed is not restored and the earlier
                // zero stands.
                if (clickCount == 0)
                {
                    // For example, chrMoveSpeed 3 with a speed item (speedUp 3) gives 6 units per
                    // second.
                    moveSpeed = chrMoveSpeed + speedUp;                 
                    anim.SetBool("isRun", true);
                }
                
                // Facing is frozen during skill cooldown and while the player is down.
                if (!isSkillCooling)
                {
                    if (isChaos && !isDown)
                    {
                        playerTr.transform.rotation = Quaternion.LookRotation(new Vector3(-h, 0f, -v));
                    }
                    else if (!isChaos && !isDown)
                    {
                        playerTr.transform.rotation = Quaternion.LookRotation(new Vector3(h, 0f, v));
                    }
                }
            }            
            else 
            {
                moveSpeed = 0.0f;
                anim.SetBool("isIdle", true);
                anim.SetBool("isRun", false);
            }
            
            // The attack state ends only after the button is released and more than 0.4 seconds
            // have passed since the last stamp.
            if ((Time.time - lastAttackTime > maxComboDelay) && clickCount == 0)
            {
                isAttacking = false;
                anim.SetBool("isAttacking", false);
            }

            // These checks run after the run-speed assignment, so skill cooldown, special
            // movement, down and paste states override it.
            if (isSkillCooling)
            {
                moveSpeed = 0.0f;                
            }  

            if (isSkillSpAttacking)
            {
                // During the special attack, isMoving picks between the special speed and standing
                // still. With isMoving true while attacking, moveSpeed keeps its earlier value.
                if (isMoving && !isAttacking)
                {
                    moveSpeed = chrSpecialMoveSpeed;
                }
                else if (!isMoving)
                {
                    moveSpeed = 0.0f;
                }

                if (isRotation)
                {
                    playerTr.transform.rotation = Quaternion.LookRotation(new Vector3(h, 0f, v));
                }               
            }            

            if (isDown || isPaste)
            {
                moveSpeed = 0.0f;
            }
        }
    }

    /// <summary>
    /// A press is ignored while down or during skill cooldown. Otherwise it starts the held-attack
    /// loop and the camera's attack mode.
    /// </summary>
    public void OnAttackDown(PointerEventData data)
    {
        if (isDown)
            return;

        if (isSkillCooling != true)
        {
            moveSpeed = 0.0f;
            isAttacking = true;
            clickCount = 1;

            StartCoroutine(OnPressKeeping());
            followingCamera.CameraAttackingActionStart();
        }
    }

    public void OnAttackUp(PointerEventData data)
    {
        // Releasing starts a 0.5 second grace check, and pressing again before it ends keeps the
        // attack going.
        clickCount = 0;
        StartCoroutine(LastAttackTimeCheck());
    }

    /// <summary>
    /// Counts 0.5 seconds by subtracting Time.deltaTime each loop. A new press aborts the count;
    /// otherwise isAttacking clears and the camera check runs 0.5 seconds later.
    /// </summary>
    IEnumerator LastAttackTimeCheck()
    {
        float delayTime = 0.5f;
        float time = delayTime;

        while (time > 0f)
        {
            if (clickCount == 1)
            {
                break;
            }
            
            time -= Time.deltaTime;
            
            if (time < 0f)
            {
                isAttacking = false;
                Invoke("FollowCameraCtrl", 0.5f);
                break;
            }
            
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Ends the camera's attack mode only if no new attack began during the half-second delay.
    /// </summary>
    void FollowCameraCtrl()
    {
        if (!isAttacking)
        {
            followingCamera.CameraAttackingActionEnd();
        }
    }

    /// <summary>
    /// Every 0.1 seconds while the button is held, it re-zeroes speed and restamps lastAttackTime
    /// so Update's 0.4 second timeout cannot fire. The loop stops on release or when the wave ends.
    /// </summary>
    IEnumerator OnPressKeeping()
    {
        while (clickCount == 1)
        {            
            if (!gameMgr.waveState)
            {
                break;                
            }

            moveSpeed = 0.0f;
            lastAttackTime = Time.time;
            anim.SetBool("isAttacking", true);

            yield return new WaitForSeconds(0.1f);
        }        
    }

    public void OnSkill01Attack()
    {
        if (isDown)
            return;

        anim.SetTrigger("isSkill01Attack");
    }

    public void OnSkill02Attack()
    {
        if (isDown)
            return;

        anim.SetTrigger("isSkill02Attack");
    }

    /// <summary>
    /// Works only when the energy controller reports useBtn. Using it resets itemMax to 0, and with
    /// the second weapon it also starts the weapon timer in PlayerSpecialSkillCtrl.
    /// </summary>
    public void OnSkillSpAttack()
    {
        if (isDown)
            return;

        if (egCtrl.useBtn)
        {
            egCtrl.itemMax = 0;
            EnergyParticleCtrl.instance.EnergyParticleStop();
            EnergyParticleCtrl.instance.EnergyParticleUse();
            CameraActionCtrl.instance.SkillFocusCamCtrl();
            
            if (chrSecondWeapon)
            {
                skillWeaponCtrl.SpecialSkillCheck();                
            }
            
            AfterImageEffect();
            // The slow-motion call is scheduled 0.3 seconds after this point, while the animation
            // trigger fires immediately.
            Invoke("SpecialSkillTimeStop", 0.3f);
            anim.SetTrigger("isSkill03Attack");            
        }
    }

    /// <summary>
    /// specialAnimSpeed is also added to AttackSpeed by ItemSpType. PlayerSpecialSkillCtrl sets it
    /// back to 0 when its weapon timer ends.
    /// </summary>
    public void SpecialSkillSpeedCheck()
    {
        specialAnimSpeed = 1.5f;
        anim.speed = specialAnimSpeed;        
    }

    void SpecialSkillTimeStop()
    {
        InGameTimeCtrl.instance.InGameResultSlowTime(0.3f);
    }

    public void OnDash()
    {
        anim.SetTrigger("isDash");
    }

    public void OnDashAttack()
    {
        anim.SetBool("isAttacking", true);
        anim.SetTrigger("isDashAttack");
    }

    void OnTriggerEnter(Collider coll)
    {
        if (!isDead && gameMgr.waveState)
        {
            if (!invincibility)
            {
                if (coll.CompareTag("mobNormal") || coll.CompareTag("mobSkill01") || coll.CompareTag("mobSkill02") || coll.CompareTag("Projectile") || coll.CompareTag("TRAP"))
                {
                    // Range(0, 10) returns 0 to 9. Values 6 to 9 play isHit01 (4 in 10), 0 to 4
                    // play isHit02 (5 in 10), and only 5 knocks the player down (1 in 10).
                    int getRandom = UnityEngine.Random.Range(0, 10);

                    if (getRandom > 5)
                    {
                        anim.SetTrigger("isHit01");
                    }

                    else if (getRandom < 5)
                    {
                        anim.SetTrigger("isHit02");
                    }

                    else
                    {
                        anim.SetTrigger("isDown");
                    }

                    SoundManager.instance.CharacterSoundPlay(0);
                    EnergyParticleCtrl.instance.HpDecreaseParticleStart();

                    effectPool.SpawnFromEffPool("chrDmgEffect01", playerTr, Quaternion.identity);

                    // Tints every skinned mesh red. CharacterHitMaterial restores white 0.2
                    // seconds later.
                    for (int i = 0; i < chrSkinMat.Length; ++i)
                    {
                        chrSkinMat[i].material.color = new Color(1f, 0.3882353f, 0.3882353f, 255);
                    }

                    Invoke("CharacterHitMaterial", 0.2f);

                    // Hit points are not changed here. This branch only reacts if they are already
                    // at or below zero.
                    if (playerCurrHp <= 0)
                    {
                        PlayerDie();
                    }
                }
            }

            // This check sits outside the invincibility test, so trap audio responds even while
            // invincible.
            if (coll.CompareTag("TRAPCOMPAS"))
            {
                if (GameManager.instance.waveState)
                {
                    SoundManager.instance.TrapAudioStart(1);
                }

                else
                {
                    SoundManager.instance.TrapAudioStop(1);
                }
            }
        }
    }

    public void ItemHpType()
    {
        // Restores 20% of max, clamped to max. With max 1000 and current 900 the sum is 1100, so
        // current becomes 1000.
        float itemRecoveryHp = playerMaxHp * 0.2f;
        int recoverHp = playerCurrHp + (int)itemRecoveryHp;

        if (recoverHp <= playerMaxHp)
        {
            playerCurrHp = recoverHp;
        }

        else
        {
            playerCurrHp = playerMaxHp;
        }

        SoundManager.instance.ItemAudioCtrl(2);
        EffectManager.instance.GetItemEffectCheck(0);
        EnergyParticleCtrl.instance.HpRecoveryParticleStart();
    }

    public void ItemMaxHpType()
    {
        playerCurrHp = playerMaxHp;

        SoundManager.instance.ItemAudioCtrl(2);
        EffectManager.instance.GetItemEffectCheck(0);
        EnergyParticleCtrl.instance.HpRecoveryParticleStart();
    }

    public void ItemPwType()
    {
        // Each pickup schedules its own 10 second expiry. The bonus is set to 1.5 times
        // playerPower (300 gives 450) rather than added per pickup.
        powerCount += 1;
        increasePw = (int)(playerPower * 1.5f);
        PowerIncreaseTimeCheck();

        SoundManager.instance.ItemAudioCtrl(3);
        EffectManager.instance.GetItemEffectCheck(1);

        for (int i = 0; i < chrPowerEffect.Length; ++i)
        {
            chrPowerEffect[i].Play();
        }
    }

    public void ItemSpType()
    {
        speedCount += 1;
        // Adds 3 units per second of speed. AttackSpeed becomes 1.5, or 3.0 while specialAnimSpeed
        // is 1.5.
        speedUp = 3;
        anim.SetFloat("AttackSpeed", runningSpeed + specialAnimSpeed);

        SoundManager.instance.ItemAudioCtrl(4);
        EffectManager.instance.GetItemEffectCheck(2);

        SpeedIncreaseTimeCheck();        
        chrSpeedEffect.Play();
    }

    public void ItemClType()
    {        
        // Adds a random 3 to 5 seconds to the wave timer's clearTimer.
        float getTime = UnityEngine.Random.Range(3.0f, 5.0f);
        waveTimerCtrl.clearTimer += getTime;

        EffectManager.instance.GetItemEffectCheck(4);
        SoundManager.instance.ItemAudioCtrl(7);
    }

    void OnTriggerExit(Collider coll)
    {        
        if (coll.CompareTag("TRAPCOMPAS"))
        {
            SoundManager.instance.TrapAudioStop(1);
        }
    }

    void AfterImageEffect()
    {
        // If the after-image is already playing, only its duration is refreshed; otherwise a new
        // one starts.
        if (AfterImageEffectCtrl.instance.afterImgEffect)
        {
            AfterImageEffectCtrl.instance._duration = AfterImageEffectCtrl.instance.durationTime;
        }

        else
        {
            AfterImageEffectCtrl.instance
                    .AfterImagePlay(0.1f, 0.4f);
        }
    }

    void CharacterHitMaterial()
    {
        for (int i = 0; i < chrSkinMat.Length; ++i)
        {
            chrSkinMat[i].material.color = Color.white;
        }
    }    

    public void AttackSoundPlay(int type)
    {
        SoundManager.instance.CharacterAttackSoundPlay(type);
    }

    public void AttackNormalSoundPlay()
    {
        SoundManager.instance.CharacterNormalAttackSoundPlay();
    }

    public void AttackReadySoundPlay(int type)
    {
        SoundManager.instance.CharacterSoundPlay(type);
    }

    public void CharacterSoundPlay(int type)
    {
        SoundManager.instance.CharacterSoundPlay(type);
    }    

    public void UpgradeCharacterStatCheck()
    {
        for (int i = 0; i < dataMgr.myChr.Count; i++)
        {
            // With no character matching SelectionID the inspector defaults stay.
            if (dataMgr.myChr[i].ID == 
                DataManager.instance.myAssets.SelectionID)
            {
                // Later matching entries overwrite earlier ones, so the last match wins.
                playerPower = dataMgr.myChr[i].Attack; 
                playerMaxHp = dataMgr.myChr[i].Health;
                playerCrit = dataMgr.myChr[i].Critical;
            }
        }
    }

    IEnumerator ChrDamageCheck()
    {        
        while (!isDead)
        {
            OnNormalDamage();
            OnSkill01Damage();
            OnSkill02Damage();
            OnSkillSpDamage();
            DashAttackDamage();

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void MovingPower(float power)
    {
        movePower = power;
    }

    /// <summary>
    /// Moves the player along its own forward axis by movePower per iteration, not scaled by time,
    /// until time seconds of deltaTime have been counted. isPaste cancels the move before any step.
    /// </summary>
    public IEnumerator CharacterMoving(float time)
    {
        float moveTime = time;

        if (isPaste)
        {
            moveTime = 0.0f;
        }

        while (moveTime > 0f)
        {
            moveTime -= Time.deltaTime;
            playerTr.transform.Translate(Vector3.forward * movePower, Space.Self);

            if (moveTime < 0f)
            {
                moveTime = 0f;
                break;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Reasserts every normal hitbox as active on each loop until time runs out by deltaTime, then
    /// switches them off on the last pass. For example, time 0.2 holds them for about 0.2 seconds.
    /// </summary>
    public IEnumerator NormalColliderCheck(float time)
    {
        float attackTime = time; 
        
        while (attackTime > 0.0f)
        {
            attackTime -= Time.deltaTime;

            for (int i = 0; i < normalAttackColl.Length; ++i)
            {
                normalAttackColl[i].SetActive(true);
            }

            if (attackTime <= 0f)
            {
                for (int i = 0; i < normalAttackColl.Length; ++i)
                {
                    normalAttackColl[i].SetActive(false);
                }
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    public IEnumerator SpecialNormalColliderCheck(float time)
    {
        float attackTime = time;

        while (attackTime > 0.0f)
        {
            attackTime -= Time.deltaTime;

            // isSkillSpWeapon is checked on each loop to choose which hitbox set is enabled. At
            // the end both sets are switched off together.
            if (!isSkillSpWeapon)
            {
                for (int i = 0; i < normalAttackColl.Length; ++i)
                {
                    normalAttackColl[i].SetActive(true);
                }
            }

            else
            {
                for (int i = 0; i < skillSpAttackColl.Length; ++i)
                {
                    skillSpAttackColl[i].SetActive(true);
                }
            }
            
            if (attackTime <= 0f)
            {
                for (int i = 0; i < normalAttackColl.Length; ++i)
                {
                    normalAttackColl[i].SetActive(false);
                    skillSpAttackColl[i].SetActive(false);
                }
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Uses the same timed window as NormalColliderCheck, for the single first-skill hitbox.
    /// </summary>
    public IEnumerator Skill01ColliderCheck(float time)
    {
        float attackTime = time;

        while (attackTime > 0.0f)
        {
            attackTime -= Time.deltaTime;

            skill01AttackColl.SetActive(true);


            if (attackTime <= 0f)
            {
                skill01AttackColl.SetActive(false);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Uses the same timed window, for the second-skill hitbox.
    /// </summary>
    public IEnumerator Skill02ColliderCheck(float time)
    {
        float attackTime = time;

        while (attackTime > 0.0f)
        {
            attackTime -= Time.deltaTime;

            skill02AttackColl.SetActive(true);


            if (attackTime <= 0f)
            {
                skill02AttackColl.SetActive(false);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Uses the same timed window, for every special-attack hitbox.
    /// </summary>
    public IEnumerator SkillSpColliderCheck(float time)
    {
        float attackTime = time;

        while (attackTime > 0.0f)
        {
            attackTime -= Time.deltaTime;

            for (int i = 0; i < skillSpAttackColl.Length; ++i)
            {
                skillSpAttackColl[i].SetActive(true);
            }


            if (attackTime <= 0f)
            {
                for (int i = 0; i < skillSpAttackColl.Length; ++i)
                {
                    skillSpAttackColl[i].SetActive(false);
                }
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Uses the same timed window, for the special shock-wave hitbox.
    /// </summary>
    public IEnumerator SkillSpStartEndColliderCheck(float time)
    {
        float attackTime = time;

        while (attackTime > 0.0f)
        {
            attackTime -= Time.deltaTime;

            SkillSpShockWaveColl.SetActive(true);
            
            if (attackTime <= 0f)
            {
                SkillSpShockWaveColl.SetActive(false);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }
    
    void PowerIncreaseTimeCheck()
    {
        Invoke("PowerIncreaseTime", 10.0f);
    }

    /// <summary>
    /// Each expiry only decrements powerCount until it is the last one, which clears the bonus and
    /// stops the effects. Pickups at 0 s and 4 s end the boost at 14 s.
    /// </summary>
    void PowerIncreaseTime()
    {
        if (powerCount > 1)
        {
            powerCount -= 1;
        }

        else
        {
            increasePw = 0;
            powerCount = 0;

            for (int i = 0; i < chrPowerEffect.Length; ++i)
            {
                chrPowerEffect[i].Stop();
            }
        }
    }
    
    void SpeedIncreaseTimeCheck()
    {
        Invoke("SpeedIncreaseTime", 10.0f);
    }

    /// <summary>
    /// Counts down the same way as PowerIncreaseTime. The last expiry resets AttackSpeed to 1.0 and
    /// removes speedUp.
    /// </summary>
    void SpeedIncreaseTime()
    {
        if (speedCount > 1)
        {
            speedCount -= 1;
        }

        else
        {
            anim.SetFloat("AttackSpeed", 1.0f);
            speedUp = 0;
            speedCount = 0;
            chrSpeedEffect.Stop();
        }
    }
    
    /// <summary>
    /// Damage is power plus a roll times playerPower/100, truncated; the upper int bound of Range
    /// is exclusive. playerPower 300 with no bonus gives 300 + (7 to 17) × 3 = 321 to 351. Below
    /// 100 the factor is 0, leaving just power.
    /// </summary>
    void OnNormalDamage()
    {
        normalDamage = 0;
        var getRandom = UnityEngine.Random.Range(7, 18);
        normalDamage = power + (getRandom * (int)(playerPower * 0.01f));
    }

    /// <summary>
    /// Twice power plus a 98 to 128 roll times the factor. At power 300 that is 600 + 294 to 384 =
    /// 894 to 984.
    /// </summary>
    void OnSkill01Damage()
    {
        skill01Damage = 0;
        var getRandom = UnityEngine.Random.Range(98, 129);
        skill01Damage = (power * 2) + (getRandom * (int)(playerPower * 0.01f));
    }

    /// <summary>
    /// Three times power plus a 153 to 319 roll times the same factor.
    /// </summary>
    void OnSkill02Damage()
    {
        skill02Damage = 0;
        var getRandom = UnityEngine.Random.Range(153, 320);
        skill02Damage = (power * 3) + (getRandom * (int)(playerPower * 0.01f));
    }

    /// <summary>
    /// Uses the same multiplier as the second skill, with a higher roll of 272 to 383.
    /// </summary>
    void OnSkillSpDamage()
    {
        specialDamage = 0;
        var getRandom = UnityEngine.Random.Range(272, 384);
        specialDamage = (power * 3) + (getRandom * (int)(playerPower * 0.01f));
    }

    /// <summary>
    /// Power plus a 17 to 22 roll times the factor.
    /// </summary>
    void DashAttackDamage()
    {
        dashDamage = 0;
        var getRandom = UnityEngine.Random.Range(17, 23);
        dashDamage = power + (getRandom * (int)(playerPower * 0.01f));
    }

    /// <summary>
    /// Handlers are added while enabled and removed in OnDisable, so a disabled player ignores
    /// stage events.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnStageClear += OnStageClear;
        GameManager.OnStageFail += PlayerDie;
    }

    /// <summary>
    /// playerReset clears isDead and all action flags before the animator returns to idle.
    /// </summary>
    void OnStageClear()
    {
        anim.SetTrigger("isSuccess");
        anim.SetBool("isRun", false);
        followingCamera.CameraAttackingActionEnd();
        playerReset();
        anim.SetBool("isAttacking", false);
        anim.SetBool("isIdle", true);      
    }

    /// <summary>
    /// Plays the intro for 1.5 seconds, then IntroAnimEnd switches to idle.
    /// </summary>
    public void NewStageIntroAnimStart()
    {
        playerTr.transform.rotation = Quaternion.LookRotation(Vector3.zero);
        anim.SetBool("isIntro", true);
        Invoke("IntroAnimEnd", 1.5f);        
    }

    public void IntroAnimEnd()
    {
        anim.SetBool("isIntro", false);
        anim.SetBool("isIdle", true);
    }

    public void AttackShaking(float power)
    {
        if (!GameManager.instance.waveState)
            return;

        CameraActionCtrl.instance.ShakeCheck(power);
    }

    public void AttackTimeScale()
    {
    }
    
    /// <summary>
    /// Uses the first inactive pooled object whose name matches: index 2 looks for chrProjectile2.
    /// If none is free, nothing fires. The sound uses projectileNumber, not projectileIndex.
    /// </summary>
    public void ProjectileFire(int projectileIndex)
    {
        for (int i = 0; i < projectilePool.ChrProjectilePools.Count; ++i)
        {
            if (!projectilePool.ChrProjectilePools[i].activeSelf)
            {
                GameObject projectile = projectilePool.ChrProjectilePools[i];

                if (projectile.name == "chrProjectile" + projectileIndex.ToString())
                {
                    projectile.transform.position = player.transform.position;
                    projectile.transform.rotation = player.transform.rotation;
                    projectile.SetActive(true);

                    PlayerProjectileCtrl.instance.ProjectileSoundPlay(projectileNumber);
                    break;
                }                
            }
        }
    }

    public void RandomTransformColliderStart()
    {        
        RandomTransformCtrl.instance
            .RandomTransformColliderCheck();        
    }
    
    public void ForwardTransformStart()
    {   
        ForwardTransformCtrl.instance
            .ForwardTransformCheck();
    }

    /// <summary>
    /// Clears action flags and hitboxes but, unlike playerReset, leaves the down, chaos, paste,
    /// invincibility and death states as they are.
    /// </summary>
    public void SkillCancel()
    {
        anim.SetBool("isAttacking", false);
        anim.SetBool("isIdle", true);
        isAttacking = false;
        isRunning = false;
        isSkillCooling = false;
        isSkill01Attacking = false;
        isSkill02Attacking = false;
        isSkillSpAttacking = false;
        ColliderReset();
    }

    public void playerReset()
    {
        chrEffect.ChrParticleAllReset();
        isDead = false;
        isRunning = false;
        isAttacking = false;
        isSkillCooling = false;
        isSkill01Attacking = false;
        isSkill02Attacking = false;
        isSkillSpAttacking = false;
        isDown = false;
        isSkillSpWeapon = false;
        invincibility = false;
        isChaos = false;
        isPaste = false;
        ColliderReset();        
    }
    
    /// <summary>
    /// Switches off every attack hitbox. Start, SkillCancel and playerReset call it so no hitbox is
    /// left active.
    /// </summary>
    void ColliderReset()
    {
        skill01AttackColl.SetActive(false);
        skill02AttackColl.SetActive(false);
        SkillSpShockWaveColl.SetActive(false);

        for (int i = 0; i < skillSpAttackColl.Length; ++i)
        {
            skillSpAttackColl[i].SetActive(false);
        }

        for (int i = 0; i < normalAttackColl.Length; ++i)
        {
            normalAttackColl[i].SetActive(false);
        }
    }

    void OnDisable()
    {
        GameManager.OnStageClear -= OnStageClear;
        GameManager.OnStageFail -= PlayerDie;
    }

    /// <summary>
    /// In a bonus stage the player is not marked dead and OnPlayerDie is not raised, but the death
    /// animation, the GameManager flag and the camera reset still happen. Setting isDead also ends
    /// ChrDamageCheck.
    /// </summary>
    public void PlayerDie()
    {
        if (!gameMgr.BonusStage)
        {
            isDead = true;
            OnPlayerDie?.Invoke();
        }

        anim.SetTrigger("isDead");
        gameMgr.playerDie = true;
        followingCamera.CameraAttackingActionEnd();
    }
}
