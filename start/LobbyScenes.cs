/*
 * Builds the Title, TitleSkip and Lobby scenes in code: small helpers create images, buttons,
 * sliders, toggles, silent clips and timer texts, and each scene method adds components and fills
 * their serialized fields. Button callbacks go through U, which reads UIManager.instance only when
 * a button is clicked, so the lambdas can be built before any click and keep working for the later
 * scenes. Lobby depends on Title having run first, because it reads the counts and lists that
 * DataManager.instance holds and sizes its arrays and cards from them. Arrays that pair up, such
 * as the Health, Attack and Critical buttons or the coin and jewel icons, are filled in the same
 * index order across popups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The Title, TitleSkip and Lobby scenes, built in code with placeholder art (empty sprites, silent
// clips, plain materials). The managers kept across scenes wake in Title; the lobby-only ones whose
// Start reads the loaded data (or finds lobby objects) come with the first Lobby and are kept from
// then on, so a later Lobby builds them no more. Each button a player taps has its object name and
// calls on click what the scene wires to it.
public static partial class Scenes
{
    // Where DataManager fetches the six sheets (set by Program before Title loads).
    public static string DataUrl;

    /// <summary>
    /// Creates the object, then applies the active flag. CharacterShop passes false so each
    /// character model starts hidden.
    /// </summary>
    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each image gets its own new, empty Sprite, so no image is left without a sprite.
    /// </summary>
    static Image Img(string name, GameObject parent)
    {
        Image i = Add<Image>(name, parent);
        i.sprite = new Sprite();
        return i;
    }

    /// <summary>
    /// A property rather than a stored field, so every lambda reads UIManager.instance at click
    /// time and not at build time.
    /// </summary>
    static UIManager U => UIManager.instance;

    /// <summary>
    /// The image also becomes the button's target graphic. A null onClick adds no listener, and a
    /// null label adds no "Text" child. For example, Btn("btnX", g, f) gives an image object that
    /// has a Button and calls f, with no label.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick, string label = null)
    {
        Image i = Img(name, parent);
        Button b = i.gameObject.AddComponent<Button>();
        b.image = i;
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Txt("Text", i.gameObject, label);
        return b;
    }

    static Slider Sld(string name, GameObject parent)
    {
        return Add<Slider>(name, parent);
    }

    static Toggle Tgl(string name, GameObject parent)
    {
        Toggle t = Add<Toggle>(name, parent);
        t.isOn = false;
        return t;
    }

    /// <summary>
    /// Calls make once for each index from 0 to n - 1, in order; n of 0 gives an empty array.
    /// Because i is a lambda parameter, each closure created inside make gets its own index, so
    /// U.OnQuestReward(i) on quest button 2 passes 2.
    /// </summary>
    static T[] Many<T>(int n, System.Func<int, T> make)
    {
        T[] a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    static AudioClip Clip(string name = "silent")
    {
        return new AudioClip { name = name, length = 0.5f }; // half a second of silence
    }

    /// <summary>
    /// Each of the n clips comes from Clip() with the default name "silent".
    /// </summary>
    static AudioClip[] Clips(int n) { return Many(n, i => Clip()); }

    /// <summary>
    /// Returns three texts with the suffixes H, M and S, in that order, under the same parent.
    /// </summary>
    static Text[] Timer(string name, GameObject parent)
    {
        return new[] { Txt(name + "H", parent), Txt(name + "M", parent), Txt(name + "S", parent) };
    }

    // ---------------------------------------------------------------- Title
    static void Title()
    {
        // DataManager comes first, so it exists before any of the managers added after it.
        DataManager data = Add<DataManager>("DataManager");
        // If Program set no URL, the value already on the component is kept.
        data.dataServiceURL = DataUrl ?? data.dataServiceURL;
        // The message text is a child of the DataManager object, and only its GameObject is
        // stored.
        data.missURL = Txt("missURL", data.gameObject, "Check the network connection and restart.").gameObject;

        Add<URLLoaderManager>("URLLoaderManager");
        Add<DDOL>("DDOL");
        Add<TestGC>("TestGC");
        Add<FrameCheck>("FrameCheck");

        SoundManager sound = Add<SoundManager>("SoundManager");
        // Sixteen player entries with IDs 0 to 15, and four boss entries with mobID 0 to 3, each
        // holding eight silent clips.
        for (int i = 0; i < 16; i++)
            sound.PlayerAttackSounds.Add(new CharacterSoundPlays { ID = i, ChrSound = Clips(8) });
        for (int i = 0; i < 4; i++)
            sound.BossMobAttackSounds.Add(new BossMonsterSoundPlays { mobID = i, BossSound = Clips(8) });
        sound.titleBgAudio = Clip("title");
        sound.environmentAudio = Clip("environment");
        sound.uiButton = Clips(12);
        sound.uiSlider = Clip();
        sound.uiReward = Clip();
        sound.uiUsePayment = Clips(12);
        sound.roulettAudio = Clips(12);
        sound.stageBgAudio = Clips(12);
        sound.stageResult = Clips(12);
        sound.playerAudio = Clips(12);
        sound.monsterHitAudio = Clips(12);
        sound.monsterAttackAudio = Clips(12);
        sound.monsterProjectileAudio = Clips(12);
        sound.bossSkillReadyAudio = Clip();
        sound.comboSounds = Clips(12);
        sound.stoneHitAudio = Clips(12);
        sound.projectileAudio = Clips(12);
        sound.monsterDieAudio = Clip();
        sound.introAudio = Clip("intro");
        sound.warningBgAudio = Clip();
        sound.ItemAudio = Clips(12);
        sound.trapLoopAudio = Clips(12);
        sound.clockAudio = Clip();
        sound.backgroundBgmObj = Obj("BackgroundBgm");
        sound.uiButtonSoundObj = Obj("UIButtonSound");
        sound.environmentSoundObj = Obj("EnvironmentSound");
        // The UI effects AudioSource sits on a child of the SoundManager object.
        Add<AudioSource>("UISoundSfx", sound.gameObject);

        Add<DateTimeManager>("DateTimeManager");
        Add<ADSManager>("ADSManager");
        Add<InAppPurchaser>("InAppPurchaser");
        // The Animator is added before UIManager, so it is already on the object when UIManager's
        // Awake runs during AddComponent.
        Obj("UIManager").AddComponent<Animator>().gameObject.AddComponent<UIManager>();
        Add<GameManager>("GameManager");
        Add<PaymentManager>("PaymentManager");
        PopupUI();
        Add<GPG_Manger>("GPG_Manger"); // its Start signs in, and the answer refreshes the popup UI

        TitleManager title = Add<TitleManager>("TitleManager");
        // The method group binds OnTitleSkip to this TitleManager instance, and only the button's
        // GameObject is stored.
        title.btnSkip = Btn("btnSkip", title.gameObject, title.OnTitleSkip, "SKIP").gameObject;
        Add<AfterImageEffectCtrl>("TitleCharacter"); // the title's character, with its after-image
    }

    // The lobby and result popups (PopupUICtrl), kept across scenes.
    static void PopupUI()
    {
        PopupUICtrl p = Add<PopupUICtrl>("PopupUI");
        GameObject g = p.gameObject;
        // The popup's Animator sits on the same object as PopupUICtrl.
        p.anim = g.AddComponent<Animator>();
        p.txtJewelCoin = Txt("txtJewelCoin", g);
        p.txtUsePayChr = Txt("txtUsePayChr", g);
        // Index 0 is the coin icon and index 1 is the jewel icon.
        p.imgUsePayIcon = new[] { Img("imgPayCoin", g), Img("imgPayJewel", g) };
        p.txtHealth = Txt("txtHealth", g);
        p.txtAttack = Txt("txtAttack", g);
        p.txtCritical = Txt("txtCritical", g);
        p.inTxtHealth = Txt("inTxtHealth", g);
        p.inTxtAttack = Txt("inTxtAttack", g);
        p.inTxtCritical = Txt("inTxtCritical", g);
        // Order is Health, Attack, Critical, matching imgUpgrade below and the lobby's own upgrade
        // buttons, which pass the same strings.
        p.btnUpgrade = new[] { Btn("btnInUpHealth", g, () => U.OnLobbyUpgrade("Health")),
            Btn("btnInUpAttack", g, () => U.OnLobbyUpgrade("Attack")), Btn("btnInUpCritical", g, () => U.OnLobbyUpgrade("Critical")) };
        p.hpSlider = Sld("hpSlider", g);
        p.attSlider = Sld("attSlider", g);
        p.critSlider = Sld("critSlider", g);
        p.inHpSlider = Sld("inHpSlider", g);
        p.inAttSlider = Sld("inAttSlider", g);
        p.inCritSlider = Sld("inCritSlider", g);
        p.imgHpBar = Img("imgHpBar", g);
        p.imgAttBar = Img("imgAttBar", g);
        p.imgCritBar = Img("imgCritBar", g);
        p.imgUpgrade = new[] { Img("imgUpHealth", g), Img("imgUpAttack", g), Img("imgUpCritical", g) };
        p.txtWaveResult = Txt("txtWaveResult", g);
        p.txtBestScore = Txt("txtBestScore", g);
        p.txtTotalScore = Txt("txtTotalScore", g);
        p.txtRewardCoin = Txt("txtRewardCoin", g);
        p.txtStage = Txt("txtStage", g);
        p.musicSlider = Sld("musicSlider", g);
        p.soundSlider = Sld("soundSlider", g);
        // Tgl turns each toggle off, so music, sound and UserIsFirst all start unchecked.
        p.musicToggle = Tgl("musicToggle", g);
        p.soundToggle = Tgl("soundToggle", g);
        p.UserIsFirst = Tgl("UserIsFirst", g);
        // Both roulette holders start active, and each roulette button is their child, so hiding a
        // btnRouletteObj entry also hides its button.
        GameObject free = Go("objFreeRoulette", g), jewel = Go("objJewelRoulette", g);
        Btn("btnFreeRoulette", free, () => U.OnFreeRouletteStart(), "FREE");
        Btn("btnJewelRoulette", jewel, () => U.OnJewelRouletteStart(), "5");
        p.btnRouletteObj = new[] { free, jewel };
        p.btnRoulett = new[] { null, null, Btn("btnRouletteClose", g, () => U.OffRoulette()) }; // 0 and 1 are found in Start
        p.txtStageCnt = Txt("txtStageCnt", g);
        // The lambdas capture p directly instead of going through an instance. 0 is the left arrow
        // and 1 is the right arrow.
        p.btnStageArrow = new[] { Btn("btnStageLeft", g, () => p.StageCountCheck(0), "<").gameObject,
            Btn("btnStageRight", g, () => p.StageCountCheck(1), ">").gameObject };
        // Index 0 is the sign-in button and index 1 is the sign-out button.
        p.GGLog = new[] { Btn("btnSignIn", g, () => U.OnSignIn(), "Sign in").gameObject, Btn("btnSignOut", g, () => U.OnSignOut(), "Sign out").gameObject };

        // The popups' own buttons: stage start, close, settings, tutorial, gift, purchase, results, pause.
        Btn("btnStageStart", g, () => U.OnStartBtn());
        Btn("btnX", g, () => U.OnBtnX());
        Btn("btnSettingsX", g, () => U.OnBtxXSettings());
        Btn("btnCredit", g, () => U.OnCredit());
        Btn("btnHelp", g, () => U.OnHelp());
        Btn("btnPlayStore", g, () => U.OnPlayStore());
        Btn("btnReadTutorial", g, () => U.OnReadTutorial());
        Btn("btnFreeJewelStart", g, () => U.OnFreeJewelStart());
        Btn("btnUsePurchase", g, () => U.OnUsePurchaseCharacter());
        Btn("btnNextStage", g, () => U.OnNextStage());
        Btn("btnReStart", g, () => U.OnReStart());
        Btn("btnInGameHome", g, () => U.OnInGameHome());
        Btn("btnResultUpgrade", g, () => U.OnUpgrade());
        Btn("btnResume", g, () => U.OnResume());
        Btn("btnPauseSetting", g, () => U.OnSetting());
    }

    // ---------------------------------------------------------------- TitleSkip
    static void TitleSkip()
    {
        TitleManagerSkip skip = Add<TitleManagerSkip>("TitleManagerSkip");
        // The TitleManagerSkip instance is bound through its method group, and only the button's
        // GameObject is stored.
        skip.btnTabToStart = Btn("btnTabToStart", skip.gameObject, skip.OnTabToStart, "TAP TO START").gameObject;
    }

    // ---------------------------------------------------------------- Lobby
    static void Lobby()
    {
        // Requires that DataManager.instance exists and that myChr, collection and questList are
        // already filled, since counts and cards come straight from them.
        DataManager data = DataManager.instance;
        int chrCount = data.myChr.Count;
        List<Collection> coll = data.collection;

        // Because these managers are built only on the first Lobby, their arrays keep the sizes
        // from that first load, for example the character icons sized by chrCount.
        if (popupAcquireCtrl.instance == null) AcquirePopup(chrCount);
        if (CollectionManager.instance == null)
        {
            CollectionManager cm = Add<CollectionManager>("CollectionManager");
            // Each foreach iteration has its own c, so every card's button passes its own NAME.
            // With three entries, three cards card_X are made, each holding blackImg, btnX and
            // imgTheNew.
            foreach (Collection c in coll)
            {
                GameObject card = Obj("card_" + c.NAME, cm.gameObject);
                cm.collect.Add(new Collect { blackImg = Img("blackImg", card), btn = Btn("btn" + c.NAME, card, () => U.OnCollectionRewardButton(c.NAME)),
                    imgTheNew = Img("imgTheNew", card), mobName = c.NAME });
            }
        }
        if (TotalScoreManager.instance == null) Add<TotalScoreManager>("TotalScoreManager");
        if (QuestManager.instance == null)
        {
            QuestManager q = Add<QuestManager>("QuestPanel");
            // The three quest arrays share index i. Content, state and reward button i all belong
            // to the quest at questList index i.
            int n = data.questList.Count;
            q.txtQuestContent = Many(n, i => Txt("txtQuest" + i, q.gameObject));
            q.txtQuestState = Many(n, i => Txt("txtQuestState" + i, q.gameObject));
            q.btnQuestReward = Many(n, i => Btn("btnQuestReward" + i, q.gameObject, () => U.OnQuestReward(i)));
        }
        if (PaymentCtrl.instance == null)
        {
            PaymentCtrl pay = Add<PaymentCtrl>("PaymentBar");
            pay.anim = pay.gameObject.AddComponent<Animator>();
            // Index 0 is coin and index 1 is jewel.
            pay.txt = new[] { Txt("txtCoin", pay.gameObject), Txt("txtJewel", pay.gameObject) };
        }

        // Unlike the guarded managers, UI_LOBBY and everything under it is built again on every
        // Lobby load.
        GameObject ui = Obj("UI_LOBBY", null, "UI_LOBBY");
        ui.AddComponent<Animator>();
        Add<TestDeveloperBtn>("TestDeveloperBtn", ui);
        Btn("btnPlay", ui, () => U.OnStartPopup());
        Btn("btnShop", ui, () => U.OnShopBtn());
        Btn("btnSetting", ui, () => U.OnSetting());
        Btn("btnAchievement", ui, () => U.OnAchievement());
        Btn("btnCollection", ui, () => U.OnCollection());
        Btn("btnCoinPackage", ui, () => U.OnCoinPackage());
        Btn("btnJewelPackage", ui, () => U.OnJewelPackage());
        Btn("btnLeaderBoard", ui, () => GPG_Manger.instance.ShowLeaderBoardUI());
        Btn("btnGGAchievement", ui, () => GPG_Manger.instance.ShowAchievementUI());
        // Index 0 is jewel, 1 is roulette and 2 is buff, the same order as imgADSReward in
        // AcquirePopup.
        Btn("btnVideoJewel", ui, () => U.WatchVideoCheck(0));
        Btn("btnVideoRoulette", ui, () => U.WatchVideoCheck(1));
        Btn("btnVideoBuff", ui, () => U.WatchVideoCheck(2));

        FreeBuffTimeCtrl buff = Add<FreeBuffTimeCtrl>("btnBuffCoin", ui);
        buff.txtFreeBuffTimer = Timer("txtBuff", buff.gameObject);
        // Index 0 is the ready image, which is also the clickable button's graphic; index 1 is a
        // plain waiting image with no click.
        buff.imgFreeBuff = new[] { Btn("imgBuffReady", buff.gameObject, () => U.OnBuffCoinStart()).image, Img("imgBuffWait", buff.gameObject) };
        buff.iconFreeBuff = Obj("iconBuffLock", buff.gameObject);

        FreeJewelTimeCtrl jewel = Add<FreeJewelTimeCtrl>("btnFreeJewel", ui);
        jewel.txtFreeJewelTimer = Timer("txtJewel", jewel.gameObject);
        jewel.imgFreeJewel = new[] { Btn("imgJewelReady", jewel.gameObject, () => U.OnFreeJewelPopup()).image, Img("imgJewelWait", jewel.gameObject) };

        // The timer controller is added to the roulette button's own object, so the button, its
        // timer texts and its images share one parent.
        FreeRouletteTimeCtrl rlt = Btn("btnRoulette", ui, () => U.OnFreeRoulettePopup()).gameObject.AddComponent<FreeRouletteTimeCtrl>();
        rlt.txtFreeRouletteTimer = Timer("txtRoulette", rlt.gameObject);
        rlt.imgFreeRoulette = Obj("imgFreeRoulette", rlt.gameObject);
        rlt.rawImgOnFreeRoulett = Add<RawImage>("rawImgOnFreeRoulette", rlt.gameObject);

        MeatTimeCtrl meat = Add<MeatTimeCtrl>("MeatTime", ui);
        meat.txtMeatTime = Txt("txtMeatTime", meat.gameObject);
        meat.txtMeatTimeMini = Txt("txtMeatTimeMini", meat.gameObject);
        meat.txtMeatCount = Txt("txtMeatCount", meat.gameObject);
        meat.txtMeatCountMini = Txt("txtMeatCountMini", meat.gameObject);
        Btn("btnMeatInfo", meat.gameObject, () => U.OnMeatInfoButton());

        QuestAlarmCtrl alarm = Add<QuestAlarmCtrl>("QuestAlarm", ui);
        alarm.imgQuest = new[] { Img("imgQuestBadge", alarm.gameObject), Img("imgCollectionBadge", alarm.gameObject) };

        FreeRouletteCtrl wheel = Add<FreeRouletteCtrl>("Roulette", ui);
        Obj("RouletteWheel", wheel.gameObject).AddComponent<Animator>();

        ADSWaitForLoaded ads = Obj("ADS_LOADED", ui).AddComponent<Animator>().gameObject.AddComponent<ADSWaitForLoaded>();
        ads.adsWaitBar = Txt("adsWaitBar", ads.gameObject, "Loading the video...").gameObject;

        MobCollectionSpawnCtrl spawn = Add<MobCollectionSpawnCtrl>("collectionMobSpawn", ui);
        // The prefabs follow the collection list order, the same order as the collection cards,
        // each looked up as its NAME plus "Model".
        spawn.mobPrefabs = Many(coll.Count, i => Prefab[coll[i].NAME + "Model"]);

        CharacterShop(ui, chrCount);
    }

    // The character carousel: buttons 300 apart on a panel that scrolls under a centre marker.
    static void CharacterShop(GameObject ui, int n)
    {
        CharacterSelectCtrl s = Add<CharacterSelectCtrl>("CharacterSelect", ui);
        GameObject g = s.gameObject;
        s.center = Add<RectTransform>("center", g);
        s.panel = Add<RectTransform>("chrPanel", g);
        // Only BeginDrag and EndDrag are wired, each to a method with no arguments.
        EventTrigger drag = s.panel.gameObject.AddComponent<EventTrigger>(); // the finger on the carousel
        foreach ((EventTriggerType id, UnityAction call) in new (EventTriggerType, UnityAction)[] { (EventTriggerType.BeginDrag, s.StartDrag), (EventTriggerType.EndDrag, s.EndDrag) })
        {
            EventTrigger.Entry e = new EventTrigger.Entry { eventID = id };
            // The event data argument is dropped. Each tuple from foreach gives a fresh call, so
            // the two entries keep their own target methods.
            e.callback.AddListener(data => call());
            drag.triggers.Add(e);
        }
        s.btn = Many(n, i =>
        {
            Image b = Img("btnChr" + i, s.panel.gameObject);
            // Button i sits at x = 300 * i on the panel, so three characters sit at 0, 300 and
            // 600.
            b.GetComponent<RectTransform>().anchoredPosition = new Vector2(300 * i, 0);
            return b;
        });
        // Each button gets a child named "blackImg", so the names repeat across buttons, and they
        // are told apart by their parent.
        s.blackImg = Many(n, i => Img("blackImg", s.btn[i].gameObject));
        s.player = Many(n, i =>
        {
            // Models go under the CharacterSelect object, not the scrolling panel, and each starts
            // inactive, with a root child and two skinned meshes that each get Mat().
            GameObject m = Go("chrModel" + i, g, false);
            Obj("root", m);
            for (int k = 1; k <= 2; k++)
                Obj("mesh" + k, m).AddComponent<SkinnedMeshRenderer>().material = Mat();
            m.AddComponent<Animator>();
            m.AddComponent<ChrAnimationPossess>();
            return m;
        });
        s.btnPurchase = Btn("btnPurchase", g, () => U.OnUseCoin());
        s.btnStart = Btn("btnStart", g, () => U.OnStartPopup());
        Btn("btnHome", g, () => U.OnHomeBtn());
        s.imgPuchase = Img("imgPurchased", g);
        s.txtChrPrice = Txt("txtChrPrice", g);
        s.imgPriceIcon = new[] { Img("imgPriceCoin", g), Img("imgPriceJewel", g) };
        s.imgBuyBox = Obj("imgBuyBox", g);
        s.hpSlider = Sld("chrHpSlider", g);
        s.attSlider = Sld("chrAttSlider", g);
        s.critSlider = Sld("chrCritSlider", g);
        s.hpSliderImg = Img("chrHpSliderImg", g);
        s.attSliderImg = Img("chrAttSliderImg", g);
        s.critSliderImg = Img("chrCritSliderImg", g);
        s.btnUpgrade = Obj("btnUpgrade", g); // shown for an owned character, with its upgrade buttons
        GameObject up = s.btnUpgrade;
        // Health, Attack and Critical come in the same order as the popup's upgrade images, and
        // the buttons pass the same strings to OnLobbyUpgrade.
        s.imgUpgradeStat = new[] { Img("imgUpHealth", up), Img("imgUpAttack", up), Img("imgUpCritical", up) };
        s.btnUpgradeStat = new[] { Btn("btnUpHealth", up, () => U.OnLobbyUpgrade("Health")),
            Btn("btnUpAttack", up, () => U.OnLobbyUpgrade("Attack")), Btn("btnUpCritical", up, () => U.OnLobbyUpgrade("Critical")) };
        s.txtCharacterName = Txt("txtCharacterName", g);
        s.txtHpInfo = Txt("txtHpInfo", g);
        s.txtAttInfo = Txt("txtAttInfo", g);
        s.txtCritInfo = Txt("txtCritInfo", g);
    }

    // The reward, upgrade, roulette, package and ad popups (popupAcquireCtrl), kept across scenes.
    static void AcquirePopup(int chrCount)
    {
        popupAcquireCtrl p = Add<popupAcquireCtrl>("PopupAcquire");
        GameObject g = p.gameObject;
        p.anim = g.AddComponent<Animator>();
        p.txtCoin = Txt("txtRewardCoin", g);
        p.txtQuestReward = Txt("txtQuestReward", g);
        p.imgQuestRewardIcon = new[] { Img("imgQuestCoin", g), Img("imgQuestJewel", g) };
        p.txtUseCoinUpgrade = Txt("txtUseCoinUpgrade", g);
        p.txtRouletteReward = Txt("txtRouletteReward", g);
        // Index 0 is coin, 1 is jewel and 2 is meat.
        p.imgRouletteReward = new[] { Img("imgRltCoin", g), Img("imgRltJewel", g), Img("imgRltMeat", g) };
        p.txtUpgradeCount = Txt("txtUpgradeCount", g);
        // Index 0 calls OnUpgradePlus; indexes 1 and 2 call OnUpgradePlusUp with 0 and 1.
        p.btnUpgradePlus = new[] { Btn("btnPlus1", g, () => U.OnUpgradePlus()), Btn("btnPlus10", g, () => U.OnUpgradePlusUp(0)),
            Btn("btnPlus50", g, () => U.OnUpgradePlusUp(1)) };
        Btn("btnUpgradeOk", g, () => U.OnUpgradeStat());
        Btn("btnUpgradeCancel", g, () => U.OnUpgradeCancel());
        p.imgUpgradeType = new[] { Img("imgTypeHealth", g), Img("imgTypeAttack", g), Img("imgTypeCritical", g) };
        p.upgradeInfo = new[] { Obj("infoHealth", g), Obj("infoAttack", g), Obj("infoCritical", g) };
        // One icon object per character owned at the first Lobby load.
        p.chrIconObj = Many(chrCount, i => Obj("chrIcon" + i, g));
        p.sliderChrStatInfo = new[] { Sld("sliderStatNow", g), Sld("sliderStatNext", g) };
        p.chrStatInfo = new[] { Txt("txtStatNow", g), Txt("txtStatNext", g) };
        p.txtPackPriceMessage = Txt("txtPackPrice", g);
        p.imgPackType = new[] { Img("imgPackCoin", g), Img("imgPackJewel", g) };
        p.txtJewelPackCoin = Txt("txtJewelPackCoin", g);
        p.txtJewelPackJewel = Txt("txtJewelPackJewel", g);
        p.txtJewelPackMeat = Txt("txtJewelPackMeat", g);
        // Packages: the pages' arrows, the coin pages' prices in jewels, the jewel packs' prices and
        // their store products, the buy button behind the agreement.
        Btn("btnCoinPackLeft", g, () => U.OnPackLeftArrow(0));
        Btn("btnCoinPackRight", g, () => U.OnPackRightArrow(0));
        Btn("btnJewelPackLeft", g, () => U.OnPackLeftArrow(1));
        Btn("btnJewelPackRight", g, () => U.OnPackRightArrow(1));
        // Jewel pack prices and products pair up by index, and the loop is bounded by
        // jewelPack.Length, so products must have at least as many entries. Both hold five.
        int[] coinPack = { 100, 200, 300 }, jewelPack = { 5500, 11000, 33000, 55000, 110000 };
        string[] products = { InAppPurchaser.productId1, InAppPurchaser.productId2, InAppPurchaser.productId3, InAppPurchaser.productId4, InAppPurchaser.productId5 };
        // The price is copied into a local inside the loop because a for loop's i is shared across
        // iterations, and a lambda that captured it would read the final value. With the copy,
        // btnCoinPack1 passes 200.
        for (int i = 0; i < coinPack.Length; i++) { int price = coinPack[i]; Btn("btnCoinPack" + i, g, () => U.OnPackPurchaseMessage(price)); }
        for (int i = 0; i < jewelPack.Length; i++)
        {
            int price = jewelPack[i];
            string product = products[i];
            // Each jewel pack has two buttons: one shows the price message, and one starts the
            // in-app purchase with its own product id, captured the same way as the price.
            Btn("btnJewelPack" + i, g, () => U.OnPackPurchaseMessage(price));
            Btn("btnBuyJewelPack" + i, g, () => U.OnPackPurchaseInApp(product));
        }
        p.btnAgree = new[] { Btn("btnAgreeBuy", g, () => U.OnPackPurchase()) };
        p.btnAgree[0].enabled = false; // off in the scene until the agreement is checked
        p.togleAgree = Tgl("togleAgree", g);
        // The listener ignores the new bool and passes the toggle itself, so AgreeCheck reads its
        // state.
        p.togleAgree.onValueChanged.AddListener(on => p.AgreeCheck(p.togleAgree));
        p.imgCollRewardCoin = Img("imgCollRewardCoin", g);
        p.txtCollectName = Txt("txtCollectName", g);
        // The field is named txtASDType, but the object is named "txtADSType".
        p.txtASDType = Txt("txtADSType", g);
        p.imgADSReward = new[] { Obj("imgAdsJewel", g), Obj("imgAdsRoulette", g), Obj("imgAdsBuff", g) };
        Btn("btnPurchaseOk", g, () => U.OnJewelPackagePurchaseOk());
        Btn("btnAcquireX", g, () => U.OnAcquireBtnX());
        Btn("btnExitYes", g, () => U.OnExit());
        Btn("btnRouletteRewardOk", g, () => U.OnRouletteRewardOk());
        Btn("btnCollectionOk", g, () => U.OnCollectionOkButton());
        Btn("btnADSShow", g, () => U.OnADSShow());
    }
}
