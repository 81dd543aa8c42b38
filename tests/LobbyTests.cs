using System;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using GooglePlayGames;
using GoogleMobileAds.Api;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The lobby's jobs (time away, stage start, shop, upgrades, packages, store, ads, gifts, buff) and
// the rules they rest on.
public class LobbyTests
{
    // Starts the game (on its saves, or new ones) as if it had been closed at quit(start time), with
    // `meat` and the countdowns t (meat m s, jewel h m s, buff h m s, roulette h m s) saved; taps to the lobby.
    static string Relaunch(string save, Func<DateTime, DateTime> quit, int meat = 0, params int[] t)
    {
        Game.Boot(save);
        DataManager d = DataManager.instance;
        d.SaveQuitTimeSecond(quit(DateTimeManager.instance.AppStartTime).ToString(CultureInfo.InvariantCulture));
        if (t.Length == 11) d.SaveQuitTimeList(t[0], t[1], t[2], t[3], t[4], t[5], t[6], t[7], t[8], t[9], t[10]);
        if (meat > 0) PaymentManager.instance.MeatCountSave(meat - 15);
        Game.Do("wait 8");
        Game.Do("tap btnTabToStart");
        return Game.Do("frames 1");
    }

    static Func<DateTime, DateTime> Ago(int h, int m, int s = 0) => start => start - new TimeSpan(h, m, s);

    static void Has(string screen, params string[] items)
    {
        foreach (string item in items) Assert.Contains(item, screen);
    }

    // Lets hours pass quickly: one frame a second (the countdowns tick once a second).
    static string Pass(int seconds)
    {
        Host.FrameStep = 1f;
        try { return Game.Do("wait " + seconds); }
        finally { Host.FrameStep = 1f / 30f; }
    }

    // Drags the character carousel so that the button at x is under the centre marker.
    static string Drag(int x)
    {
        float at = CharacterSelectCtrl.instance.panel.anchoredPosition.x;
        return Game.Do("drag chrPanel " + (-x - at));
    }

    // ---------------------------------------------------------------- jobs

    [Fact]
    public void TimeAwayCatchesUpTheCountdownsFromTheSavedQuitTime()
    {
        string save = Game.ToLobby();
        PaymentManager.instance.MeatCountDown(10);
        Game.Do("tap btnFreeJewelStart");
        Game.Do("tap imgBuffReady");
        Game.Do("tap btnFreeRoulette");
        Game.Do("send DateTimeManager OnApplicationPause true");
        DataManager d = DataManager.instance;
        Assert.NotEqual("0", d.myAssets.QuitTimeSecond);   // pause saved the time and the countdowns
        Assert.Equal((2, 59, 1, 59), (d.myTimeList.FreeJewelHour, d.myTimeList.FreeJewelMin, d.myTimeList.FreeBuffHour, d.myTimeList.FreeBuffMin));
        Game.Do("wait 90");
        Program.Quit();
        Assert.Equal((2, 58, 1, 58), (d.myTimeList.FreeJewelHour, d.myTimeList.FreeJewelMin, d.myTimeList.FreeBuffHour, d.myTimeList.FreeBuffMin));

        // The saved quit time put 1 h 20 min back: 4 + 1 meat, the jewel's 2:58 and the buff's
        // 1:58 less 1:20, the roulette (under an hour left) ready.
        DateTime quit = Convert.ToDateTime(d.myAssets.QuitTimeSecond, CultureInfo.InvariantCulture);
        string s = Relaunch(save, _ => quit.AddMinutes(-80));
        Has(s, "meat 10", "[txtJewelH] 01", "[txtJewelM] 38", "[txtBuffH] 00", "[txtBuffM] 38");
        Assert.DoesNotContain("[txtRouletteH]", s);
        Assert.Equal(3, PaymentManager.instance.buffCoin);

        // Back from the background 80 minutes later, the countdowns catch up.
        Game.Do("send DateTimeManager OnApplicationPause true");
        DataManager.instance.SaveQuitTimeSecond(DateTime.Now.AddMinutes(-80).ToString(CultureInfo.InvariantCulture));
        s = Game.Do("send DateTimeManager OnApplicationPause false");
        Has(s, "meat 15", "[txtJewelH] 00", "[txtJewelM] 18");
        Assert.DoesNotContain("[txtBuffH]", s);
        Has(Pass(60), "[txtJewelM] 17");

        // Quitting at the title, before the lobby set the countdowns, keeps the saved ones.
        Game.Boot(save);
        Game.Do("wait 8");
        Program.Quit();
        Has(Relaunch(save, start => start), "[txtJewelH] 01", "[txtBuffH] 00");
    }

