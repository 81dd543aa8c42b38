/*
 * Fills the texts and icons of several popups: coin gain, quest reward, upgrade preview, roulette
 * result, package price, collection, ad offer and purchase agreement. Start hides every variant
 * icon, so each popup method only turns on its own pieces, and the reset methods hide them again.
 * The upgrade preview reads the selected character from DataManager and the pending upgrade count
 * from PaymentManager. It caps the preview at the stat maximum and writes a reduced count back to
 * PaymentManager. Numbers are shown through GetThousandCommaText.
 */
using UnityEngine;
using UnityEngine.UI;


public class popupAcquireCtrl : MonoBehaviour
{

    public static popupAcquireCtrl instance;

    public Text txtCoin;
    public Animator anim;

    public Text txtQuestReward;
    public Image[] imgQuestRewardIcon;
    public Text txtUseCoinUpgrade;

    public Text txtRouletteReward;
    public Image[] imgRouletteReward;
    /// <summary>
    /// Index into imgRouletteReward, so it must lie within that array.
    /// </summary>
    public int rouletteType;
    public int roulettReward;

    public Text txtUpgradeCount;
    public Button[] btnUpgradePlus;
    public Image[] imgUpgradeType;
    /// <summary>
    /// Total coin price for the preview, read from PaymentManager after its check has run.
    /// </summary>
    int upgradeCoinCost;

    public GameObject[] upgradeInfo;
    public GameObject[] chrIconObj;
    public Slider[] sliderChrStatInfo;
    public Text[] chrStatInfo;
    public Text txtPackPriceMessage;

    public Image[] imgPackType;
    /// <summary>
    /// PackagePrice updates the popup only when exactly one of these two flags is true.
    /// </summary>
    public bool isPackCoin;
    public bool isPackJewel;

    public Text txtJewelPackCoin;
    public Text txtJewelPackJewel;
    public Text txtJewelPackMeat;
    public Button[] btnAgree;
    public Toggle togleAgree;

    public Image imgCollRewardCoin;
    public Text txtCollectName;
    public Text txtASDType;
    public GameObject[] imgADSReward; 

    
    void Awake()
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

        anim = GetComponent<Animator>();
        txtCoin.text = "0";

        for (int i = 0; i < imgRouletteReward.Length; i++)
        {
            imgRouletteReward[i].enabled = false;
        }

        UpgradeImageTypeReset();

        for(int i = 0; i < imgPackType.Length; i++)
        {
            imgPackType[i].enabled = false;
        }

