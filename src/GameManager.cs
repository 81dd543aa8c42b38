using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton for the game's flow: lobby entry, stage stand-by, waves, clear and fail.
/// A stage has 3 normal waves, then the boss wave on a boss stage, then a bonus wave; the bonus
/// wave's end clears the stage. In-game parts are found again after each Ingame load.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public delegate void StageClearHandler();
    public static event StageClearHandler OnStageClear;
    public static event StageClearHandler OnStageFail;

    public bool isGameOn = true;
    public int stageNum;
    // Stages 0 to 7; each boss stage matches MonsterPool.bossCnt (8 by default, 9 at 5, 10 at 7).
    public int PencilBossStageCount = 3;
    public int EraserBossStageCount = 5;
    public int WasteBossStageCount = 7;
    public int waveStep = 1;

    public bool waveState;
    public bool BossStage;
    public bool BonusStage;
    public bool BossStageClear;
    public bool BonusStageClear;
    public bool stageClear;
    public bool specialStageClear;
    public bool allStageClear;
    public bool waveClear;
    public bool waveFail;
    public bool timeOver;
    public bool mobKillMax;
    public bool isBossDie;
    public bool playerDie;
    public bool isCamFollwing;
    public bool isUpgrade;
    public int rewardCoin;

    int lastStage = 7;
    // DateTimeManager saves its countdowns on pause and quit only once they are set.
    public bool isDateTimeSet;
    bool isFirstDie = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // 로비가 로드되면 로비 설정, 데이터 로드 후 최초 1회 시간 설정
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "Lobby")
            return;

        UIManager.instance.SettingsUiManager();
        if (!isDateTimeSet && DataManager.instance.OnJsonLoad)
        {
            isDateTimeSet = true;
            DateTimeManager.instance.SettingDateTimeManager();
        }
    }

    /// <summary>
    /// Runs once the Ingame scene's objects exist (start and restart): resets the flow and readies
    /// the parts that live for the whole scene, then shows the first wave's banner.
    /// </summary>
    public void GameStandBy()
    {
        StopAllCoroutines();
        waveState = BossStage = BonusStage = BossStageClear = BonusStageClear = specialStageClear = allStageClear = false;
        waveClear = waveFail = timeOver = mobKillMax = isBossDie = playerDie = false;
        waveStep = 1;
        stageClear = true;
        isCamFollwing = true;
        MonsterPool.instance.blackSpawn = true;
        PopupUICtrl.instance.coin = 0;

        GameObject.FindWithTag("MainCamera").GetComponent<FollowingCamera>().FollowCamStandBy();
        EffectManager.instance.ComboEffectStanby();
        InGameUICtrl.instance.InGameUICharacterInfoCheck();
        BonusStagePool.instance.BonusPoolStanby();
        SoundManager.instance.TrapAudioSettings();
        StagePopupCtrl.instance.WaveStartMessage();
    }

    // 웨이브 시작 (StagePopupCtrl.OnClickWaveStart)
    public void StageReset()
    {
        if (waveState)
            return;

        waveState = true;
        waveClear = waveFail = timeOver = mobKillMax = isBossDie = playerDie = false;
        rewardCoin = 0;

        // The selected character's stats, again each wave so an upgrade from the results applies.
        GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>().UpgradeCharacterStatCheck();
        GameObject.Find("txtTimerNum").GetComponent<WaveTimerCtrl>().TimerStandBy();
        GameObject.Find("UI_Ingame").GetComponent<MobKillCountCtrl>().MonsterKillCntStandBy();
        GameObject.Find("ChrHpInfo").GetComponent<ChrHpInfo>().StandByChrHp();
        ComboText.instance.ComboTextStanby();
        EnergyBtnCtrl.instance.StandByEnergyBtn();
        TrapManager.instance.StanbyTrapSettings();

        // Named monsters join from the second normal wave.
        MonsterPool.instance.namedSpawn = waveStep > 1 && !BossStage && !BonusStage;
        MonsterPool.instance.MonsterCreateCheck();
        stageClear = false;

        GameObject.Find("BossManager").GetComponent<MobBossManager>().BossStageSettings();
        if (BonusStage)
        {
            BonusStagePool.instance.BonusStageStart();
        }
        StartCoroutine(WaveCheck());
    }

    IEnumerator WaveCheck()
    {
        while (waveState && !mobKillMax && !isBossDie && !timeOver && !playerDie)
        {
            yield return null;
        }
        // One more beat lets WaveTimerCtrl save the time left before the wave stops.
        yield return new WaitForSeconds(0.1f);

        // A bonus wave always ends at its time-out, which counts as its clear.
        if (waveState)
        {
            WaveEnd(mobKillMax || isBossDie || BonusStage);
        }
    }

    void WaveEnd(bool clear)
    {
        waveState = false;
        waveClear = clear;
        waveFail = !clear;

        ComboText.instance.ComboTextStop();
        EffectManager.instance.ResetEffectAllStop();
        GameObject.Find("ChrHpInfo").GetComponent<ChrHpInfo>().ChrHpReset();
        SoundManager.instance.StageResultAudioCtrl(clear ? 0 : 1);
        PopupUICtrl.instance.isBoss = BossStage;
        PopupUICtrl.instance.isBonus = BonusStage;

        if (clear)
        {
            StagePopupCtrl.instance.WaveClearMessage();
            if (BonusStage)
            {
                // The bonus wave ends the stage: the next stage (at most the last) is saved.
                BonusStageClear = true;
                DataManager.instance.SaveUserStageClear(Mathf.Min(stageNum + 1, lastStage));
            }
            else
            {
                rewardCoin = (stageNum + 1) * 100 * PaymentManager.instance.buffCoin;
                PaymentManager.instance.CoinCountSave(rewardCoin);
                if (BossStage)
                {
                    BossStageClear = true;
                    TotalScoreManager.instance.WaveBossClearScoreSave(waveStep);
                }
                else
                {
                    TotalScoreManager.instance.WaveClearScoreSave(waveStep);
                    waveStep++;
                }
            }
            if (OnStageClear != null) OnStageClear();
        }
        else
        {
            StagePopupCtrl.instance.WaveFailMessage();
            if (playerDie && isFirstDie)
            {
                isFirstDie = false;
                GPG_Manger.instance.HiddenAchievementIsFirstDie();
            }
            if (OnStageFail != null) OnStageFail();
        }
    }

    /// <summary>
    /// The results' "next": the next normal wave, the boss or bonus wave, or the next stage. Past
    /// the last stage it ends with the all-clear message. Only a cleared wave moves on.
    /// </summary>
    public void StageWaveCheck()
    {
        if (!waveClear)
            return;
        waveClear = false;

        if (BonusStage)
        {
            BonusStage = false;
            if (stageNum >= lastStage)
            {
                allStageClear = true;
                GPG_Manger.instance.SaveStageClear(stageNum);
                StagePopupCtrl.instance.AllClearMessage();
                return;
            }
            stageNum++;
            waveStep = 1;
            stageClear = true;
            MonsterPool.instance.PoolParentDestroyCheck();
            MonsterPool.instance.namedPools.Clear();
            BossStageClear = BonusStageClear = false;
            TrapManager.instance.ResetTrapFanSetting();
            SoundManager.instance.InGameSound();
            GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>().NewStageIntroAnimStart();
        }
        else if (BossStage || waveStep > 3)
        {
            if (!BossStage && (stageNum == PencilBossStageCount || stageNum == EraserBossStageCount || stageNum == WasteBossStageCount))
            {
                BossStage = true;
                GameObject.Find("BossManager").GetComponent<MobBossManager>().BossAppearSceneStart();
            }
            else
            {
                BossStage = false;
                BonusStage = true;
                StonePigCtrl.instance.StageClearStonePigSettings();
            }
        }
    }

    // 인게임에서 로비로 가기 전 리셋
    public void InGameHomeReset()
    {
        StopAllCoroutines();
        waveState = isCamFollwing = waveClear = waveFail = false;
        GameObject.FindWithTag("MainCamera").GetComponent<FollowingCamera>().FollowCamReset();
        EffectManager.instance.ResetEffectAllStop();
    }
}