    [Fact]
    public void StageSelectAndStartCostOneMeatThenIntroThenIngame()
    {
        Game.ToLobby();
        PaymentManager.instance.MeatCountSave(-15);
        Has(Game.Do("tap btnPlay"), "[PopupUI] isMeat");
        PaymentManager.instance.MeatCountSave(3);
        DataManager.instance.SaveUserStageClear(2);
        Has(Game.Do("tap btnPlay"), "[PopupUI] isStart", "[txtStageCnt] #3 Stage");
        Has(Game.Do("tap btnStageLeft"), "[txtStageCnt] #2 Stage");
        Has(Game.Do("tap btnStageStart"), "scene IntroScene", "meat 2");
        Has(Game.Do("wait 6"), "scene Ingame", "[txtStageNum] #2", "[txtWave] WAVE 1");
    }

    [Fact]
    public void CharacterShopBuysWithCoinsOrJewelsAndSavesTheSelection()
    {
        string save = Game.ToLobby();
        Game.Do("tap btnShop");
        Has(Drag(300), "[txtCharacterName] Character02", "[txtChrPrice] 3,000");
        Has(Game.Do("tap btnPurchase"), "[txtUsePayChr] 3,000");
        Has(Game.Do("tap btnUsePurchase"), "isUsePaySuccess", "coin 2000  jewel 100");
        Has(Drag(1500), "[txtCharacterName] Character06", "[txtChrPrice] 7,000");
        Has(Game.Do("tap btnUsePurchase"), "[PopupAcquire] isNcoin", "coin 2000  jewel 100");
        Has(Drag(600), "[txtCharacterName] Character03", "[txtChrPrice] 100");
        Has(Game.Do("tap btnUsePurchase"), "isUsePaySuccess", "coin 2000  jewel 0");
        Game.Do("tap btnHome");
        Program.Quit();

        Game.ToLobby(save);
        Assert.Equal(2, DataManager.instance.myAssets.SelectionID);
        Assert.Equal(new[] { "KEEP", "KEEP", "KEEP", "NULL" }, DataManager.instance.myChr.GetRange(0, 4).ConvertAll(c => c.Possession));
    }

    [Fact]
    public void UpgradePreviewsTheCostPaysCapsAndSaves()
    {
        string save = Game.ToLobby();
        Game.Do("tap btnShop");
        Has(Game.Do("tap btnUpHealth"), "[txtUseCoinUpgrade] 100", "[txtStatNext] 1100 /5000");
        Has(Game.Do("tap btnUpgradeOk"), "[txtHpInfo] 1100 /5000", "coin 4900");
        Game.Do("tap btnUpAttack");
        Has(Game.Do("tap btnPlus10"), "[txtUpgradeCount] 10", "[txtUseCoinUpgrade] 1,000", "[txtStatNext] 600 /1000");
        Has(Game.Do("tap btnUpgradeOk"), "[txtAttInfo] 600 /1000", "coin 3900");
        Game.Do("tap btnUpCritical");
        Has(Game.Do("tap btnPlus50"), "[txtUpgradeCount] 25", "[txtUseCoinUpgrade] 5,000", "[txtStatNext] 30 /30%");
        Has(Game.Do("tap btnUpgradeOk"), "[PopupAcquire] isIdle isNcoin", "[txtCritInfo] 5 /30%", "coin 3900");
        Game.Do("tap btnUpCritical");
        Game.Do("tap btnPlus1");
        Has(Game.Do("tap btnUpgradeCancel"), "[txtCritInfo] 5 /30%", "coin 3900");
        Program.Quit();

        Game.ToLobby(save);
        CharacterList c = DataManager.instance.myChr[0];
        Assert.Equal((1100, 600, 5), (c.Health, c.Attack, c.Critical));
    }

    [Fact]
    public void PackagesForJewelsNeedTheAgreementAndGrantCoins()
    {
        Game.ToLobby();
        Has(Game.Do("tap btnCoinPackage"), "isCoinPackage", "isPackCoin=0");
        Has(Game.Do("tap btnCoinPackRight"), "isPackCoin=1");
        Has(Game.Do("tap btnCoinPack0"), "[txtPackPrice] 100", "isPackPurchase");
        Button agree = GameObject.Find("btnAgreeBuy").GetComponent<Button>();
        Assert.False(agree.enabled);
        Game.Do("togleAgree.isOn true");
        Assert.True(agree.enabled);
        Has(Game.Do("tap btnAgreeBuy"), "isUsePaySuccess", "coin 405000  jewel 0");
        Game.Do("tap btnCoinPack1");
        Has(Game.Do("tap btnAgreeBuy"), "isNcoin", "coin 405000  jewel 0");
    }

