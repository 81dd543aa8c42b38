/*
 * Drives the persistent popup UI. It reads state from PaymentManager, GameManager, DataManager,
 * SoundManager and TotalScoreManager, and writes it into the result screen, the character purchase
 * and upgrade panels, the options, the roulette buttons and the stage picker. Two coroutine loops
 * run here: one copies volume settings into SoundManager while isDragging is true, and one keeps
 * GameManager.stageNum equal to count while stageCheck is true. Only the first instance survives
 * scene loads; later copies destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupUICtrl : MonoBehaviour
{
    public static PopupUICtrl instance;

    PaymentManager paymentMgr;
    GameManager gameMgr;
    DataManager dataMgr;

    // 팝업창
    public Animator anim;

    // 구매 코인 or 다이아 정보
    public Text txtJewelCoin;

    // 사용 코인 or 다이아
    public Text txtUsePayChr;
    public Image[] imgUsePayIcon;


    #region 캐릭터 업그레이드 정보
    // 캐릭터 업그레이드 정보
    public Text txtHealth;
    public Text txtAttack;
    public Text txtCritical;

    // 인게임 캐릭터 업그레이드 정보
    public Text inTxtHealth;
    public Text inTxtAttack;
    public Text inTxtCritical;

    // 최대 업그레이드 값에 도달하면 업그레이드 버튼 꺼진다
    // (체력,공격력,치명타)버튼
    public Button[] btnUpgrade;

    // 슬라이더 성능 
    // -- 체력, 공격력, 치명타에 대한 성능 바 슬라이더
    public Slider hpSlider;
    public Slider attSlider;
    public Slider critSlider;

    // 인게임 슬라이더 성능 
    public Slider inHpSlider;
    public Slider inAttSlider;
    public Slider inCritSlider;
    #endregion

    // 캐릭터 슬라이더바 색 변경
    public Image imgHpBar;
    public Image imgAttBar;
    public Image imgCritBar;
    public Image[] imgUpgrade;

    #region 인게임 결과창 정보
    // 인게임 결과창 정보
    public Text txtWaveResult;
    public Text txtBestScore;
    public Text txtTotalScore;
    public Text txtRewardCoin;
    public Text txtStage;
    
    public bool isBoss;
    public bool isBonus;

    public int coin;
    #endregion

    #region 옵션 조절 및 설정
    // 옵션 슬라이더
    public Slider musicSlider;
    public Slider soundSlider;

    public Toggle musicToggle;
    public Toggle soundToggle;

    // 유저 첫 플레이 체크
    public Toggle UserIsFirst;

    //볼륨 체크 및 조절 => 슬라이더
    public bool isDragging;

    #endregion

    #region 프리룰렛(타이머), 젬룰렛(다이아)용
    // 룰렛버튼 온오프
    public GameObject[] btnRouletteObj;
    public Button[] btnRoulett;
    #endregion

    #region 스테이지 선택창
    // 숫자
    public Text txtStageCnt;

    // 화살표
    public GameObject[] btnStageArrow; 

    // 스테이지 체크
    public bool stageCheck;

    // 카운트
    public int count;
    #endregion


    // 구글
    public GameObject[] GGLog;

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

    // Start is called before the first frame update
    void Start()
    {
        paymentMgr = PaymentManager.instance;
        gameMgr = GameManager.instance;
        dataMgr  = DataManager.instance;

        // 세이브된 볼륨,잠금상태 불러오기
        soundSlider.value = SoundManager.instance.saveSoundVol;
        musicSlider.value = SoundManager.instance.saveMusicVol;
        soundToggle.isOn  = SoundManager.instance.isSfxMute;
        musicToggle.isOn  = SoundManager.instance.isBgmMute;

        // The free roulette object starts shown and the other starts hidden, the same layout that
        // ObjRouletteCheck(false) produces.
        btnRouletteObj[0].SetActive(true);
        btnRouletteObj[1].SetActive(false);

        // 프리룰렛 버튼으로 활성,비활성화
        btnRoulett[0] = btnRouletteObj[0].GetComponentInChildren<Button>();
        // Passing true lets the search reach btnRouletteObj[1], which was deactivated just above.
        // Index 2 of btnRoulett keeps its inspector value, and ButtonRouletteCheck needs it to
        // exist.
        btnRoulett[1] = btnRouletteObj[1].GetComponentInChildren<Button>(true);
        

        anim = GetComponent<Animator>();
    }
   
    /// <summary>
    /// 볼륨 및 뮤트 조절
    /// </summary>
    public void SoundVolumCtrl()
    {
        // Nothing in this class sets isDragging back to false. Each call also starts one more
        // copying loop.
        isDragging = true;

        StartCoroutine(StartSoundVolumCtrl());
    }

    IEnumerator StartSoundVolumCtrl()
    {
        while (isDragging)
        {
            // Slider and toggle values are written back on every pass, so SoundManager follows the
            // controls live.
            SoundManager.instance.saveSoundVol = soundSlider.value;
            SoundManager.instance.saveMusicVol = musicSlider.value;

            SoundManager.instance.isSfxMute = soundToggle.isOn;
            SoundManager.instance.isBgmMute = musicToggle.isOn;
            
            // 멈추지 않고 이전에 쓴 0.01초후 진행
            yield return WaitForUnscaledSeconds(0.01f);
        }
    }

    /// <summary>
    /// Time.timescale에 영향을 받지 않는 기다림 함수
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    IEnumerator WaitForUnscaledSeconds(float duration)
    {
        float currentTime = 0;
        // Time is added only after a frame has passed, so the wait always spans at least one
        // frame, even for 0.01 seconds.
        while (currentTime < duration)
        {
            yield return null;
            currentTime += Time.unscaledDeltaTime;
        }
    }


    // 출석체크 -> 다이아 설정
    public void OnFreeJewel()
    {
        // Shows the free jewel amount as a plain number, without the thousands separator.
        txtJewelCoin.text = paymentMgr.freeJewel.ToString();
    }



    // 인게임 베스트 체크
    public void ResultWaveCheck()
    {
        // A score equal to the best counts as a new best. The stage label below adds 1 to the
        // zero-based stageNum, so 2 shows "# 3".
        if (TotalScoreManager.instance.totalScore >= TotalScoreManager.instance.BestScore)
        {
            txtBestScore.text = "New Best : " + TotalScoreManager.instance.totalScore;
        }
        else
        {
            txtBestScore.text = "Best : " + TotalScoreManager.instance.BestScore;
        }

        // 그 스테이지를 보여줌
        txtStage.text = "# "+(gameMgr.stageNum + 1).ToString();


        // 보너스 / 보스 스테이지
        if (isBonus)
        {
            // isBonus and isBoss are one-shot flags: the branch that uses a flag also clears it.
            // Bonus results show 0 score and 0 coins.
            txtTotalScore.text = "0";
            txtRewardCoin.text = "0";
            txtWaveResult.text = "Bonus Wave!!";
            isBonus = false;
        }
        else if(isBoss)
        {
            txtTotalScore.text = "total : " + TotalScoreManager.instance.totalScore;
            // Boss and regular results show rewardCoin plus this class's coin field; for example,
            // 300 and 50 give 350.
            txtRewardCoin.text = (gameMgr.rewardCoin + coin).ToString();
            txtWaveResult.text = "Boss Wave!!";
            isBoss = false;
        }
        else
        {
            txtTotalScore.text = "total : " + TotalScoreManager.instance.totalScore;
            txtRewardCoin.text = (gameMgr.rewardCoin + coin).ToString();
            // A regular wave shows waveStep minus one, except that step 1 stays "Wave 1". So
            // waveStep 4 shows "Wave 3".
            if (gameMgr.waveStep == 1)
            {
                txtWaveResult.text = "Wave " + gameMgr.waveStep;
            }
            else
            {
                txtWaveResult.text = "Wave " + (gameMgr.waveStep - 1);
            }
        }
    }



    // 캐릭터를 구매 or 언락에 관련된 UI buyBtn , costText, caution
    public void CharacterPurchase()
    {
        int id = int.Parse(dataMgr.selectID);

        // The coin price takes priority over the jewel price. imgUsePayIcon[0] marks coins and [1]
        // marks jewels, and if both prices are 0 nothing changes.
        if (dataMgr.myChr[id].PriceCoin != 0)
        {
            txtUsePayChr.text = GetThousandCommaText(dataMgr.myChr[id].PriceCoin);
            imgUsePayIcon[0].enabled = true;
            imgUsePayIcon[1].enabled = false;
        }
        else if (dataMgr.myChr[id].PriceJewel != 0)
        {
            txtUsePayChr.text = GetThousandCommaText(dataMgr.myChr[id].PriceJewel);
            imgUsePayIcon[0].enabled = false;
            imgUsePayIcon[1].enabled = true;
        }
    }

    // 캐릭터 업그레이드 정보
    public void CharacterUpgradeInfo()
    {
        int id = int.Parse(dataMgr.selectID);

        int myHP = dataMgr.myChr[id].Health;
        int myMaxHP = dataMgr.myChr[id].MaxHealth;

        int myATT = dataMgr.myChr[id].Attack;
        int myMaxAtt = dataMgr.myChr[id].MaxAttack;

        int myCRIT = dataMgr.myChr[id].Critical;
        int myMaxCri = dataMgr.myChr[id].MaxCritical;

        // At or above its maximum, a stat's bar turns red, its upgrade image is greyed and its
        // button component is disabled. Below the maximum, all three are reset, so each call
        // reflects the current stats.
        if (myHP >= myMaxHP)
        {
            imgHpBar.color = Color.red;
            imgUpgrade[0].color = new Color(80 / 255f, 80 / 255f, 80 / 255f, 255f);
            btnUpgrade[0].enabled = false;
        }
        else
        {
            imgHpBar.color = Color.white;
            imgUpgrade[0].color = Color.white;
            btnUpgrade[0].enabled = true;
        }

        if (myATT >= myMaxAtt)
        {
            imgAttBar.color = Color.red;
            imgUpgrade[1].color = new Color(80 / 255f, 80 / 255f, 80 / 255f, 255f);
            btnUpgrade[1].enabled = false;
        }
        else
        {
            imgAttBar.color = Color.white;
            imgUpgrade[1].color = Color.white;
            btnUpgrade[1].enabled = true;
        }

        if (myCRIT >= myMaxCri)
        {
            imgCritBar.color = Color.red;
            imgUpgrade[2].color = new Color(80 / 255f, 80 / 255f, 80 / 255f, 255f);
            btnUpgrade[2].enabled = false;

        }
        else
        {
            imgCritBar.color = Color.white;
            imgUpgrade[2].color = Color.white;
            btnUpgrade[2].enabled = true;
        }

        txtHealth.text = myHP.ToString() + "/" + myMaxHP.ToString();
        txtAttack.text = myATT.ToString() + "/" + myMaxAtt.ToString();
        // Critical shows only its current value as a percentage, without its maximum.
        txtCritical.text = myCRIT.ToString() + "%";

        inTxtHealth.text = myHP.ToString() + "/" + myMaxHP.ToString();
        inTxtAttack.text = myATT.ToString() + "/" + myMaxAtt.ToString();
        inTxtCritical.text = myCRIT.ToString() + "%";

        // Each slider gets the current-to-maximum ratio, so health 30 of 120 sets 0.25. The shop
        // sliders and in-game sliders receive the same values.
        hpSlider.value = ((float)myHP / (float)myMaxHP);
        attSlider.value = ((float)myATT / (float)myMaxAtt);
        critSlider.value = ((float)myCRIT / (float)myMaxCri);

        inHpSlider.value = ((float)myHP / (float)myMaxHP);
        inAttSlider.value = ((float)myATT / (float)myMaxAtt);
        inCritSlider.value = ((float)myCRIT / (float)myMaxCri);
    }

    // UI코인값 ,붙이는 함수 Text & InputField
    public string GetThousandCommaText(int data)
    {
        // The "#,###" pattern gives an empty string for 0. CharacterPurchase calls this only for
        // nonzero prices.
        return string.Format("{0:#,###}", data);
    }

    // 결과창의 젬룰렛으로 바꾸기
    public void ObjRouletteCheck(bool type)
    {
        // true shows btnRouletteObj[1] and hides [0]; false restores the layout set in Start.
        if (type)
        {
            btnRouletteObj[0].SetActive(false);
            btnRouletteObj[1].SetActive(true);
        }
        else
        {
            btnRouletteObj[0].SetActive(true);
            btnRouletteObj[1].SetActive(false);
        }

    }

    // 룰렛실행할때 버튼 클릭 비활성화
    public void ButtonRouletteCheck(bool type)
    {
        // true disables the three roulette button components. FreeRouletteCtrl.RouletteStop passes
        // false to enable them again.
        if (type)
        {
            btnRoulett[0].enabled = false;
            btnRoulett[1].enabled = false;
            btnRoulett[2].enabled = false;
        }
        else
        {
            btnRoulett[0].enabled = true;
            btnRoulett[1].enabled = true;
            btnRoulett[2].enabled = true;
        }
    }

    // 스테이지 선택창 체크
    public void StartStageCheck()
    {
        stageCheck = true;
        // count starts at the saved StageClear value, and that same value is passed in as cnt, the
        // upper end of the picker's range.
        count = DataManager.instance.myAssets.StageClear;
        StartCoroutine(StageSelectCheck(count));
    }

    IEnumerator StageSelectCheck(int cnt)
    {
        while (stageCheck)
        {
            // 첫 스테이지(화살표 없음)
            if (cnt == 0)
            {
                // With no cleared stage, both arrows stay hidden and stage 0 is forced on every
                // pass.
                btnStageArrow[0].SetActive(false);
                btnStageArrow[1].SetActive(false);
                GameManager.instance.stageNum = 0;
                txtStageCnt.text = "#1 Stage";
            }
            else
            {
                // 우측 화살 생성
                if (count >= cnt)
                {
                    // With cnt 3, count 3 shows only btnStageArrow[0], count 0 shows only [1], and
                    // counts 1 and 2 show both. The label adds one, so count 3 shows "#4 Stage".
                    btnStageArrow[0].SetActive(true);
                    btnStageArrow[1].SetActive(false);
                }
                // 좌측 화살 생성
                else if (count <= 0)
                {
                    btnStageArrow[0].SetActive(false);
                    btnStageArrow[1].SetActive(true);
                }
                // 중간 스테이지
                else
                {
                    btnStageArrow[0].SetActive(true);
                    btnStageArrow[1].SetActive(true);
                }
                GameManager.instance.stageNum = count;
                txtStageCnt.text = "#" + (count + 1).ToString() + " Stage";
            }
            // The picker refreshes every 0.1 scaled seconds until stageCheck is cleared, and
            // nothing in this class clears it.
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void StageCountCheck(int a)
    {
        // 스테이지 버튼
        // 0 : 좌측
        // 1 : 우측
        if (a == 0)
        {
            // count is not bounded here. StageSelectCheck only hides btnStageArrow entries when
            // count reaches either end of the range.
            count--;
        }
        else if (a == 1)
        {
            count++;
        }
    }

    public void GoogleLoginCheck()
    {
        // GGLog[0] shows while GPG_Manger's isGGlog is false, and GGLog[1] shows once it is true.
        if (!GPG_Manger.instance.isGGlog)
        {
            GGLog[0].SetActive(true);
            GGLog[1].SetActive(false);
        }
        else
        {
            GGLog[0].SetActive(false);
            GGLog[1].SetActive(true);
        }
    }

    public void IsFirstToggleCheck(bool isfirst)
    {
        // This only switches the toggle on; a false argument leaves its current state as it is.
        if (isfirst)
        {
            UserIsFirst.isOn = true;
        }
        else
        {
            return;
        }
    }
}
