/*
 * Plays the stage popup animations for wave start, clear, fail and all-clear, and handles that
 * popup's buttons. WaveStartMessage reads GameManager's bonus and boss flags to pick the banner
 * text. A wave failure also asks ADSManager for an interstitial. Each button handler sets the
 * animator back to idle and then hands control to GameManager, UIManager and the other UI
 * singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class StagePopupCtrl : MonoBehaviour
{
    public static StagePopupCtrl instance;

    GameManager gameMgr;

    public Text waveTxt;
    public Image[] popupMessage;
    public Text txtStageNum;
    public Image decoRedLine;

    Animator anim;
    bool isDanger;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Cached in Start, so WaveStartMessage can only be used after Start has run.
        gameMgr = GameManager.instance;

        decoRedLine.enabled = true;
        txtStageNum.enabled = true;

        anim = GetComponent<Animator>();
    }

    public void WaveStartMessage()
    {
        // Bonus is checked before boss, so if both flags are set the bonus banner is shown.
        if (gameMgr.BonusStage)
        {
            decoRedLine.enabled = false;
            txtStageNum.enabled = false;
            waveTxt.text = "Bonus Wave!!";
        }
        else if (gameMgr.BossStage)
        {
            decoRedLine.enabled = false;
            txtStageNum.enabled = false;
            waveTxt.text = "Boss Wave!!";
        }
        else
        {
            decoRedLine.enabled = true;
            txtStageNum.enabled = true;
            waveTxt.text = "WAVE " + gameMgr.waveStep.ToString();
        }

        // stageNum counts from zero, so stageNum 0 shows "#1". The text is set even when the label
        // is hidden for bonus or boss waves.
        txtStageNum.text = "#" + (gameMgr.stageNum + 1).ToString();
        anim.SetTrigger("isStart");
    }

    public void WaveClearMessage()
    {
        anim.SetTrigger("isClear");
    }

    public void WaveFailMessage()
    {
        anim.SetTrigger("isFail");
        ADSManager.instance.GameOverADSShow();
    }
    public void OnClickWaveStart()
    {
        anim.SetTrigger("isIdle");
        GameManager.instance.StageReset();
        PaymentCtrl.instance.anim.SetBool("isOn", true);
        PaymentCtrl.instance.anim.SetBool("isOff", false);
        PopupUICtrl.instance.anim.SetTrigger("isPauseOff");
        InGameUICtrl.instance.OnInGameUiSetting();
    }
    public void OnClickResult()
    {
        anim.SetTrigger("isIdle");
        UIManager.instance.OnResult();
    }
    public void AllClearMessage()
    {
        anim.SetTrigger("isAllClear");
    }
    public void OnAllClearMessage()
    {
        anim.SetTrigger("isIdle");
        UIManager.instance.OnInGameHome();
    }
}