    [Fact]
    public void InAppJewelPackIsGrantedOnlyWhenTheStorePays()
    {
        Game.ToLobby();
        StandInStore.Requests.Clear();
        Game.Do("tap btnJewelPackage");
        Has(Game.Do("tap btnJewelPack0"), "[txtPackPrice] ￦5,500");
        string s = Game.Do("tap btnBuyJewelPack0");
        Assert.DoesNotContain("isPurchaseSuccess", s);
        Has(s, "coin 5000  jewel 100  meat 15");
        PaymentManager.instance.MeatCountSave(-10);
        StandInStore.AnswerPaid = true;
        try { s = Game.Do("tap btnBuyJewelPack1"); }
        finally { StandInStore.AnswerPaid = false; }
        Has(s, "isPurchaseSuccess", "[txtJewelPackCoin] 550,000", "[txtJewelPackJewel] 200", "[txtJewelPackMeat] 15", "coin 5000  jewel 100  meat 5");
        Has(Game.Do("tap btnPurchaseOk"), "coin 555000  jewel 300  meat 15");
        Assert.Equal(new[] { "jewelpack01", "jewelpack02" }, StandInStore.Requests);
    }

    [Fact]
    public void RewardedVideosGiveJewelsASpinOrTheBuffAndCountForAchievements()
    {
        Game.ToLobby();
        MobileAds.Shown.Clear();
        PlayGamesPlatform.Progress.Clear();
        Has(Game.Do("tap btnVideoJewel"), "[txtADSType] Watch a video to get free jewels?", "isADS");
        Has(Game.Do("tap btnADSShow"), "[PopupUI] isFreeJewel");
        Has(Game.Do("tap btnFreeJewelStart"), "jewel 105");
        Game.Do("tap btnVideoRoulette");
        Game.Do("tap btnADSShow");
        Has(Game.Do("wait 4"), "[PopupAcquire] isRouletteResult");
        Game.Do("tap btnVideoBuff");
        Has(Game.Do("tap btnADSShow"), "[txtBuffH] 01", "[txtBuffM] 59");
        Assert.Equal(3, PaymentManager.instance.buffCoin);
        Assert.Equal(3, MobileAds.Shown.Count);
        Assert.Equal(3, DataManager.instance.myAssets.ADScount);
        Assert.Contains(("ACHIEVEMENT_ID_WATCH_ADS_1", 100.0), PlayGamesPlatform.Progress);
    }

    [Fact]
    public void FreeJewelGiftComesBackEveryThreeHours()
    {
        Game.ToLobby();
        Has(Game.Do("tap imgJewelReady"), "[PopupUI] isFreeJewel");
        Has(Game.Do("tap btnFreeJewelStart"), "jewel 105", "[txtJewelH] 02", "[txtJewelM] 59");
        Has(Pass(10790), "[txtJewelH] 00", "[txtJewelM] 00");
        string s = Pass(10);
        Assert.DoesNotContain("[txtJewelH]", s);
        Game.Do("tap imgJewelReady");
        Has(Game.Do("tap btnFreeJewelStart"), "jewel 110", "[txtJewelH] 02");
    }

    [Fact]
    public void CoinBuffTriplesCoinsForTwoHoursWithACountdown()
    {
        Game.ToLobby();
        Has(Game.Do("tap imgBuffReady"), "[txtBuffH] 01", "[txtBuffM] 59");
        Assert.Equal(3, PaymentManager.instance.buffCoin);
        Has(Pass(3600), "[txtBuffH] 00", "[txtBuffM] 59");
        Assert.DoesNotContain("[txtBuffH]", Pass(3600));
        Assert.Equal(1, PaymentManager.instance.buffCoin);
    }

    // ---------------------------------------------------------------- rules

    // A typed line reaches only what a player can: no handler by name, no message the engine does not
    // deliver, no button that is hidden or off (buy without the agreement, an unfinished quest's
    // reward, the gift while its countdown runs).
    [Fact]
    public void LinesReachOnlyTheButtonsAPlayerCanTap()
    {
        Game.ToLobby();
        Game.Do("tap imgJewelReady");
        string s = Game.Do("tap btnFreeJewelStart");
        Has(s, "coin 5000  jewel 105  meat 15");
        Game.Do("tap btnCoinPackage");
        Game.Do("tap btnCoinPack0");
        foreach (string line in new[] { "UIManager.OnJewelPackagePurchaseSuccess 0", "send UIManager OnJewelPackagePurchaseSuccess 0",
                     "PaymentManager.JewelCountSave 1000", "DataManager.SaveUserStageClear 7", "tap btnAgreeBuy", "tap btnQuestReward0", "tap imgJewelReady" })
            Has(Game.Do(line), "coin 5000  jewel 105  meat 15");
        Assert.Contains("nothing to tap at btnAgreeBuy", Game.Do("tap btnAgreeBuy"));
        Assert.Equal(0, DataManager.instance.myAssets.StageClear);
    }