        for(int i = 0; i < imgADSReward.Length; i++)
        {
            imgADSReward[i].SetActive(false);
        }
        imgCollRewardCoin.enabled = false;
        txtCollectName.enabled = false;
    }

    public void RewardCoinView(int reward)
    {
        txtCoin.text = GetThousandCommaText(reward);
    }
    //퀘스트 보상 팝업
    public void OnQuestRewardPopup(int ID)
    {

        // Scans every quest and acts on each one whose ID matches. Coin is checked before jewel,
        // so a quest with both pays only coin. A quest with neither changes nothing.
        for(int i = 0; i < DataManager.instance.questList.Count; i++)
        {
            if(DataManager.instance.questList[i].QuestID == ID)
            {
                if(DataManager.instance.questList[i].QuestRewardCoin != 0)
                {
                    int questRewaedCoin = DataManager.instance.questList[i].QuestRewardCoin;
                    // The reward amount is kept in a local before the quest entry is saved.
                    // QuestCompleteCheck then runs before the coins are credited.
                    DataManager.instance.SaveQuestList(i);
                    txtQuestReward.text = GetThousandCommaText(questRewaedCoin);
                    imgQuestRewardIcon[0].enabled = true;
                    imgQuestRewardIcon[1].enabled = false;
                    QuestManager.instance.QuestCompleteCheck();
                    PaymentManager.instance.CoinCountSave(questRewaedCoin);
                }
                else if(DataManager.instance.questList[i].QuestRewardJewel != 0)
                {
                    int questRewaedJewel = DataManager.instance.questList[i].QuestRewardJewel;
                    DataManager.instance.SaveQuestList(i);
                    txtQuestReward.text = GetThousandCommaText(questRewaedJewel);
                    imgQuestRewardIcon[0].enabled = false;
                    imgQuestRewardIcon[1].enabled = true;
                    QuestManager.instance.QuestCompleteCheck();
                    PaymentManager.instance.JewelCountSave(questRewaedJewel);
                    
                }
            }
        }
    }

    //업그레이드 보상 팝업
    public void OnUpgradePopup(int statType)
    {
        // statType selects the stat: 0 health, 1 attack, 2 critical. selectID must parse as an int
        // index into chrIconObj and myChr, and int.Parse throws otherwise.
        imgUpgradeType[statType].enabled = true;
        upgradeInfo[statType].SetActive(true);
        int ID = int.Parse(DataManager.instance.selectID);
        chrIconObj[ID].SetActive(true);

        int chrHP = DataManager.instance.myChr[ID].Health;
        int chrMaxHP = DataManager.instance.myChr[ID].MaxHealth;
        int chrAttack = DataManager.instance.myChr[ID].Attack;
        int chrMaxAttack = DataManager.instance.myChr[ID].MaxAttack;
        int chrCritical = DataManager.instance.myChr[ID].Critical;
        int chrMaxCritical = DataManager.instance.myChr[ID].MaxCritical;
        
        int upgradeCount = PaymentManager.instance.upgradeCount;

        if (statType == 0)
        {
            // Each upgrade adds 100 health. Example: HP 800, max 1000, count 3 gives 1100. The
            // excess of 100 times 0.01 is 1, so the count becomes 2, the preview is capped at
            // 1000, and the plus buttons are disabled.
            int upgradeHP = chrHP + (100 * upgradeCount);

            if (upgradeHP >= chrMaxHP)
            {
                // Excess below 100 truncates to zero. Example: HP 950 with count 1 gives 1050, and
                // the count stays 1.
                float upgradeHpCalcul = (upgradeHP - chrMaxHP) * 0.01f;
                int remainCnt = upgradeCount - (int)upgradeHpCalcul;
                PaymentManager.instance.upgradeCount = remainCnt;
                upgradeHP = chrMaxHP;
                ResetUpgradePlus(false);
            }
            // Runs after the count may have been reduced, and its total is then read as the
            // displayed cost.
            PaymentManager.instance.UpgradeCharacterCheck("Health");
            upgradeCoinCost = PaymentManager.instance.totalUpgradeHp;

            // The left slider shows the current value and the right slider the preview, both as
            // fractions of the stat's maximum.
            sliderChrStatInfo[0].value = (float)chrHP / (float)chrMaxHP;
            sliderChrStatInfo[1].value = (float)upgradeHP / (float)chrMaxHP;

            chrStatInfo[0].text = chrHP + " /" + chrMaxHP;
            chrStatInfo[1].text = upgradeHP + " /" + chrMaxHP;
        }
        else if (statType == 1)
        {
            // Each upgrade adds 50 attack, and the excess is scaled by 0.02. Example: attack 400,
            // max 500, count 3 gives 550. The excess of 50 removes 1, so the count becomes 2.
            int upgradeAttack = chrAttack + (50 * upgradeCount);
            if (upgradeAttack >= chrMaxAttack)
            {
                float upgradeAttackCalcul = (upgradeAttack - chrMaxAttack) * 0.02f;
                int remainCnt = upgradeCount - (int)upgradeAttackCalcul;
                PaymentManager.instance.upgradeCount = remainCnt;
                upgradeAttack = chrMaxAttack;
                ResetUpgradePlus(false);
            }

            PaymentManager.instance.UpgradeCharacterCheck("Attack");
            upgradeCoinCost = PaymentManager.instance.totalUpgradeAtt;

            sliderChrStatInfo[0].value = (float)chrAttack / (float)chrMaxAttack;
            sliderChrStatInfo[1].value = (float)upgradeAttack / (float)chrMaxAttack;
            chrStatInfo[0].text = chrAttack + " /"+ chrMaxAttack;
            chrStatInfo[1].text = upgradeAttack + " /" + chrMaxAttack;
            
        }
        else if (statType == 2)
        {
            // Each upgrade adds 1 critical, so the excess is subtracted directly. Example:
            // critical 18, max 20, count 5 gives 23. The excess is 3, so the count becomes 2.
            int upgradeCritical = chrCritical + (upgradeCount);
            if (upgradeCritical >= chrMaxCritical)
            {
                int upgradeCritCalc = upgradeCritical - chrMaxCritical;
                PaymentManager.instance.upgradeCount = upgradeCount - upgradeCritCalc;
                upgradeCritical = chrMaxCritical;
                ResetUpgradePlus(false);
            }

            PaymentManager.instance.UpgradeCharacterCheck("Critical");
            upgradeCoinCost = PaymentManager.instance.totalUpgradeCrit;

            sliderChrStatInfo[0].value = (float)chrCritical / (float)chrMaxCritical;
            sliderChrStatInfo[1].value = (float)upgradeCritical / (float)chrMaxCritical;
            chrStatInfo[0].text = chrCritical + " /" + chrMaxCritical + "%";
            chrStatInfo[1].text = upgradeCritical + " /" + chrMaxCritical + "%";
        }


        // Shows the count after any reduction above, not the count passed in.
        txtUpgradeCount.text = PaymentManager.instance.upgradeCount.ToString();

        txtUseCoinUpgrade.text = GetThousandCommaText(upgradeCoinCost);
    }

    //룰렛 결과 팝업
    public void RouletteResult(int type, int reward)
    {
        rouletteType = type;
        roulettReward = reward;
        txtRouletteReward.text = GetThousandCommaText(roulettReward);
        // Only the icon for this type is turned on. OnRouletteResultResetOK must clear it before
        // the next result, or two icons stay visible.
        imgRouletteReward[rouletteType].enabled = true;
        UIManager.instance.OnRouletteResult();
    }

    //룰렛 알림
    public void OnRouletteResultResetOK()
    {
        // Clears indexes 0 to 2 directly, so imgRouletteReward needs at least three entries.
        imgRouletteReward[0].enabled = false;
        imgRouletteReward[1].enabled = false;
        imgRouletteReward[2].enabled = false;
    }

    //업그레이드 팝업 닫힘
    public void UpgradeImageTypeReset()
    {
        for (int i = 0; i < imgUpgradeType.Length; i++)
        {
            imgUpgradeType[i].enabled = false;
        }

        for (int i = 0; i < upgradeInfo.Length; i++)
        {
            upgradeInfo[i].SetActive(false);
        }

        for (int i = 0; i < chrIconObj.Length; i++)
        {
            chrIconObj[i].SetActive(false);
        }
        // Turns the plus buttons back on after a capped preview disabled them.
        ResetUpgradePlus(true);
    }

    /// <summary>
    /// Sets the enabled flag of every plus button's Button component to the same value.
    /// </summary>
    void ResetUpgradePlus(bool enable)
    {
        if (enable)
        {
            for (int i = 0; i < btnUpgradePlus.Length; i++)
            {
                btnUpgradePlus[i].enabled = true;
            }
        }
        else
        {
            for(int i = 0; i < btnUpgradePlus.Length; i++)
            {
                btnUpgradePlus[i].enabled = false;
            }
        }

    }
    //패키지 구매 팝업
    public void PackagePrice(int price)
    {
        // If both flags or neither flag is set, neither branch runs and the previous price text
        // stays.
        if (isPackCoin && !isPackJewel)
        {
            imgPackType[0].enabled = true;
            imgPackType[1].enabled = false;
            txtPackPriceMessage.text = GetThousandCommaText(price);
        }

        if(isPackJewel && !isPackCoin)
        {
            imgPackType[0].enabled = false;
            imgPackType[1].enabled = true;
            // Jewel packs are shown with a won sign in front, while coin packs show the bare
            // number.
            txtPackPriceMessage.text = "￦" + GetThousandCommaText(price);
        }
    }

    public string GetThousandCommaText(int data)
    {
        // Groups digits with commas, so 1234567 becomes "1,234,567". A zero gives an empty string,
        // because # placeholders drop insignificant zeros.
        return string.Format("{0:#,###}", data);
    }

    //수집 완료 팝업
    public void CollectionNameCheck(string name, bool collect)
    {
        // A completed collection shows its name and hides the coin icon. Otherwise the coin icon
        // is shown in place of the name.
        if (collect)
        {
            txtCollectName.enabled = true;
            txtCollectName.text = name;
            imgCollRewardCoin.enabled = false;
        }
        else
        {
            txtCollectName.enabled = false;
            imgCollRewardCoin.enabled = true;
        }
    }
    //광고 시청 팝업 텍스트 변경
    public void ADSPopupTextCheck(int type)
    {
        // Uses the same codes as ADSManager.ADSRewardType: 0 jewels, 1 roulette, 2 coin buff.
        // Other values leave the text and icons unchanged.
        switch(type)
        {
            case 0:
                txtASDType.text = "Watch a video to get free jewels?";
                imgADSReward[0].SetActive(true);
                imgADSReward[1].SetActive(false);
                imgADSReward[2].SetActive(false);
                break;
            case 1:
                txtASDType.text = "Watch a video to get free Roulette?";
                imgADSReward[0].SetActive(false);
                imgADSReward[1].SetActive(true);
                imgADSReward[2].SetActive(false);
                break;
            case 2:
                txtASDType.text = "Watch a video to get Coin 300% Buff?";
                imgADSReward[0].SetActive(false);
                imgADSReward[1].SetActive(false);
                imgADSReward[2].SetActive(true);
                break;
        }
    }

    public void ResetAgreement()
    {
        // Unchecks the agreement toggle and greys out every agree button so that no purchase can
        // be confirmed.
        togleAgree.isOn = false;
        for(int i = 0; i < btnAgree.Length; i++)
        {
            btnAgree[i].enabled = false;
            // Color channels run from 0 to 1, so 100/255 gives a mid grey that marks the buttons
            // as disabled.
            btnAgree[i].GetComponent<Button>().image.color = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f, 255f);
        }
    }

    /// <summary>
    /// Called with the toggle from the UI. Checking it enables the agree buttons at full white, and
    /// unchecking it goes through ResetAgreement.
    /// </summary>
    public void AgreeCheck(Toggle toggle)
    {
        if(toggle.isOn)
        {         
            for(int i = 0; i < btnAgree.Length; i++)
            {
                btnAgree[i].enabled = true;
                btnAgree[i].GetComponent<Button>().image.color = Color.white;
            }
        }
        else if(!toggle.isOn)
        {
            ResetAgreement();
        }
    }

    public void jewelPackPurchaseInfo(int coin, int jewel, int meat)
    {
        txtJewelPackCoin.text = GetThousandCommaText(coin);
        txtJewelPackJewel.text = GetThousandCommaText(jewel);
        txtJewelPackMeat.text = GetThousandCommaText(meat);
    }
}
