using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the player's coins, jewels and meat (mirrored from DataManager.myAssets once the data has
/// loaded) and pays for characters, upgrades and gifts. Every change is saved at once.
/// </summary>
public class PaymentManager : MonoBehaviour
{
    public static PaymentManager instance;

    public long totalSaveCoin;
    public int totalSaveJewel;
    public int totalSaveMeat;

    // 코인 버프 배수 (1, 버프중 3)
    public int buffCoin = 1;
    // 무료 젬 선물 개수
    public int freeJewel = 5;
    // 캐릭터 구매 후 소유 애니메이션 한번
    public bool isFirst;

    // 강화 단계 수와 스탯별 비용
    public int upgradeCount = 1;
    public int totalUpgradeHp;
    public int totalUpgradeAtt;
    public int totalUpgradeCrit;

    // Coins per upgrade step.
    int upgradeCostHp = 100;
    int upgradeCostAtt = 100;
    int upgradeCostCrit = 200;

    // Meat never goes above DateTimeManager's refill cap, so its meatCurrentCnt stays the saved meat.
    int meatMax = 15;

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

    void Start()
    {
        StartCoroutine(AssetsLoadCheck());
    }

    IEnumerator AssetsLoadCheck()
    {
        while (!DataManager.instance.OnJsonLoad)
        {
            yield return null;
        }
        AssetsRefresh();
    }

    void AssetsRefresh()
    {
        totalSaveCoin = DataManager.instance.myAssets.Coin;
        totalSaveJewel = DataManager.instance.myAssets.Jewel;
        totalSaveMeat = DataManager.instance.myAssets.Meat;
        DateTimeManager.instance.meatCurrentCnt = totalSaveMeat;
    }

    // 재화 저장 (음수는 사용)
    public void CoinCountSave(long coin)
    {
        DataManager.instance.SaveUserCoinAssets(DataManager.instance.myAssets.Coin + coin);
        AssetsRefresh();
    }

    public void JewelCountSave(int jewel)
    {
        DataManager.instance.SaveUserJewelAssets(DataManager.instance.myAssets.Jewel + jewel);
        AssetsRefresh();
    }

    public void MeatCountSave(int meat)
    {
        DataManager.instance.SaveUserMeatAssets(Mathf.Clamp(DataManager.instance.myAssets.Meat + meat, 0, meatMax));
        AssetsRefresh();
    }

    /// <summary>
    /// Spends meat for a stage start or restart. The refill countdown is started again only when it
    /// had stopped at full; a running one keeps going, so two never run at once.
    /// </summary>
    public void MeatCountDown(int meat)
    {
        bool wasFull = DateTimeManager.instance.isMeatFull;
        MeatCountSave(-meat);
        if (wasFull)
        {
            DateTimeManager.instance.MeatCountCheck();
        }
    }

    /// <summary>
    /// Grants the free jewels (from the gift or a rewarded video). The gift countdown restarts only
    /// if it is not already running.
    /// </summary>
    public void FreeJewelSave()
    {
        JewelCountSave(freeJewel);
        if (DateTimeManager.instance.freeJewel)
        {
            DateTimeManager.instance.FreeJewelStart();
        }
    }

    // 캐릭터 구매: 코인 가격이 우선, 없으면 젬 가격
    public void UseMyCharacterPurchase()
    {
        int id = int.Parse(DataManager.instance.selectID);
        CharacterList chr = DataManager.instance.myChr[id];
        bool paid = false;

        if (chr.Possession == "NULL")
        {
            if (chr.PriceCoin != 0)
            {
                if (totalSaveCoin >= chr.PriceCoin)
                {
                    CoinCountSave(-chr.PriceCoin);
                    paid = true;
                }
            }
            else if (totalSaveJewel >= chr.PriceJewel)
            {
                JewelCountSave(-chr.PriceJewel);
                paid = true;
            }
        }

        if (paid)
        {
            DataManager.instance.PurchaseCharacter(id);
            DataManager.instance.SaveUserSelectCharacterID(id);
            GPG_Manger.instance.CharacterPurchase(id);
            isFirst = true;
            UIManager.instance.OnUsePaySuccess();
        }
        else
        {
            UIManager.instance.OnNotEnouhCoin();
        }
    }

    // 강화 비용 계산
    public void UpgradeCharacterCheck(string stat)
    {
        if (stat == "Health")
        {
            totalUpgradeHp = upgradeCount * upgradeCostHp;
        }
        else if (stat == "Attack")
        {
            totalUpgradeAtt = upgradeCount * upgradeCostAtt;
        }
        else if (stat == "Critical")
        {
            totalUpgradeCrit = upgradeCount * upgradeCostCrit;
        }
    }

    /// <summary>
    /// Pays for upgradeCount steps of the stat (the popup has already capped them at its maximum)
    /// and raises it. A stat already at its maximum costs nothing and is left alone.
    /// </summary>
    public void UpgradeCharacter(string stat)
    {
        CharacterList chr = DataManager.instance.myChr[int.Parse(DataManager.instance.selectID)];
        bool atMax = stat == "Health" ? chr.Health >= chr.MaxHealth
            : stat == "Attack" ? chr.Attack >= chr.MaxAttack : chr.Critical >= chr.MaxCritical;

        if (atMax)
        {
            return;
        }

        UpgradeCharacterCheck(stat);
        int cost = stat == "Health" ? totalUpgradeHp : stat == "Attack" ? totalUpgradeAtt : totalUpgradeCrit;

        if (totalSaveCoin >= cost)
        {
            CoinCountSave(-cost);
            DataManager.instance.Enchant(stat, upgradeCount);
            PopupUICtrl.instance.CharacterUpgradeInfo();
        }
        else
        {
            UIManager.instance.OnNotEnouhCoin();
        }
    }

    public void EnchantReset()
    {
        upgradeCount = 1;
    }
}