    // Time away, from a saved meat countdown m:s with 5 meat (4 a hour, 1 a 15 minutes, the rest
    // carried into the countdown; never past 15).
    [Theory]
    [InlineData(5, 10, 30, 2, 0, 0, "meat 13", "10:29")]
    [InlineData(14, 10, 30, 2, 0, 0, "meat 15", "MAX")]
    [InlineData(5, 10, 30, 0, 40, 0, "meat 7", "00:29")]
    [InlineData(5, 5, 30, 0, 8, 0, "meat 6", "12:29")]
    [InlineData(5, 5, 30, 0, 3, 0, "meat 5", "02:29")]
    [InlineData(5, 3, 20, 0, 0, 45, "meat 5", "02:34")]
    [InlineData(5, 1, 20, 0, 0, 45, "meat 5", "00:34")]
    public void MeatCatchesUpForTheTimeAway(int meat, int m, int s, int awayH, int awayM, int awayS, string balance, string countdown)
    {
        string screen = Relaunch(null, Ago(awayH, awayM, awayS), meat, m, s, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        Has(screen, balance, "[txtMeatTime] " + countdown);
    }

    // Time away, from a saved jewel, buff or roulette countdown h:m:s: minutes and seconds borrow
    // only while a larger unit is left; past the timer's hours it is ready (its countdown hidden).
    [Theory]
    [InlineData("Jewel", 1, 10, 0, 0, 25, 0, "00 45 00")]
    [InlineData("Jewel", 0, 10, 20, 0, 0, 45, "00 09 34")]
    [InlineData("Jewel", 0, 0, 20, 0, 0, 45, null)]
    [InlineData("Jewel", 2, 50, 0, 4, 0, 0, null)]
    [InlineData("Jewel", 2, 50, 0, 25, 0, 0, null)]
    [InlineData("Jewel", 2, 30, 0, 3, 0, 0, null)]
    [InlineData("Buff", 1, 10, 0, 0, 25, 0, "00 45 00")]
    [InlineData("Buff", 0, 5, 0, 0, 10, 0, null)]
    [InlineData("Buff", 1, 30, 0, 2, 0, 0, null)]
    [InlineData("Roulette", 0, 30, 0, 0, 10, 0, "00 20 00")]
    [InlineData("Roulette", 0, 30, 0, 1, 0, 0, null)]
    public void CountdownsCatchUpForTheTimeAway(string timer, int h, int m, int s, int awayH, int awayM, int awayS, string shown)
    {
        int[] t = new int[11];
        int at = timer == "Jewel" ? 2 : timer == "Buff" ? 5 : 8;
        (t[at], t[at + 1], t[at + 2]) = (h, m, s);
        string screen = Relaunch(null, Ago(awayH, awayM, awayS), 0, t);
        if (shown == null) Assert.DoesNotContain("[txt" + timer + "H]", screen);
        else
        {
            string[] hms = shown.Split(' ');
            Has(screen, "[txt" + timer + "H] " + hms[0], "[txt" + timer + "M] " + hms[1], "[txt" + timer + "S] " + hms[2]);
        }
        if (timer == "Buff") Assert.Equal(shown == null ? 1 : 3, PaymentManager.instance.buffCoin);
    }

    // A new calendar day (not 24 hours: yesterday 23:59 is enough) resets the quests.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ANewCalendarDayResetsTheQuests(bool yesterday)
    {
        string save = Game.ToLobby();
        DataManager.instance.SaveMobKillCount(60, 60);
        Has(Game.Do("frames 1"), "[txtQuestState0] Reward", "[txtQuestState1] 60 / 300");
        string s = Relaunch(save, start => yesterday ? start.Date.AddMinutes(-1) : start);
        Has(s, yesterday ? "[txtQuestState0] 0 / 50" : "[txtQuestState0] Reward", yesterday ? "[txtQuestState1] 0 / 300" : "[txtQuestState1] 60 / 300");
    }

    // Upgrades cost 100 (health, attack) or 200 (critical) coins a step; +10 and +50 are capped at
    // the steps left to the maximum, and only those are paid.
    [Theory]
    [InlineData("Health", "btnPlus50 btnPlus10", "40", "4,000", "5000 /5000")]
    [InlineData("Attack", "btnPlus50", "18", "1,800", "1000 /1000")]
    [InlineData("Critical", "btnPlus10 btnPlus10", "20", "4,000", "25 /30%")]
    public void UpgradeCostsPerStepAndIsCappedAtTheMaximum(string stat, string plus, string steps, string cost, string next)
    {
        Game.ToLobby();
        PaymentManager.instance.CoinCountSave(5000);
        Game.Do("tap btnShop");
        Game.Do("tap btnUp" + stat);
        string s = "";
        foreach (string p in plus.Split(' ')) s = Game.Do("tap " + p);
        Has(s, "[txtUpgradeCount] " + steps, "[txtUseCoinUpgrade] " + cost, "[txtStatNext] " + next);
        s = Game.Do("tap btnUpgradeOk");
        Has(s, "coin " + (10000 - int.Parse(cost, NumberStyles.AllowThousands)) + " ", next);
    }

    // While playing, the meat refills one each 15 minutes up to 15, then shows MAX and stops.
    [Fact]
    public void MeatRefillsEveryFifteenMinutesUpToTheCap()
    {
        Game.ToLobby();
        PaymentManager.instance.MeatCountDown(2);
        Has(Game.Do("frames 1"), "meat 13", "[txtMeatTime] 14:59");
        Has(Pass(900), "meat 14");
        Has(Pass(900), "meat 15", "[txtMeatTime] MAX");
        Has(Pass(900), "meat 15", "[txtMeatTime] MAX");
    }

    // Packages for jewels: 100 gives 400,000 coins, 200 gives 1,500,000 and 5 meat, any other price
    // 5,000,000 and 15 meat (meat never past 15).
    [Theory]
    [InlineData(0, 100, 405000, 5)]
    [InlineData(1, 200, 1505000, 10)]
    [InlineData(2, 300, 5005000, 15)]
    public void PackageRewardsFollowThePrice(int page, int price, int coin, int meat)
    {
        Game.ToLobby();
        PaymentManager.instance.JewelCountSave(200);
        PaymentManager.instance.MeatCountSave(-10);
        Game.Do("tap btnCoinPackage");
        Game.Do("tap btnCoinPack" + page);
        Game.Do("togleAgree.isOn true");
        Has(Game.Do("tap btnAgreeBuy"), $"coin {coin}  jewel {300 - price}  meat {meat}");
    }

    // In-app packs, once the store has been paid: each product its own coins, jewels and meat.
    [Theory]
    [InlineData(0, 335000, 200, 10)]
    [InlineData(2, 4505000, 600, 15)]
    [InlineData(4, 20005000, 1600, 15)]
    public void PaidPackRewardsFollowTheProduct(int pack, int coin, int jewel, int meat)
    {
        Game.ToLobby();
        PaymentManager.instance.MeatCountSave(-10);
        StandInStore.AnswerPaid = true;
        try { Game.Do("tap btnBuyJewelPack" + pack); }
        finally { StandInStore.AnswerPaid = false; }
        Has(Game.Do("tap btnPurchaseOk"), $"coin {coin}  jewel {jewel}  meat {meat}");
    }

    // The six save files hold exactly what the game holds, encrypted with its key (YOUR_AES_KEY).
    [Fact]
    public void SaveFilesHoldTheGameDataEncrypted()
    {
        string save = Game.ToLobby();
        PaymentManager.instance.CoinCountSave(1234);
        DataManager d = DataManager.instance;
        d.Enchant("Attack", 3);
        string dir = Path.Combine(save, ".CMReS2019Lannovel");
        string Read(string file) => AESWithJava.Con.Program.Decrypt(File.ReadAllText(Path.Combine(dir, file + "2019Lannovel.json")), "YOUR_AES_KEY");
        foreach ((string file, object data) in new (string, object)[] { ("UA", d.myAssets), ("MST", d.myTimeList),
            ("MCIF", d.myChr), ("CTL", d.collection), ("MCTL", d.myCollection), ("MQL", d.questList) })
            Assert.True(JsonNode.DeepEquals(JsonNode.Parse(JsonMapper.ToJson(data)), JsonNode.Parse(Read(file))), file);
        Assert.Contains("\"Coin\":6234", Read("UA"));
        Assert.Contains("\"Attack\":250", Read("MCIF"));
        Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() =>
            AESWithJava.Con.Program.Decrypt(File.ReadAllText(Path.Combine(dir, "UA2019Lannovel.json")), "another key"));
    }
}
