/*
 * Acts as a persistent singleton that the menu buttons call into. It starts and restarts runs by
 * spending meat, and loads the intro, in-game and lobby scenes in timed Invoke steps. It opens and
 * closes popups by setting triggers and bools on the animators of PopupUICtrl, popupAcquireCtrl
 * and PaymentCtrl. It moves currency through PaymentManager for packages, roulette and stat
 * upgrades. Scene references such as the lobby animator, coin buff control and collection spawner
 * are looked up by name or tag, so they must be refreshed after a scene load before use. The
 * package page and the chosen upgrade stat are kept in fields between presses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves, so static calls reach
    /// the first object.
    /// </summary>
    public static UIManager instance;

    FreeBuffTimeCtrl buffCoinCtrl;
    CollectionManager collectMgr;
    Animator lobbyAnim;
    MobCollectionSpawnCtrl spawn;
   
    public bool isLobby;
    public bool isShop;
    /// <summary>
    /// Set true by OnReStart and cleared by StandBy once the reloaded game is ready, or by
    /// SettingsUiManager.
    /// </summary>
    public bool isReStart;

    /// <summary>
    /// Gem price stored by OnPackPurchaseMessage, then charged and matched to a reward in
    /// OnPackPurchase.
    /// </summary>
    int packagePrice;
    /// <summary>
    /// Package popup page. The arrows keep it between 0 and 4, and it returns to 0 whenever a
    /// package popup opens or is closed.
    /// </summary>
    int packageArrowNum;
    /// <summary>
    /// Stat name stored by OnLobbyUpgrade ("Health", "Attack" or "Critical") and reused by the plus
    /// buttons and OnUpgradeStat.
    /// </summary>
    string upgradeType;

    /// <summary>
    /// Contents chosen by OnJewelPackagePurchaseSuccess and credited later by
    /// OnJewelPackagePurchaseOk; the values stay in these fields until the next tier is chosen.
    /// </summary>
    public int jewelPackCoin;
    public int jewelPackJewel;
    public int jewelPackMeat;

    // 싱글톤
    void Awake()
    {
        // 매니저 최초 할당
        if (instance == null)
        {
            instance = this;
        }
        // 이미 매니저가 할당되어있다면 오브젝트 파괴
        else
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate out of DontDestroyOnLoad while it is being
            // destroyed.
            return;
        }
        // Survives scene loads, so the Invoke calls scheduled before a LoadScene still fire
        // afterwards.
        DontDestroyOnLoad(gameObject);
    }

    // 설정창 UIManager
    public void SettingsUiManager()
    {
        // Enters the lobby state, rebinds the scene references, shows the payment bar and starts
        // the Escape watcher, which runs while GameManager.isGameOn is true.
        isReStart = false;
        isLobby = true;
        isSetUIManager();
        // The payment bar is shown or hidden by setting isOn and isOff as an opposite pair.
        PaymentCtrl.instance.anim.SetBool("isOn", true);
        PaymentCtrl.instance.anim.SetBool("isOff", false);
        StartCoroutine(OnExitCheck());
    }

    // UIManager 재설정
    public void isSetUIManager()
    {
        // Each lookup targets objects of the loaded lobby scene; GameObject.Find returns null for
        // a missing name, and the chained GetComponent then throws.
        collectMgr           = CollectionManager.instance;
        buffCoinCtrl         = GameObject.Find("btnBuffCoin").GetComponent<FreeBuffTimeCtrl>();
        lobbyAnim            = GameObject.FindGameObjectWithTag("UI_LOBBY").GetComponent<Animator>();
        spawn                = GameObject.Find("collectionMobSpawn").GetComponent<MobCollectionSpawnCtrl>();
        
        lobbyAnim.SetTrigger("isMainIdle");

        // IsFirst equal to 1 opens the first-run tutorial; OnReadTutorial saves the flag while it
        // is still 1.
        if(DataManager.instance.myAssets.IsFirst == 1)
        {
            IsFirstCheck();
        }
    }

    // 첫화면 튜토리얼 활성화
    void IsFirstCheck()
    {
        PopupUICtrl.instance.anim.SetTrigger("isFirst");
        PopupUICtrl.instance.anim.SetTrigger("isFirstIdle");
    }

    // 튜토리얼 읽은후 화면 넘어가기
    public void OnReadTutorial()
    {
        PopupUICtrl.instance.IsFirstToggleCheck(true);

        // Only a first-run player saves the flag here; if that player already has StageClear above
        // 0, NoviceEscape is also called.
        if (DataManager.instance.myAssets.IsFirst == 1)
        {
            DataManager.instance.SaveUserIsFirst();

            if (DataManager.instance.myAssets.StageClear > 0)
            {
                GPG_Manger.instance.NoviceEscape();
            }
        }
    }

    // 종료버튼 체크
    IEnumerator OnExitCheck()
    {
        // Polls about every 0.01 seconds. Holding Escape sets the exit bool on each pass, and
        // OnAcquireBtnX clears it again.
        while (GameManager.instance.isGameOn)
        {
            if(Input.GetKey(KeyCode.Escape))
            {
                popupAcquireCtrl.instance.anim.SetBool("isExit", true);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    // 게임시작 시 보상현황, 스테이지 클리어 여부에 따른 메시지 출력
    public void OnStartPopup()
    {
        SoundManager.instance.OnSliderAudioPlay();
        // Meat is the entry cost of a run. With at least one, the start popup and stage check
        // open; with none, the meat popup opens. Nothing is spent here.
        int meatCount = PaymentManager.instance.totalSaveMeat;

        if(meatCount > 0)
        {
            PopupUICtrl.instance.anim.SetTrigger("isStart");
            PopupUICtrl.instance.StartStageCheck();

            
        }

        else
        {
            PopupUICtrl.instance.anim.SetTrigger("isMeat");
        }
    }

    // 게임 시작버튼 객체 살림
    public void OnStartBtn()
    {
        PopupUICtrl.instance.stageCheck = false;
        
        TotalScoreManager.instance.TotalScoreReset();
        // Spends one meat; this method makes no count check of its own.
        PaymentManager.instance.MeatCountDown(1);
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
        PaymentCtrl.instance.anim.SetBool("isOff", true);
        PaymentCtrl.instance.anim.SetBool("isOn", false);

        // 인게임 씬 Load
        SceneManager.LoadScene("IntroScene");

        // 인게임 배경음악 출력
        SoundManager.instance.InGameIntroAudioPlay();
        // The intro scene shows for 5 seconds before StartGame loads the game scene; this works
        // because the object persists through the load.
        Invoke("StartGame", 5f);
    }
    public void StartGame()
    {
        // After the load, StandBy waits half a second so the new scene's objects exist before
        // GameManager.GameStandBy runs.
        SceneManager.LoadScene("Ingame");
        SoundManager.instance.InGameSound();

        // UI 방해 막기 위해 OnStart 실행
        Invoke("StandBy", 0.5f);
    }
    // 리스타트 버튼
    public void OnReStart()
    {
        isReStart = true;
        TotalScoreManager.instance.TotalScoreReset();

        int meatCount = PaymentManager.instance.totalSaveMeat;

        // With meat left, restart spends one, unpauses time, clears the popup and upgrade bools,
        // and reloads the game scene, with StandBy running one second later. With no meat, it goes
        // home and shows the meat popup.
        if (meatCount > 0)
        {
            PaymentManager.instance.MeatCountDown(1);
            Time.timeScale = 1f;
            PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
            PaymentCtrl.instance.anim.SetBool("isOff", true);
            PaymentCtrl.instance.anim.SetBool("isOn", false);
            PopupUICtrl.instance.anim.SetBool("isUpgradeFail", false);
            PopupUICtrl.instance.anim.SetBool("isUpgradeClear", false);
            SceneManager.LoadScene("Ingame");
            SoundManager.instance.InGameSound();
            Invoke("StandBy", 1f);
        }

        else
        {
            OnInGameHome();
            PopupUICtrl.instance.anim.SetTrigger("isMeat");
        }

        // 강화 체크
        GameManager.instance.isUpgrade = false;
    }
    public void StandBy()
    {
        // Ends the restart window by clearing isReStart after the game is put on standby.
        GameManager.instance.GameStandBy();
        isReStart = false;
    }
    // 상점 버튼
    public void OnShopBtn()
    {
        isShop = true;
        // Looked up again because the stored animator may belong to a lobby scene that has since
        // been unloaded.
        lobbyAnim = GameObject.FindGameObjectWithTag("UI_LOBBY").GetComponent<Animator>();

        lobbyAnim.SetTrigger("isShop");
        lobbyAnim.SetTrigger("isShopIdle");
        CharacterSelectCtrl.instance.CharacterSelectStart();
        CharacterSelectCtrl.instance.ShowCharacterWindow();
    }

    /// <summary>
    /// 인게임 홈
    /// </summary>
    public void OnHomeBtn()
    {
        // Uses the lobbyAnim stored by OnShopBtn or isSetUIManager; it is not looked up here.
        CharacterSelectCtrl.instance.CharacterPossessionCheck();
        CharacterSelectCtrl.instance.CharacterSelectStop();
        lobbyAnim.SetTrigger("isMain");
        lobbyAnim.SetTrigger("isMainIdle");
    }

    /// <summary>
    /// 인게임 홈버튼
    /// </summary>

    public void OnInGameHome()
    {
        // The time scale is reset first because home can be pressed while OnPause has frozen time
        // at 0.
        Time.timeScale = 1f;
        // OnUpgrade sets isUpgrade and shows the payment bar; in that case the isOff trigger is
        // skipped.
        if (!GameManager.instance.isUpgrade)
        {
            PaymentCtrl.instance.anim.SetTrigger("isOff");
        }
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");   //강화 팝업 창 닫기
        PopupUICtrl.instance.anim.SetBool("isUpgradeFail", false);
        PopupUICtrl.instance.anim.SetBool("isUpgradeClear", false);
        InGameUICtrl.instance.OffGameUiSettings();        //환경 설정창 열려 있으면 닫기
        PaymentCtrl.instance.anim.SetBool("isOn", true);
        PaymentCtrl.instance.anim.SetBool("isOff", false);

        SoundManager.instance.TitleBackgroundMusicStart();  //로비 배경 음악 시작.
        GameManager.instance.InGameHomeReset();             //씬을 불러오기 전에 리셋 사항들을 실행.

        SceneManager.LoadScene("Lobby");     //로비 불러오기

        instance.isLobby = true;
        
        // idle 상태일 시 5초 동안 player 움직임 출력 해결방법.
        Invoke("LobbyMainIdleAnim", 1f);
    }
    void LobbyMainIdleAnim()
    {
        // Runs one second after the lobby load, so the tag lookup finds the new lobby's animator.
        lobbyAnim = GameObject.FindGameObjectWithTag("UI_LOBBY").GetComponent<Animator>();
        lobbyAnim.SetTrigger("isMainIdle");
    }

    /// <summary>
    /// 인게임 X버튼
    /// </summary>
    public void OnBtnX()
    {
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
        // Clears the drag flag so a drag that was open when the popup closed does not carry over.
        PopupUICtrl.instance.isDragging = false;
        // 게임 플레이 화면일 때 popupUI 닫고 재게
        if (SceneManager.GetActiveScene().name == "Ingame")
        {
            PopupUICtrl.instance.anim.SetTrigger("isPauseOff");
            Time.timeScale = 1f;
        }
    }

    // 환경 설정 X버튼
    public void OnBtxXSettings()
    {
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
        // Closing settings ends the setting mode and saves the audio levels before the optional
        // resume below.
        SoundManager.instance.isSetting = false;
        SoundManager.instance.SaveAudioPrefabs();

        // 게임 플레이 화면일 때 popupUI 닫고 재게
        if (SceneManager.GetActiveScene().name == "Ingame")
        {
            PopupUICtrl.instance.anim.SetTrigger("isPauseOff");
            Time.timeScale = 1f;
        }
    }

    // 결제 및 광고보기 X버튼
    public void OnAcquireBtnX()
    {
        // Resets the page to 0 and writes it to both the coin and jewel page ints, so the next
        // package popup starts on its first page.
        packageArrowNum = 0;
        popupAcquireCtrl.instance.isPackCoin = false;
        popupAcquireCtrl.instance.isPackJewel = false;
        popupAcquireCtrl.instance.anim.SetBool("isExit", false);
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
        popupAcquireCtrl.instance.anim.SetInteger("isPackCoin", packageArrowNum);
        popupAcquireCtrl.instance.anim.SetInteger("isPackJewel", packageArrowNum);
    }

    // 업적 popup 활성화
    public void OnAchievement()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isAchiev");
        QuestManager.instance.QuestCompleteCheck();
        QuestAlarmCtrl.instance.OnAchievementButtonClick();
    }

    // 업적 popup 보상버튼
    public void OnQuestReward(int number)
    {
        SoundManager.instance.OnSliderAudioPlay();
        popupAcquireCtrl.instance.anim.SetTrigger("isQuestReward");
        popupAcquireCtrl.instance.OnQuestRewardPopup(number);
        SoundManager.instance.OnRewardAudioCtrl();
    }

    // 크래딧
    public void OnCredit()
    {
        GPG_Manger.instance.HiddenAchievementFirstCredit();
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isCredit");
    }

    // 도움말
    public void OnHelp()
    {   
        if(DataManager.instance.myAssets.IsFirst == 1)
        {
            PopupUICtrl.instance.IsFirstToggleCheck(false);
        }

        else
        {
            PopupUICtrl.instance.IsFirstToggleCheck(true);
        }
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isHelp");
    }

    // 플레이스토어
    public void OnPlayStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.EvreTra.CutMasterV0");
        GPG_Manger.instance.HiddenAchievementLike();
    }

    // 세링창
    public void OnSetting()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isSetting");
        PopupUICtrl.instance.anim.SetTrigger("isSettingIdle");

        PopupUICtrl.instance.SoundVolumCtrl();
        SoundManager.instance.AllSfxEffectCheck();

        OnGGLogCheck();
    }

    // 코인부족
    public void OnNotEnouhCoin()
    {
        SoundManager.instance.OnSliderAudioPlay();
        popupAcquireCtrl.instance.anim.SetTrigger("isNcoin");
    }
    // 결재되었습니다.
    public void OnUsePaySuccess()
    {
        SoundManager.instance.OnSliderAudioPlay();
        popupAcquireCtrl.instance.anim.SetTrigger("isUsePaySuccess");
    }

    // 캐릭터 제작
    public void OnUseCoin()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.CharacterPurchase();
        PopupUICtrl.instance.anim.SetTrigger("isUseCoin");
    }

    // 코인 패키지 열기
    public void OnCoinPackage()
    {
        SoundManager.instance.OnSliderAudioPlay();
        // Only one package kind is flagged at a time; OnJewelPackage sets the opposite pair.
        popupAcquireCtrl.instance.isPackCoin = true;
        popupAcquireCtrl.instance.isPackJewel = false;
        packageArrowNum = 0;
        popupAcquireCtrl.instance.anim.SetTrigger("isCoinPackage");
        popupAcquireCtrl.instance.anim.SetInteger("isPackCoin", packageArrowNum);
        popupAcquireCtrl.instance.anim.SetInteger("isPackJewel", packageArrowNum);

        // The agreement state is reset each time the package popup opens or changes page.
        popupAcquireCtrl.instance.ResetAgreement();
    }

    // 젬 패키지 열기
    public void OnJewelPackage()
    {
        SoundManager.instance.OnSliderAudioPlay();
        popupAcquireCtrl.instance.isPackCoin = false;
        popupAcquireCtrl.instance.isPackJewel = true;
        packageArrowNum = 0;
        popupAcquireCtrl.instance.anim.SetTrigger("isJewelPackage");

        popupAcquireCtrl.instance.anim.SetInteger("isPackCoin", packageArrowNum);
        popupAcquireCtrl.instance.anim.SetInteger("isPackJewel", packageArrowNum);

        popupAcquireCtrl.instance.ResetAgreement();
    }

    // 패키지 우측 이동버튼
    public void OnPackRightArrow(int type)
    {
        // The page stops at 4 going right and at 0 going left, so pressing right on page 4 leaves
        // it at 4. Type 0 drives the coin pages and type 1 the jewel pages. Any other type updates
        // no animator int but still resets the agreement.
        if (packageArrowNum < 4)
        {
            packageArrowNum += 1;
        }

        if (type == 0)
        {
            popupAcquireCtrl.instance.anim.SetInteger("isPackCoin", packageArrowNum);
        }
        else if (type == 1)
        {
            popupAcquireCtrl.instance.anim.SetInteger("isPackJewel", packageArrowNum);
        }

        popupAcquireCtrl.instance.ResetAgreement();
    }

    // 패키지 좌측 이동버튼
    public void OnPackLeftArrow(int type)
    {
        if (packageArrowNum > 0)
        {
            packageArrowNum -= 1;
        }
        
        if (type == 0)
        {
            popupAcquireCtrl.instance.anim.SetInteger("isPackCoin", packageArrowNum);
        }
        else if(type == 1)
        {
            popupAcquireCtrl.instance.anim.SetInteger("isPackJewel", packageArrowNum);
        }

        popupAcquireCtrl.instance.ResetAgreement();
    }

    // 패키지 구매 메시지
    public void OnPackPurchaseMessage(int price)
    {
        // The price is kept so OnPackPurchase can charge it after the confirmation popup.
        packagePrice = price;
        SoundManager.instance.OnSliderAudioPlay();
        popupAcquireCtrl.instance.PackagePrice(price);
        popupAcquireCtrl.instance.anim.SetTrigger("isPackPurchase");
    }

    public void OnPackPurchaseInApp(string ID)
    {
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
        InAppPurchaser.instance.BuyProductID(ID);
    }

    public void OnJewelPackagePurchaseSuccess(int type)
    {
        // The type picks one of five tiers, 0 to 4; type 2, for example, gives 4,500,000 coins,
        // 500 jewels and 15 meat. Any other value leaves the previous tier's numbers in the fields
        // and shows them.
        if(type == 0)
        {
            instance.jewelPackCoin = 330000;
            instance.jewelPackJewel = 100;
            instance.jewelPackMeat = 5;
        }

        else if (type == 1)
        {
            instance.jewelPackCoin = 550000;
            instance.jewelPackJewel = 200;
            instance.jewelPackMeat = 15;
        }

        else if (type == 2)
        {
            instance.jewelPackCoin = 4500000;
            instance.jewelPackJewel = 500;
            instance.jewelPackMeat = 15;
        }

        else if (type == 3)
        {
            instance.jewelPackCoin = 10000000;
            instance.jewelPackJewel = 800;
            instance.jewelPackMeat = 15;
        }

        else if (type == 4)
        {
            instance.jewelPackCoin = 20000000;
            instance.jewelPackJewel = 1500;
            instance.jewelPackMeat = 15;
        }

        popupAcquireCtrl.instance.jewelPackPurchaseInfo(instance.jewelPackCoin, instance.jewelPackJewel, instance.jewelPackMeat);
        popupAcquireCtrl.instance.anim.SetTrigger("isPurchaseSuccess");
        SoundManager.instance.OnRewardAudioCtrl();
    }

    public void OnJewelPackagePurchaseOk()
    {
        // Credits the values last stored by OnJewelPackagePurchaseSuccess; the fields are not
        // cleared here.
        PaymentManager.instance.CoinCountSave(instance.jewelPackCoin);
        PaymentManager.instance.JewelCountSave(instance.jewelPackJewel);
        PaymentManager.instance.MeatCountSave(instance.jewelPackMeat);
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
    }

    // 젬으로 패키지 결제버튼
    public void OnPackPurchase()
    {
        SoundManager.instance.OnSliderAudioPlay();
        // Passing the price as a negative amount takes the gems. A price of 100 gives 400,000
        // coins; 200 gives 1,500,000 coins and 5 meat; any other price gives 5,000,000 coins and
        // 15 meat.
        if (PaymentManager.instance.totalSaveJewel >= packagePrice)
        {
            PaymentManager.instance.JewelCountSave(-packagePrice);

            // 임시 젬 결재
            if (packagePrice == 100)
            {
                PaymentManager.instance.CoinCountSave(400000);
            }

            else if (packagePrice == 200)
            {
                PaymentManager.instance.CoinCountSave(1500000);
                PaymentManager.instance.MeatCountSave(5);
            }

            else
            {
                PaymentManager.instance.CoinCountSave(5000000);
                PaymentManager.instance.MeatCountSave(15);
            }

            OnUsePaySuccess();
            SoundManager.instance.UsePaymentAudioCtrl(0);
        }

        else
        {
            OnNotEnouhCoin();
        }

        // The popup returns to idle whether or not the purchase went through.
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
    }

    public void OnMeatInfoButton()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isMeat");
    }

    public void OnExit()
    {
        SoundManager.instance.OnSliderAudioPlay();
        Application.Quit();
    }

    public void OnPause()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isPause");
        // Time scale 0 freezes scaled time. OnResume, OnBtnX in Ingame, OnReStart and OnInGameHome
        // set it back to 1.
        Time.timeScale = 0f;
    }

    public void OnResume()
    {
        Time.timeScale = 1f;

        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
        PopupUICtrl.instance.anim.SetTrigger("isPauseOff");
    }

    public void OnResult()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.ResultWaveCheck();
        PopupUICtrl.instance.CharacterUpgradeInfo();   //현재 돈으로 강화가능한 애들임.
        PopupUICtrl.instance.anim.SetTrigger("isResult");
    }
    
    // 결과 팝업창에서의 다음 스테이지 버튼.
    public void OnNextStage()
    {
        GameManager.instance.isUpgrade = false;
        PaymentCtrl.instance.anim.SetBool("isOff", true);
        PaymentCtrl.instance.anim.SetBool("isOn", false);
        PopupUICtrl.instance.anim.SetBool("isUpgradeFail", false);
        PopupUICtrl.instance.anim.SetBool("isUpgradeClear", false);
        GameManager.instance.StageWaveCheck();
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");

        // Delay before the wave message: 4 s after a boss stage, 5 s after a stage clear,
        // otherwise 1 s. BossStage wins if both flags are set, and no message is scheduled once
        // all stages are cleared.
        float messageDelay = 0f;
        if (GameManager.instance.BossStage)
        {
            messageDelay = 4f;
        }
        else if (GameManager.instance.stageClear)
        {
            messageDelay = 5f;
        }
        else
        {
            messageDelay = 1f;
        }

        if (!GameManager.instance.allStageClear)
        {
            Invoke("WaveStartMessage", messageDelay);
        }
        // The coin total shown by the result popup starts from zero for the next stage.
        PopupUICtrl.instance.coin = 0;
    }
    void WaveStartMessage()
    {
        StagePopupCtrl.instance.WaveStartMessage();
    }

    // 컬렉션 버튼
    public void OnCollection()
    {       
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isCollection");
        QuestAlarmCtrl.instance.OnCollectionButtonClick();
    }

    // 컬렉션 저장
    public void OnCollectionRewardButton(string monster)
    {
        SoundManager.instance.OnSliderAudioPlay();
        // collectMgr is assigned only in isSetUIManager, so that method must have run first.
        collectMgr.CollectionReward(monster);
        popupAcquireCtrl.instance.anim.SetTrigger("isCollect");
        popupAcquireCtrl.instance.anim.SetTrigger("isCollectIdle");
        SoundManager.instance.OnRewardAudioCtrl();
    }

    // 컬렉션 확인버튼
    public void OnCollectionOkButton()
    {
        // Looked up again because the spawner belongs to the current scene.
        spawn = GameObject.Find("collectionMobSpawn").GetComponent<MobCollectionSpawnCtrl>();
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
        spawn.CollectionMobDestroy();
    }

    // 광고보기 메시지 팝업 활성화
    public void WatchVideoCheck(int type)
    {
        SoundManager.instance.OnSliderAudioPlay();
        // Stores the reward type on ADSManager and uses the same type to pick the popup text.
        ADSManager.instance.ADSRewardType = type;
        popupAcquireCtrl.instance.ADSPopupTextCheck(type);
        popupAcquireCtrl.instance.anim.SetTrigger("isADS");
    }

    // 광고버튼
    public void OnADSShow()
    {
        ADSManager.instance.OnBtnViewClicked();
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
    }

    // 코인버프 타임 시작
    public void OnBuffCoinStart()
    {
        // buffCoinCtrl comes from isSetUIManager and refers to the lobby's coin buff button.
        buffCoinCtrl.StartCoinBuff();
    }

    // 젬 버튼
    public void OnFreeJewelPopup()
    {
        SoundManager.instance.OnSliderAudioPlay();
        PopupUICtrl.instance.anim.SetTrigger("isFreeJewel");
        SoundManager.instance.OnRewardAudioCtrl();
        PopupUICtrl.instance.OnFreeJewel();
    }

    // 젬 보기
    public void OnFreeJewelStart()
    {
        PaymentManager.instance.FreeJewelSave();
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
    }

    // 룰렛
    public void OnFreeRoulettePopup()
    {
        SoundManager.instance.OnRouletteAudioLoop();
        PopupUICtrl.instance.anim.SetTrigger("isRoulette");

        // The argument passed is the inverse of DateTimeManager.freeRoulette.
        if (DateTimeManager.instance.freeRoulette)
        {
            PopupUICtrl.instance.ObjRouletteCheck(false);
        }
        else
        {
            PopupUICtrl.instance.ObjRouletteCheck(true);
        }
    }

    // 무료룰렛하기
    public void OnFreeRouletteStart()
    {
        DateTimeManager.instance.FreeRouletteStart();
        FreeRouletteCtrl.instance.RouletteStart();
        SoundManager.instance.OnRouletteAudioAction();
        PopupUICtrl.instance.ObjRouletteCheck(true);
        PopupUICtrl.instance.ButtonRouletteCheck(true);
    }

    // 젬으로 룰렛
    public void OnJewelRouletteStart()
    {
        // A gem spin costs 5 gems; with fewer, the not-enough popup opens and nothing is spent.
        if (PaymentManager.instance.totalSaveJewel >= 5)
        {
            PaymentManager.instance.JewelCountSave(-5);
            FreeRouletteCtrl.instance.RouletteStart();
            SoundManager.instance.OnRouletteAudioAction();
            PopupUICtrl.instance.ObjRouletteCheck(true);
            PopupUICtrl.instance.ButtonRouletteCheck(true);
        }

        else
        {
            OnNotEnouhCoin();
        }
    }

    // 룰렛 보상이 나올 팝업창
    public void OnRouletteResult()
    {
        popupAcquireCtrl.instance.anim.SetTrigger("isRouletteResult");
        
        SoundManager.instance.OnRewardAudioCtrl();
        SoundManager.instance.OnRouletteAudioLoop();
    }

    public void OnRouletteRewardOk()
    {
        // A rouletteType of 0 pays coins, 1 pays jewels and 2 pays meat, each in the amount
        // roulettReward. Other values pay nothing but still reset the result and close the popup.
        int rewardType = popupAcquireCtrl.instance.rouletteType;
        if (rewardType == 0)
        {
            PaymentManager.instance.CoinCountSave(popupAcquireCtrl.instance.roulettReward);
        }

        else if (rewardType == 1)
        {
            PaymentManager.instance.JewelCountSave(popupAcquireCtrl.instance.roulettReward);
        }

        else if (rewardType == 2)
        {
            PaymentManager.instance.MeatCountSave(popupAcquireCtrl.instance.roulettReward);
        }

        popupAcquireCtrl.instance.OnRouletteResultResetOK();

        // 버튼오브젝트 비활성화
        PopupUICtrl.instance.ButtonRouletteCheck(false);
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
    }

    public void OffRoulette()
    {
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
        SoundManager.instance.DestroyRouletteLoopAudio();
    }

    // 로비 캐릭터 강화 버튼
    public void OnLobbyUpgrade(string type)
    {
        SoundManager.instance.OnSliderAudioPlay();
        PaymentManager.instance.UpgradeCharacterCheck(type);
        upgradeType = type;
        // Maps the stat name to the popup index: Health is 0, Attack 1 and Critical 2; an unknown
        // name falls back to 0.
        int typeNum = 0;

        if(upgradeType == "Health")
        {
            typeNum = 0;
        }

        else if (upgradeType == "Attack")
        {
            typeNum = 1;
        }

        else if (upgradeType == "Critical")
        {
            typeNum = 2;
        }

        popupAcquireCtrl.instance.OnUpgradePopup(typeNum);
        // OnUseCoinUpgrade runs last, setting the upgrade count to 1 and opening the upgrade
        // popup.
        OnUseCoinUpgrade();
    }

    // 인게임 강화 버튼 (승리-패배)
    public void OnUpgrade()
    {
        GameManager.instance.isUpgrade = true;
        PaymentCtrl.instance.anim.SetBool("isOn", true);
        PaymentCtrl.instance.anim.SetBool("isOff", false);
        // waveFail is checked before waveClear; if neither is set, the upgrade bools stay
        // unchanged.
        if (GameManager.instance.waveFail)
        {
            PopupUICtrl.instance.anim.SetBool("isUpgradeFail", true);
            PopupUICtrl.instance.anim.SetBool("isUpgradeClear", false);
        }

        else if (GameManager.instance.waveClear)
        {
            PopupUICtrl.instance.anim.SetBool("isUpgradeFail", false);
            PopupUICtrl.instance.anim.SetBool("isUpgradeClear", true);
        }
    }

    // 강화창의 사용 코인버튼 1회
    // 다른 버튼이 눌리면 회수는 1로 갱신함.
    public void OnUseCoinUpgrade()
    {
        SoundManager.instance.OnSliderAudioPlay();
        // Each fresh opening of the upgrade popup starts the count at 1.
        PaymentManager.instance.upgradeCount = 1;
        popupAcquireCtrl.instance.anim.SetTrigger("isUseCoinUpgrade");
    }

    // +10, +50버튼
    public void OnUpgradePlusUp(int type)
    {
        // The +10 and +50 steps land on round numbers from the start value: from 1, +10 gives 10
        // and +50 gives 50; from 10, +10 gives 20. Type 0 means +10 and any other value +50.
        if (type == 0)
        {
            if(PaymentManager.instance.upgradeCount == 1)
            {
                PaymentManager.instance.upgradeCount += 9;
            }

            else
            {
            PaymentManager.instance.upgradeCount += 10;
            }

            // Same stat-to-index mapping as OnLobbyUpgrade, so the popup refreshes with the new
            // count.
            int typeNum = 0;

            if (upgradeType == "Health")
            {
                typeNum = 0;
            }

            else if (upgradeType == "Attack")
            {
                typeNum = 1;
            }

            else if (upgradeType == "Critical")
            {
                typeNum = 2;
            }

            popupAcquireCtrl.instance.OnUpgradePopup(typeNum);
        }

        else
        {
            if (PaymentManager.instance.upgradeCount == 1)
            {
                PaymentManager.instance.upgradeCount += 49;
            }

            else
            {
                PaymentManager.instance.upgradeCount += 50;
            }

            int typeNum = 0;

            if (upgradeType == "Health")
            {
                typeNum = 0;
            }

            else if (upgradeType == "Attack")
            {
                typeNum = 1;
            }

            else if (upgradeType == "Critical")
            {
                typeNum = 2;
            }

            popupAcquireCtrl.instance.OnUpgradePopup(typeNum);
        }
    }

    // +버튼
    public void OnUpgradePlus()
    {
        // Adds exactly one, so from 10 the count becomes 11, and a following +10 gives 21.
        PaymentManager.instance.upgradeCount ++;
        int typeNum = 0;

        if (upgradeType == "Health")
        {
            typeNum = 0;
        }

        else if (upgradeType == "Attack")
        {
            typeNum = 1;
        }

        else if (upgradeType == "Critical")
        {
            typeNum = 2;
        }

        popupAcquireCtrl.instance.OnUpgradePopup(typeNum);
    }

    // 강화버튼
    public void OnUpgradeStat()
    {
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
        popupAcquireCtrl.instance.UpgradeImageTypeReset();
        // Upgrades the stat stored in upgradeType before EnchantReset runs; cancelling only calls
        // EnchantReset.
        PaymentManager.instance.UpgradeCharacter(upgradeType);
        PaymentManager.instance.EnchantReset();
    }

    // 취소버튼
    public void OnUpgradeCancel()
    {
        popupAcquireCtrl.instance.anim.SetTrigger("isIdle");
        PaymentManager.instance.EnchantReset();
    }

    // 젬으로 구매가능.
    public void OnUsePurchaseCharacter()
    {
        PaymentManager.instance.UseMyCharacterPurchase();
        PopupUICtrl.instance.anim.SetTrigger("isPopupFalse");
    }

    public void OnGGLogCheck()
    {
        // Called from OnSetting so the settings popup reflects the current sign-in state.
        PopupUICtrl.instance.GoogleLoginCheck();
    }

    public void OnSignOut()
    {
        GPG_Manger.instance.SingOutStart();
    }

    public void OnSignIn()
    {
        GPG_Manger.instance.Login();
    }
}
