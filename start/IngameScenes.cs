/*
 * Builds the three stage scenes and the prefab library they draw on, all in code. Prefabs() runs
 * once and fills the Prefab dictionary under one asset root. The scene builders then look prefabs
 * up by key, so a key that Prefabs() did not make throws KeyNotFoundException. Ingame() makes any
 * missing persistent manager, then the camera, the stage contents (pools, traps), the player and
 * the UI, in that order, passing references forward. Several game objects are given fixed names or
 * tags that GameManager later finds with GameObject.Find or FindWithTag, so renaming them breaks
 * those lookups. Eight stages and three bosses are fixed by the Mobs, StageTraps and Bosses
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// The stage scenes (IntroScene, Ingame, LoadBossScene) and the prefabs they use, built in code with
// placeholder art, as the Unity editor would have laid them out.
public static partial class Scenes
{
    // name -> prefab: engine assets (Host.Asset) that never wake and outlive scene loads; their
    // copies do wake.
    public static readonly Dictionary<string, GameObject> Prefab = new Dictionary<string, GameObject>();
    /// <summary>
    /// Root of every prefab made by Pre(); once it is non-null the library exists, and Prefabs()
    /// returns at once.
    /// </summary>
    static GameObject prefabRoot;

    // Monster names as in the collection data; stage s uses monsters s, s+1, s+2 and named s+3.
    static readonly string[] Mobs = { "Pencil", "Eraser", "Ruler", "Crayon", "Scissors", "Glue", "Stapler", "Compass" };
    /// <summary>
    /// Index b is boss b everywhere: the boss pools 8 to 10, the boss scene's arrays and
    /// MobBossManager's arrays. The suffixes "Appear" and "Model" form further prefab keys.
    /// </summary>
    static readonly string[] Bosses = { "BOSSPencilCase", "BOSSChalkEraser", "BOSSWastebasket" };
    // Each stage's traps: T tack, K compass, F fan, P paste, C chaos, E teleport (always two).
    static readonly string[] StageTraps = { "T", "FT", "PF", "CT", "EP", "KF", "CPT", "EKCF" };

    /// <summary>
    /// Adds a component to an object that already exists, where Add&lt;T&gt; would make a new child
    /// object.
    /// </summary>
    static T C<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// A new child object whose collider is a trigger; the tag is what hit checks elsewhere compare
    /// against.
    /// </summary>
    static T Coll<T>(string name, GameObject parent, string tag = null) where T : Collider
    {
        T c = Add<T>(name, parent, tag);
        c.isTrigger = true;
        return c;
    }

    static ParticleSystem Ps(string name, GameObject parent) { return Add<ParticleSystem>(name, parent); }

    /// <summary>
    /// Each call returns a separate material, so Monster() can turn mats[1] red without changing
    /// any other material.
    /// </summary>
    static Material Mat() { return new Material { name = "Placeholder" }; }

    /// <summary>
    /// Sets the world position after parenting, so the point lands at (x, 0, z) wherever the parent
    /// is; later moves of the parent carry it along.
    /// </summary>
    static Transform At(string name, GameObject parent, float x, float z)
    {
        Transform t = Obj(name, parent).transform;
        t.position = new Vector3(x, 0f, z);
        return t;
    }

    // n points on a circle of radius r around the origin.
    static Transform[] Ring(string name, GameObject parent, int n, float r)
    {
        Transform[] ts = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            // The angle steps evenly around the full turn: with n = 4 and r = 10 the points are
            // about (10, 0), (0, 10), (-10, 0) and (0, -10).
            float a = i * System.MathF.PI * 2f / n;
            ts[i] = At(name + i, parent, System.MathF.Cos(a) * r, System.MathF.Sin(a) * r);
        }
        return ts;
    }

    /// <summary>
    /// Falls back to character 0 when there is no DataManager or selectID does not parse, because
    /// TryParse leaves id at 0 on failure.
    /// </summary>
    static int SelectedId()
    {
        int id = 0;
        if (DataManager.instance != null) int.TryParse(DataManager.instance.selectID, out id);
        return id;
    }

    // ---------------------------------------------------------------- scenes

    static void IntroScene()
    {
        GameObject cam = Obj("IntroCamera");
        C<Camera>(cam);
        C<MovingStageCtrl>(cam);
        Obj("IntroStage");
    }

    /// <summary>
    /// Builds the boss entrance from the "Appear" models; all three spawn points share (0, 5) and
    /// all three camera points share (0, -5).
    /// </summary>
    static void LoadBossScene()
    {
        GameObject root = Obj("BossAppear");
        Camera cam = Add<Camera>("BossAppearCamera", root);
        BossAppearCtrl b = C<BossAppearCtrl>(root);
        b.bossPrefabs = new GameObject[3];
        b.bossAppearSpawnPoint = new Transform[3];
        b.bossCamPoint = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            b.bossPrefabs[i] = Prefab[Bosses[i] + "Appear"];
            b.bossAppearSpawnPoint[i] = At("bossAppearPoint" + i, root, 0f, 5f);
            b.bossCamPoint[i] = At("bossCamPoint" + i, root, 0f, -5f);
        }
        b.camTr = cam.transform;
        b.imgScreenEff = Add<Image>("imgBossScreenEff", root);
        // The screen effect image starts hidden.
        b.imgScreenEff.enabled = false;
        b.cautionMessage = Txt("txtBossCaution", root, "WARNING! BOSS APPROACHING").gameObject;
    }

    static void Ingame()
    {
        // The selected character decides the player's model name, weapon choice and the size of
        // the icon array in UI().
        int id = SelectedId();
        // Kept across scenes once made; made here when the run did not start from the title.
        if (EffectManager.instance == null) EffectMgr();
        if (InGameTimeCtrl.instance == null) Obj("InGameTimeCtrl").AddComponent<InGameTimeCtrl>();
        if (TotalScoreManager.instance == null) Obj("TotalScoreManager").AddComponent<TotalScoreManager>();
        if (StagePopupCtrl.instance == null) StagePopup();

        // Camera
        GameObject camObj = Obj("Main Camera", null, "MainCamera");
        // Tagged "MainCamera" because GameManager finds the FollowingCamera through that tag.
        Camera cam = C<Camera>(camObj);
        FollowingCamera fc = C<FollowingCamera>(camObj);
        fc.followCam = cam;
        CameraActionCtrl cac = C<CameraActionCtrl>(camObj);
        cac.camPos = Obj("CamPos").transform;

        // Pools first: their Start (ProjectilePool sets its instance there) runs before the player's.
        Stages();
        // Player() needs the camera for its billboard HUD, and UI() needs the player for the
        // energy button, so these two calls keep this order.
        PlayerMovement pm = Player(id, cam);
        fc.player = pm;
        fc.follow = pm.transform;
        UI(id, pm);
    }

    static PlayerMovement Player(int id, Camera cam)
    {
        // Tagged "PLAYER" because GameManager reaches PlayerMovement through
        // FindWithTag("PLAYER").
        GameObject p = Obj("Player", null, "PLAYER");
        C<Animator>(p);
        NavMeshAgent ag = C<NavMeshAgent>(p);
        ag.speed = 3.5f;
        C<CapsuleCollider>(p);

        // Uses the character's name from the data when the id is in range; otherwise, for example
        // with no DataManager, the model is named "Character" plus the id.
        string chrName = "Character" + id;
        if (DataManager.instance != null && id < DataManager.instance.myChr.Count)
            chrName = DataManager.instance.myChr[id].ChrName;
        GameObject model = Obj(chrName, p);
        C<SkinnedMeshRenderer>(model).sharedMaterial = Mat();
        C<AfterImageEffectCtrl>(model); // the after-image trail of the special skill

        // Hit colliders switched on by the animation events (tags are what monsters check).
        GameObject[] normal = { Coll<BoxCollider>("collNormal0", p, "chrNormal").gameObject, Coll<BoxCollider>("collNormal1", p, "chrNormal").gameObject };
        GameObject[] special = { Coll<BoxCollider>("collSkillSp0", p, "chrSkillSp").gameObject, Coll<BoxCollider>("collSkillSp1", p, "chrSkillSp").gameObject };

        ChrAnimationReceiver rec = C<ChrAnimationReceiver>(p);
        // Effect counts per move: three for the normal attack and the special, one each for the
        // two skills and the dash.
        FxSet(p, "fxNormal", 3, out rec.normalAttack, out rec._normal);
        FxSet(p, "fxSkill01", 1, out rec.skill01, out rec._skill01);
        FxSet(p, "fxSkill02", 1, out rec.skill02, out rec._skill02);
        FxSet(p, "fxSkillSp", 3, out rec.skillSp, out rec._skillSp);
        FxSet(p, "fxDash", 1, out rec.dash, out rec._dash);

        PlayerSpecialSkillCtrl sp = C<PlayerSpecialSkillCtrl>(p);
        sp.spWeapon = Obj("spWeapon", p);
        sp.spWeaponShadow = Obj("spWeaponShadow", p);
        sp.spWeaponEff = new[] { Ps("fxSpWeapon", sp.spWeapon) };

        EnergyParticleCtrl ep = C<EnergyParticleCtrl>(p);
        ep.egGetEffect = Ps("fxEnergyGet", p); ep.egGet = ep.egGetEffect.gameObject;
        ep.egMaxEffect = Ps("fxEnergyMax", p); ep.egMax = ep.egMaxEffect.gameObject;
        ep.egUseEffect = Ps("fxEnergyUse", p); ep.egUse = ep.egUseEffect.gameObject;
        ep.hpRecoveryEffect = Ps("fxHpRecovery", p); ep.hpRecovery = ep.hpRecoveryEffect.gameObject;
        ep.hpDecreaseEffect = Ps("fxHpDecrease", p); ep.hpDecrease = ep.hpDecreaseEffect.gameObject;

        GameObject spArea = Obj("SkillSpArea", p);
        RandomTransformCtrl rt = C<RandomTransformCtrl>(spArea);
        // Six points at radius 3, placed in world space around the origin, where the player sits
        // while it is built; the two random special colliders start switched off.
        rt.pos = Ring("spPoint", spArea, 6, 3f);
        rt.skillSpCollider = new[] { Coll<SphereCollider>("collSpRandom0", spArea, "chrSkillSp").gameObject, Coll<SphereCollider>("collSpRandom1", spArea, "chrSkillSp").gameObject };
        foreach (GameObject g in rt.skillSpCollider) g.SetActive(false);

        GameObject fwArea = Obj("Skill02Area", p);
        ForwardTransformCtrl ft = C<ForwardTransformCtrl>(fwArea);
        ft.pos = new Transform[4];
        // Local positions, so the four points sit 2, 4, 6 and 8 units ahead along the area's own z
        // axis and turn with the player.
        for (int i = 0; i < 4; i++) { ft.pos[i] = Obj("fwPoint" + i, fwArea).transform; ft.pos[i].localPosition = new Vector3(0f, 0f, 2f * (i + 1)); }
        ft.skill02Collider = Coll<CapsuleCollider>("collSkill02Forward", fwArea, "chrSkill02").gameObject;
        ft.skill02Collider.SetActive(false);

        Canvas hud = Add<Canvas>("PlayerHud", p);
        Add<BillboardCanvas>("PlayerHudBoard", hud.gameObject).cameraHUD = cam;

        PlayerMovement pm = C<PlayerMovement>(p);
        pm.player = model;
        pm.playerTr = p.transform;
        pm.nvAgent = ag;
        // Four empty button slots.
        pm.btn = new Button[4];
        pm.normalAttackColl = normal;
        pm.skillSpAttackColl = special;
        pm.skill01AttackColl = Coll<SphereCollider>("collSkill01", p, "chrSkill01").gameObject;
        pm.skill02AttackColl = Coll<SphereCollider>("collSkill02", p, "chrSkill02").gameObject;
        pm.SkillSpShockWaveColl = Coll<SphereCollider>("collShockWave", p, "chrSkillSp").gameObject;
        pm.chrPowerEffect = new[] { Ps("fxPower0", p), Ps("fxPower1", p) };
        pm.chrSpeedEffect = Ps("fxSpeed", p);
        pm.chrMoveSpeed = 5f;
        pm.chrSpecialMoveSpeed = 7f;
        // Plain choices: odd characters carry the timed special weapon; the shot type alternates.
        pm.chrSecondWeapon = id % 2 == 1;
        pm.projectileNumber = id % 2;

        CheckSkillCool cool = C<CheckSkillCool>(p);
        // One PlayerMovement fills all four CheckSkillCool references.
        cool.attacking = cool.skillAttacking = cool.state = cool.down = pm;
        return pm;
    }

    /// <summary>
    /// Makes n particle children named name0 to name(n-1) and returns them with their GameObjects
    /// in two arrays that share indexes.
    /// </summary>
    static void FxSet(GameObject parent, string name, int n, out ParticleSystem[] ps, out GameObject[] gos)
    {
        ps = new ParticleSystem[n];
        gos = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            ps[i] = Ps(name + i, parent);
            gos[i] = ps[i].gameObject;
        }
    }

    static void UI(int id, PlayerMovement pm)
    {
        GameObject canvas = Obj("Canvas");
        C<Canvas>(canvas);

        // Kill counter and character info
        GameObject ui = Obj("UI_Ingame", canvas);
        C<Animator>(ui);
        MobKillCountCtrl kill = C<MobKillCountCtrl>(ui);
        kill.mobCountTxt = Txt("txtMobCount", ui);
        InGameUICtrl igu = C<InGameUICtrl>(ui);
        // At least id + 1 icons, so index id always exists: six characters and id 2 give 6; no
        // DataManager and id 3 give 4.
        int chrCount = DataManager.instance != null ? System.Math.Max(DataManager.instance.myChr.Count, id + 1) : id + 1;
        igu.chrIcon = new Image[chrCount];
        for (int i = 0; i < chrCount; i++) igu.chrIcon[i] = Add<Image>("imgChrIcon" + i, ui);
        igu.chrName = Txt("txtChrName", ui);
        igu.blackMonsterDanger = Txt("txtBlackDanger", ui, "DANGER! Black monster").gameObject;

        // GameManager finds "ChrHpInfo" by name to ready and reset the HP display.
        ChrHpInfo hp = Add<ChrHpInfo>("ChrHpInfo", canvas);
        hp.chrHpTxt = Txt("txtChrHp", hp.gameObject);
        hp.chrHpImg = Add<Image>("imgChrHp", hp.gameObject);

        // GameManager finds the WaveTimerCtrl through the name "txtTimerNum".
        Text timer = Txt("txtTimerNum", canvas);
        C<WaveTimerCtrl>(timer.gameObject).waveTimertxt = timer;

        GameObject combo = Obj("ComboText", canvas);
        C<Animator>(combo);
        Add<Image>("imgCombo", combo);
        Txt("txtCombo", combo);
        ComboText ct = C<ComboText>(combo);

        GameObject eff = Obj("screenEff", canvas);
        Add<Image>("imgScreenCaution", eff);
        C<ScreenCautionEff>(eff);

        // Buttons (TouchButton is a root, so "TouchButton/btnEnergy" resolves either way)
        GameObject touch = Obj("TouchButton");
        C<Animator>(touch);
        Btn("btnAttack", touch, null); // pressed and released through the EventTrigger the player wires
        Btn("btnPause", touch, () => U.OnPause());
        CoolButton(touch, "btnSkill01", 5f);
        CoolButton(touch, "btnSkill02", 8f);
        CoolButton(touch, "btnDash", 3f);
        // The energy button also gets the cool-down of other skill buttons, with a one-second cool
        // time, plus EnergyBtnCtrl and its four images.
        Button eg = CoolButton(touch, "btnEnergy", 1f);
        EnergyBtnCtrl ec = C<EnergyBtnCtrl>(eg.gameObject);
        ec.btnEg = eg;
        ec.player = pm;
        ec.comboText = ct;
        ec.btnImage = new Image[4];
        for (int i = 0; i < 4; i++) ec.btnImage[i] = Add<Image>("imgEnergy" + i, eg.gameObject);

        // Boss HP bar: children shown only in a boss wave (MobBossManager.BossHpBarCheck)
        GameObject bar = Obj("barBossHp", canvas);
        // Six bar images, three dark and three coloured, plus the HP text and name, all start
        // hidden.
        foreach (string n in new[] { "bossHpBarRedBlack", "bossHpBarYellowBlack", "bossHpBarGreenBlack", "bossHpBarRed", "bossHpBarYellow", "bossHpBarGreen" })
            Add<Image>(n, bar).gameObject.SetActive(false);
        Txt("txtBossHpInfo", bar).gameObject.SetActive(false);
        Txt("txtBossName", bar, "BOSS").gameObject.SetActive(false);

        // GameManager finds MobBossManager through the name "BossManager"; every boss point sits
        // at (0, 8).
        MobBossManager bm = Add<MobBossManager>("BossManager");
        bm.bossHpBar = bar;
        bm.bossMonster = new GameObject[3];
        bm.bossTr = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            bm.bossMonster[i] = Prefab[Bosses[i]];
            bm.bossTr[i] = At("bossPoint" + i, bm.gameObject, 0f, 8f);
        }
    }

    /// <summary>
    /// Each tap on the button restarts its cool-down through resetCoolTime; the skill itself is
    /// hooked up elsewhere.
    /// </summary>
    static Button CoolButton(GameObject parent, string name, float coolTime)
    {
        Button b = Btn(name, parent, null); // the player wires the skill; the cool-down restarts on a tap
        SkillCoolTime s = C<SkillCoolTime>(b.gameObject);
        s.coolTime = coolTime;
        s.btn = b;
        s.img = b.GetComponent<Image>();
        b.onClick.AddListener(s.resetCoolTime);
        return b;
    }

    /// <summary>
    /// Fills the pools in a fixed order whose indexes other code depends on: eight stage entries,
    /// then three boss entries, then one black entry.
    /// </summary>
    static void Stages()
    {
        GameObject map = Obj("Map");

        // Monster pools: 0-7 stages, 8-10 boss waves (minions), 11 black monsters.
        MonsterPool mp = Add<MonsterPool>("MonsterPool");
        mp.pools = new List<GameObject>();
        mp.namedPools = new List<GameObject>();
        mp.blackPools = new List<GameObject>();
        mp.mobPools = new List<MonsterPool.MobPool>();
        BonusStagePool bp = Add<BonusStagePool>("BonusStagePool");
        bp.bonusPools = new List<BonusStagePool.BonusPools>();
        bp.bonusMob = new List<GameObject>();
        bp.bonusCoins = new List<GameObject>();
        bp.bonusGoldPigs = new List<GameObject>();
        bp.bonusPrefabs = Prefab["StonePig"];
        bp.bonusCoinPrefabs = Prefab["BonusCoin"];
        bp.bonusGoldPigPrefabs = Prefab["GoldPig"];
        TrapManager tm = Add<TrapManager>("TrapManager");
        tm.trapList = new GameObject[8];
        // All five trap control arrays are one shared empty array.
        tm.trapFanCtrl = tm.trapPasteCtrl = tm.trapDamageCtrl = tm.trapChaosCtrl = tm.trapTeleportCtrl = new GameObject[0];

        for (int s = 0; s < 8; s++)
        {
            GameObject st = Obj("Stage" + s, map);
            // Worked example for stage 7: regular monsters 7, 0 and 1 (Compass, Pencil, Eraser)
            // and named (7 + 3) % 8 = 2, Ruler.
            mp.mobPools.Add(new MonsterPool.MobPool
            {
                stage = "Stage" + s,
                mobPrefab = new[] { Prefab[Mobs[s]], Prefab[Mobs[(s + 1) % 8]], Prefab[Mobs[(s + 2) % 8]] },
                mobNamedPrefab = new[] { Prefab[Mobs[(s + 3) % 8] + "Named"] },
                points = Ring("mobPoint" + s + "_", st, 4, 10f)
            });
            bp.bonusPools.Add(new BonusStagePool.BonusPools { stage = "Stage" + s, DropTrPoints = Ring("dropPoint" + s + "_", st, 3, 4f) });
            tm.trapList[s] = Traps(s, st);
        }
        for (int b = 0; b < 3; b++)
        {
            GameObject st = Obj("BossStage" + b, map);
            // Boss wave minions: boss 0 uses Mobs 0 and 1, boss 1 uses 3 and 4, boss 2 uses 6 and
            // 7.
            mp.mobPools.Add(new MonsterPool.MobPool
            {
                stage = Bosses[b],
                mobPrefab = new[] { Prefab[Mobs[b * 3 % 8]], Prefab[Mobs[(b * 3 + 1) % 8]] },
                mobNamedPrefab = new GameObject[0],
                points = Ring("bossMobPoint" + b + "_", st, 4, 10f)
            });
        }
        GameObject[] black = new GameObject[5];
        // Only the first five monster kinds have black pool entries, though Prefabs() makes a
        // black version of all eight.
        for (int i = 0; i < 5; i++) black[i] = Prefab[Mobs[i] + "Black"];
        mp.mobPools.Add(new MonsterPool.MobPool { stage = "Black", mobPrefab = black, mobNamedPrefab = new GameObject[0], points = new Transform[0] });

        // Pools of items, effects and projectiles
        ItemPool ip = Add<ItemPool>("ItemPool");
        ip.pools = new List<ItemPool.Pool>();
        // One item pool per DropItem name, with the name as the prefab key, so a new enum value
        // needs a matching prefab. Coins get 30 copies, every other item 5.
        foreach (string n in System.Enum.GetNames(typeof(DropItem)))
            ip.pools.Add(new ItemPool.Pool { itemName = n, prefab = Prefab[n], poolSize = n == "itemCoin" ? 30 : 5 });

        EffectPool ef = Add<EffectPool>("EffectPool");
        ef.pools = new List<EffectPool.effPool>();
        foreach (string n in new[] { "dmgEffect01", "chrDmgEffect01", "itemStoneHit01", "mobProjectileEff01" })
            ef.pools.Add(new EffectPool.effPool { effName = n, prefab = Prefab[n], poolSize = 10 });

        Obj("MobProjectileSpawn");
        Obj("ChrProjectileSpawn");
        ProjectilePool pp = Add<ProjectilePool>("ProjectilePool");
        pp.chrProjectile = new List<ChrProjectile>();
        // Two character shot pools, each with 5 copies and a time of 2.
        for (int i = 0; i < 2; i++) pp.chrProjectile.Add(new ChrProjectile { prefabs = Prefab["chrProjectile" + i], poolSize = 5, time = 2f });
        pp.mobProjectile = new List<MobProjectile>();
        for (int i = 0; i < 2; i++) pp.mobProjectile.Add(new MobProjectile { prefabs = Prefab["mobProjectile" + i], poolSize = 5 });
        pp.bossProjectile = new List<BossProjectile> { new BossProjectile { prefabs = Prefab["bossProjectile"], poolSize = 10 } };
        pp.ChrProjectilePools = new List<GameObject>();
        pp.MobProjectilePools = new List<GameObject>();
        pp.BossProjectilePools = new List<GameObject>();

        // A full-HP pickup lying in the map (item type 4 never times out; a wave clear hides it).
        GameObject maxHp = Obj("itemMaxHp", map, "Item");
        maxHp.transform.position = new Vector3(0f, 0f, -4f);
        C<SphereCollider>(maxHp).isTrigger = true;
        C<ItemCtrl>(maxHp).itemType = 4;

        // Sources the trap loops play on (SoundManager.TrapAudioSettings)
        Add<AudioSource>("TrapFanSound");
        Add<AudioSource>("TrapCompasSound");
    }

    /// <summary>
    /// Lays out one stage's traps in a row at z = 3 with x = -6 + 4i: i = 0 to 3 give -6, -2, 2 and
    /// 6. Stage 7's "EKCF" fills all four places.
    /// </summary>
    static GameObject Traps(int s, GameObject stage)
    {
        GameObject root = Obj("Traps" + s, stage);
        string kinds = StageTraps[s];
        for (int i = 0; i < kinds.Length; i++)
        {
            string n = "_" + s + "_" + i;
            float x = -6f + 4f * i, z = 3f;
            GameObject t;
            switch (kinds[i])
            {
                case 'T':
                case 'K':
                    t = Obj(kinds[i] == 'T' ? "trapTack" + n : "trapCompas" + n, root, "TRAP");
                    C<Animator>(t);
                    TrapDamageCtrl d = C<TrapDamageCtrl>(t);
                    d.sphere = C<SphereCollider>(t);
                    d.sphere.isTrigger = true;
                    d.trapTack = kinds[i] == 'T';
                    d.trapCompas = kinds[i] == 'K';
                    // Tacks deal 0.1 per hit and compasses 0.02; only a compass gets the extra
                    // "TRAPCOMPAS" area trigger.
                    d.damage = d.trapTack ? 0.1f : 0.02f;
                    if (d.trapCompas) Coll<SphereCollider>("trapCompasArea" + n, t, "TRAPCOMPAS");
                    break;
                case 'F':
                    t = Obj("trapFan" + n, root, "TRAPFAN");
                    Add<Animator>("fanBlade" + n, t);
                    TrapFanCtrl f = C<TrapFanCtrl>(t);
                    f.trapEff = Ps("fanWind" + n, t);
                    f.trapEffObj = f.trapEff.gameObject;
                    // Direction depends on the stage number being even: the fan in stage 2 ("PF",
                    // x = -2) gets true and the fan in stage 5 gets false.
                    f.fanDirectionType = s % 2 == 0;
                    f.fanFront = true;
                    break;
                case 'P':
                    t = Obj("trapPaste" + n, root, "TRAPPASTE");
                    TrapPasteCtrl p = C<TrapPasteCtrl>(t);
                    p.sphere = C<SphereCollider>(t);
                    p.sphere.isTrigger = true;
                    break;
                case 'C':
                    t = Obj("trapChaos" + n, root, "TRAPCHAOS");
                    C<SphereCollider>(t).isTrigger = true;
                    C<TrapChaosCtrl>(t);
                    break;
                default: // 'E': a pair of pads
                    t = Obj("trapTeleport" + n + "a", root, "TRAPTELE");
                    C<SphereCollider>(t).isTrigger = true;
                    C<TrapTeleportCtrl>(t).teleport = new GameObject[0];
                    GameObject t2 = Obj("trapTeleport" + n + "b", root, "TRAPTELE");
                    // The second pad mirrors the first across z: (x, 0, -3) against (x, 0, 3).
                    t2.transform.position = new Vector3(x, 0f, -z);
                    C<SphereCollider>(t2).isTrigger = true;
                    C<TrapTeleportCtrl>(t2).teleport = new GameObject[0];
                    break;
            }
            // For a teleport this places only the first pad; the second pad keeps the position it
            // was just given.
            t.transform.position = new Vector3(x, 0f, z);
        }
        return root;
    }

    /// <summary>
    /// Fills EffectManager from the prefab keys made in Prefabs(): three combo, five item-pickup,
    /// and the coin, gold pig, chaos and paste effects.
    /// </summary>
    static void EffectMgr()
    {
        EffectManager em = Add<EffectManager>("EffectManager");
        em.chrComboEffects = new[] { Prefab["comboEffect0"], Prefab["comboEffect1"], Prefab["comboEffect2"] };
        em.itemGetEffects = new GameObject[5];
        for (int i = 0; i < 5; i++) em.itemGetEffects[i] = Prefab["itemGetEffect" + i];
        em.coinGetEffects = Prefab["coinGetEffect"];
        em.goldPigEffects = Prefab["goldPigEffect"];
        em.chaosEffects = Prefab["chaosEffect"];
        em.pasteEffects = Prefab["pasteEffect"];
        em.comboEffect = new List<GameObject>();
        em.itemEffect = new List<GameObject>();
    }

    static void StagePopup()
    {
        GameObject go = Obj("StagePopup");
        C<Animator>(go);
        StagePopupCtrl sp = C<StagePopupCtrl>(go);
        sp.waveTxt = Txt("txtWave", go);
        sp.txtStageNum = Txt("txtStageNum", go);
        sp.decoRedLine = Add<Image>("imgDecoRedLine", go);
        // The four message images have the fixed order Start, Clear, Fail, AllClear, at indexes 0
        // to 3.
        sp.popupMessage = new Image[4];
        string[] msg = { "Start", "Clear", "Fail", "AllClear" };
        for (int i = 0; i < 4; i++) sp.popupMessage[i] = Add<Image>("imgMessage" + msg[i], go);
        Btn("btnWaveStart", go, sp.OnClickWaveStart);
        Btn("btnResult", go, sp.OnClickResult);
        Btn("btnAllClearOk", go, sp.OnAllClearMessage);
    }

    // ---------------------------------------------------------------- prefabs

    static void Prefabs()
    {
        if (prefabRoot != null) return;
        prefabRoot = Host.Asset(new GameObject("Prefabs"));

        // Effects: a ParticleSystem on the root (EffectPool/EffectManager read it there).
        foreach (string n in new[] { "dmgEffect01", "chrDmgEffect01", "itemStoneHit01", "mobProjectileEff01" })
            C<ParticleAutoFalseCtrl>(Fx(n));
        foreach (string n in new[] { "comboEffect0", "comboEffect1", "comboEffect2", "itemGetEffect0", "itemGetEffect1", "itemGetEffect2",
                     "itemGetEffect3", "itemGetEffect4", "coinGetEffect", "goldPigEffect", "chaosEffect", "pasteEffect" })
            Fx(n);
        foreach (string n in new[] { "MobDieEffect", "StonePigDie" })
            C<DestroyCtrl>(Fx(n));

        // Monsters: regular, named (tougher) and black (drops a golden pig), then the bosses.
        for (int i = 0; i < Mobs.Length; i++)
        {
            Model(Mobs[i] + "Model");
            // Stats rise with the index. Pencil (i = 0): 300 HP and 20 to 40 damage; named 1200 HP
            // and 40 to 80; black 900 HP and 30 to 60. Compass (i = 7): 1350 HP and 90 to 110;
            // named 5400 and 110 to 150; black 4050 and 100 to 130.
            Monster(Mobs[i], Mobs[i], 300 + 150 * i, 20 + 10 * i, 40 + 10 * i);
            Monster(Mobs[i] + "Named", Mobs[i], 4 * (300 + 150 * i), 40 + 10 * i, 80 + 10 * i).transform.localScale = Vector3.one * 1.5f;
            Monster(Mobs[i] + "Black", Mobs[i], 3 * (300 + 150 * i), 30 + 10 * i, 60 + 10 * i).GetComponent<MobMovement>().isBlackMob = true;
        }
        for (int b = 0; b < 3; b++)
        {
            // Boss HP is 6000, 12000 and 18000, with damage 50 to 100, 70 to 120 and 90 to 140.
            // All three share the same skill damage values.
            GameObject boss = Monster(Bosses[b], Bosses[b], 6000 * (b + 1), 50 + 20 * b, 100 + 20 * b);
            MobMovement mm = boss.GetComponent<MobMovement>();
            mm.mobSkill01Dmg = 80; mm.mobSkill01MaxDmg = 160;
            mm.mobSkill02Dmg = 120; mm.mobSkill02MaxDmg = 240;
            MobBossBackgroundHealth h = C<MobBossBackgroundHealth>(boss);
            h.imgBossHp = new Image[3];
            h.imgBossHpBlack = new Image[3];
            GameObject s1 = Coll<SphereCollider>("bossSkill01Coll", boss, "mobSkill01").gameObject;
            Animator an = boss.GetComponent<Animator>();
            // The first boss has a single skill collider; the other two also get a second one
            // tagged "mobSkill02".
            if (b == 0)
            {
                MobCaseBossSkillCtrl k = C<MobCaseBossSkillCtrl>(boss);
                k.anim = an; k.mobSkill01Coll = s1;
            }
            else
            {
                GameObject s2 = Coll<SphereCollider>("bossSkill02Coll", boss, "mobSkill02").gameObject;
                if (b == 1) { MobEraserBossSkillCtrl k = C<MobEraserBossSkillCtrl>(boss); k.anim = an; k.mobSkill01Coll = s1; k.mobSkill02Coll = s2; }
                else { MobWasteBossSkillCtrl k = C<MobWasteBossSkillCtrl>(boss); k.anim = an; k.mobSkill01Coll = s1; k.mobSkill02Coll = s2; }
            }
            // The entrance model the boss scene shows for 4 s, and the collection's model.
            Model(Bosses[b] + "Appear");
            Model(Bosses[b] + "Model");
        }

        // Items named as DropItem; types 0-3 are HP, power, speed, clock.
        string[] items = { "itemHp", "itemPw", "itemSp", "itemCl" };
        for (int i = 0; i < items.Length; i++)
        {
            // The loop index becomes itemType, so the order of this array fixes the types 0 to 3.
            GameObject it = Pre(items[i], "Item");
            C<SphereCollider>(it).isTrigger = true;
            C<ItemCtrl>(it).itemType = i;
        }
        GameObject eg = Pre("itemEg", "Item");
        C<SphereCollider>(eg).isTrigger = true;
        C<ItemEgCtrl>(eg);
        // The dropped coin and the bonus coin share one setup and differ only in isDrow.
        Coin("itemCoin", true);
        Coin("BonusCoin", false);

        // Bonus wave: stone pig (seven renderer parts, then its HP bar) and golden pig.
        GameObject pig = Pre("StonePig");
        C<Animator>(pig);
        C<BoxCollider>(pig).isTrigger = true;
        // The stone pig's seven renderer parts are created before StonePigCtrl is added.
        for (int i = 0; i < 7; i++) Add<MeshRenderer>("pigPart" + i, pig).sharedMaterial = Mat();
        StonePigCtrl sp = C<StonePigCtrl>(pig);
        sp.stonePigDie = Prefab["StonePigDie"];
        sp.stoneTr = pig.transform;
        sp.stoneHp = Add<Image>("imgStoneHp", Add<Canvas>("hud", pig).gameObject);
        GameObject gold = Pre("GoldPig");
        C<SphereCollider>(gold).isTrigger = true;
        C<GoldPigCtrl>(gold).anim = C<Animator>(gold);

        // Projectiles: the character's shots hit as normal attacks; monster and boss shots as "Projectile".
        for (int i = 0; i < 2; i++)
        {
            // Tagged "chrNormal", the same tag as the melee colliders, so monsters treat a shot as
            // a normal attack.
            GameObject pr = Pre("chrProjectile" + i, "chrNormal");
            C<SphereCollider>(pr).isTrigger = true;
            PlayerProjectileCtrl pc = C<PlayerProjectileCtrl>(pr);
            pc.chrProjectile = pr;
            pc.chrProjectileParticle = Ps("fxShot", pr);
        }
        for (int i = 0; i < 3; i++)
        {
            // i = 0 and 1 make the monster shots and i = 2 the boss shot. Damage runs 30 to 60, 60
            // to 90 and 90 to 120, and only the boss shot plays a sound.
            GameObject pr = Pre(i < 2 ? "mobProjectile" + i : "bossProjectile", "Projectile");
            C<SphereCollider>(pr).isTrigger = true;
            C<Rigidbody>(pr);
            MobProjectileCtrl mc = C<MobProjectileCtrl>(pr);
            mc.explosionColl = Coll<SphereCollider>("explosionColl", pr, "Projectile").gameObject;
            mc.minDmg = 30 + 30 * i; mc.maxDmg = 60 + 30 * i;
            mc.mobProjectileEffectName = "mobProjectileEff01";
            mc.isSound = i == 2;
        }

        DamageTextPrefab();
    }

    /// <summary>
    /// Makes the object under the asset root and records it under its name; a repeated name
    /// replaces the earlier entry.
    /// </summary>
    static GameObject Pre(string name, string tag = null)
    {
        GameObject go = Obj(name, prefabRoot, tag);
        Prefab[name] = go;
        return go;
    }

    /// <summary>
    /// The ParticleSystem sits on the root object, not on a child.
    /// </summary>
    static GameObject Fx(string name)
    {
        GameObject go = Pre(name);
        C<ParticleSystem>(go);
        return go;
    }

    // A model only (the collection view and the boss entrance show these).
    static void Model(string key)
    {
        GameObject go = Pre(key);
        C<Animator>(go);
        Add<SkinnedMeshRenderer>("model", go).sharedMaterial = Mat();
    }

    /// <summary>
    /// Builds a tagged monster with a hud canvas, HP bar image, model, normal attack trigger and
    /// effect and projectile receivers. Worked example: the named Pencil is built as
    /// Monster("PencilNamed", "Pencil", 1200, 40, 80) and then scaled to 1.5.
    /// </summary>
    static GameObject Monster(string key, string mobName, int hp, int minDmg, int maxDmg)
    {
        GameObject go = Pre(key, "Monster");
        C<Animator>(go);
        C<NavMeshAgent>(go).speed = 3f;
        C<CapsuleCollider>(go);
        Canvas hud = Add<Canvas>("hud", go);
        Image bar = Add<Image>("imgHpBar", hud.gameObject);
        Add<SkinnedMeshRenderer>("model", go).sharedMaterial = Mat();
        GameObject atk = Coll<SphereCollider>("mobNormalColl", go, "mobNormal").gameObject;

        MobMovement mm = C<MobMovement>(go);
        mm.MobName = mobName;
        mm.mobHp = hp;
        mm.mobMinDmg = minDmg;
        mm.mobMaxDmg = maxDmg;
        // Two separate materials; the second one is red.
        mm.mats = new[] { Mat(), Mat() };
        mm.mats[1].color = Color.red;
        mm.hudCanvas = hud;
        mm.hpBar = bar;
        mm.mobNormalColl = atk;
        mm.MonsterDieAni = Prefab["MobDieEffect"];
        mm.mobAnim = go.GetComponent<Animator>();

        MobEffectReceiver fx = C<MobEffectReceiver>(go);
        fx.mobAttackEffect = new[] { Ps("fxMobAttack", go) };
        fx.mobEffect = Ps("fxMobStun", go);
        C<MobNormalSkillCtrl>(go).mobTr = go.transform;
        ProjectileReceiver pr = C<ProjectileReceiver>(go);
        pr.mobFirePos = Obj("firePos", go).transform;
        pr.firePos = new[] { pr.mobFirePos };
        pr.skillFirePos = Ring("skillFirePos", go, 4, 1f);
        return go;
    }

    /// <summary>
    /// A coin tagged "Item" with an animator, a trigger and CoinCtrl; draw becomes isDrow.
    /// </summary>
    static void Coin(string name, bool draw)
    {
        GameObject c = Pre(name, "Item");
        C<Animator>(c);
        C<SphereCollider>(c).isTrigger = true;
        C<CoinCtrl>(c).isDrow = draw;
    }

    // The floating damage number MobMovement loads with Resources.Load<DamageText>("DamageText").
    static void DamageTextPrefab()
    {
        GameObject go = Pre("DamageText");
        C<Canvas>(go);
        DamageText dt = C<DamageText>(go);
        dt.damageText = Txt("txtDamage", go);
        dt.anim = C<Animator>(dt.damageText.gameObject);
        dt.damageOutline = C<Outline>(dt.damageText.gameObject);
        dt.critImg = Add<Image>("imgCritical", go);
        dt.criticalAnim = C<Animator>(dt.critImg.gameObject);
        Txt("txtCritical", dt.critImg.gameObject, "Critical!");
        // Registered as a resource as well, so the name lookup finds this object.
        Host.RegisterResource("DamageText", go);
    }
}
