/*
 * Drives the lobby's reward and menu screens through typed lines and checks the results in two
 * places: the screen text the driver returns and the game's singletons (QuestManager,
 * CollectionManager, PopupUICtrl and others). Bal and Prize read numbers out of that text.
 * ToStage, Wave and Home chain the taps and waits of one game, and PlayStage1 builds a whole stage
 * from them. Random.InitState fixes the rolls so stages and spins repeat. Tests that check
 * persistence call Program.Quit and then boot again on the same save folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Lobby jobs 11-16 (roulette, quests, collection, settings, Play Games, tutorial/help/credits/store/exit)
// and the rules they rest on: roulette bands, quest completion and single payment.
public class LobbyRewardTests
{
    // coin, jewel, meat as the screen's last line shows them.
    static long[] Bal(string screen)
    {
        // The pattern needs exactly two spaces between the pairs. If nothing matches, the groups
        // are empty and long.Parse throws, so a screen without the balance line fails the test
        // here. The result is indexed 0 coin, 1 jewel, 2 meat.
        Match m = Regex.Match(screen, @"coin (\d+)  jewel (\d+)  meat (\d+)");
        return new[] { long.Parse(m.Groups[1].Value), long.Parse(m.Groups[2].Value), long.Parse(m.Groups[3].Value) };
    }

    // Plays one wave: the normal attack's animation event keeps its collider on while it hits monsters.
    static void Wave()
    {
        Game.Do("tap btnWaveStart");
        Game.Do("wait 3");
        // The loop runs at most 500 times so that a wave that never ends cannot hang the test; the
        // assert after it then fails instead. NormalColliderCheck is re-sent on every 20th pass
        // (0, 20, 40...), and every pass sends one trigger hit.
        for (int n = 0; GameManager.instance.waveState && n < 500; n++)
        {
            if (n % 20 == 0) Game.Do("send Player NormalColliderCheck 10");
            Game.Do("send 0 OnTriggerEnter collNormal0");
        }
        Assert.False(GameManager.instance.waveState);
    }

    static void ToStage()
    {
        Random.InitState(7); // the same rolls every run
        Game.Do("tap btnPlay");
        Game.Do("tap btnStageStart");
        Game.Do("wait 7");
    }

    static void Home()
    {
        // The result button comes first, then the in-game home button; the 2-second wait lets the
        // lobby come up before the next line.
        Game.Do("tap btnResult");
        Game.Do("tap btnInGameHome");
        Game.Do("wait 2");
    }

    // Clears stage 1 (three waves and the bonus wave) and goes home.
    static void PlayStage1()
    {
        ToStage();
        // Each of the three normal waves is played out by hits, then the result and next-stage
        // buttons lead on, and 5 seconds pass before the next wave.
        for (int w = 0; w < 3; w++)
        {
            Wave();
            Game.Do("tap btnResult");
            Game.Do("tap btnNextStage");
            Game.Do("wait 5");
        }
        // The bonus wave is started and then only waited on for 62 seconds, with no hits sent,
        // before Home.
        Game.Do("tap btnWaveStart");
        Game.Do("wait 62");
        Home();
    }

    static string Spin(string start)
    {
        // Returns the screen 3.5 seconds after the tap, which is the screen the reward-popup and
        // prize asserts read.
        Game.Do(start);
        return Game.Do("wait 3.5");
    }

    /// <summary>
    /// Takes the digits and commas after the reward label and drops the commas, so "1,000" gives
    /// 1000. A screen without the label throws in int.Parse.
    /// </summary>
    static int Prize(string screen) => int.Parse(Regex.Match(screen, @"\[txtRouletteReward\] ([\d,]+)").Groups[1].Value.Replace(",", ""));

    [Fact]
    public void RouletteIsFreeWhenItsTimerAllowsElseCostsFiveJewelsAndOkGrantsThePrize()
    {
        Game.ToLobby();
        PaymentManager.instance.MeatCountSave(-15); // room for a meat prize
        string s = Game.Do("tap btnRoulette");
        Assert.Contains("[btnFreeRoulette] FREE", s);
        long[] before = Bal(s);

        s = Spin("tap btnFreeRoulette");
        Assert.Contains("[PopupAcquire] isRouletteResult", s);
        Assert.Equal(before, Bal(s)); // free, and nothing granted before OK
        // Gain per currency is the new balance minus the old one. With before {100, 20, 5}, after
        // {100, 20, 12} and a prize of 7, the gain is {0, 0, 7}. The next assert keeps only the
        // nonzero entries, so exactly one currency may change, and by the prize.
        long[] gain = Bal(Game.Do("tap btnRouletteRewardOk")).Zip(before, (a, b) => a - b).ToArray();
        Assert.Equal(new long[] { Prize(s) }, gain.Where(g => g != 0));

        Game.Do("tap btnRouletteClose");
        s = Game.Do("tap btnRoulette");
        // Once the free spin is used, only the jewel spin is offered, and its button shows the
        // price 5.
        Assert.DoesNotContain("btnFreeRoulette", s);
        Assert.Contains("[btnJewelRoulette] 5", s);
        long jewel = Bal(s)[1];
        // The jewel balance is read right after the spin, before OK. Since prizes are granted only
        // on OK, the drop is exactly the price, whatever is won.
        Assert.Equal(jewel - 5, Bal(Spin("tap btnJewelRoulette"))[1]);
        Game.Do("tap btnRouletteRewardOk");
        Game.Do("tap btnRouletteClose");

        Game.Do("wait 3700"); // the free spin's countdown (60 "minutes" of 61 ticks) has run out
        Assert.Contains("[btnFreeRoulette] FREE", Game.Do("tap btnRoulette"));
    }

    // Each band of the 0..999 roll gives its prize at both its edges.
    [Theory]
    [InlineData(0, 250, 0, 100)]
    [InlineData(251, 500, 2, 5)]
    [InlineData(501, 550, 1, 50)]
    [InlineData(551, 580, 0, 5000)]
    [InlineData(581, 776, 0, 1000)]
    [InlineData(777, 780, 1, 200)]
    [InlineData(781, 950, 2, 7)]
    [InlineData(951, 999, 2, 15)]
    public void RouletteBandsGiveTheirPrizeAtBothEdges(int low, int high, int currency, int prize)
    {
        Game.ToLobby();
        DateTimeManager.instance.FreeRouletteStart(); // the free spin used: the jewel spin is offered
        foreach (int roll in new[] { low, high })
        {
            // Meat is lowered again for each roll so that a meat prize always has room.
            PaymentManager.instance.MeatCountSave(-15);
            long[] before = Bal(Game.Do("tap btnRoulette"));
            int seed = 0;
            // Seeds are tried from 0 upward until the first Random.Range(0, 1000) draw equals the
            // wanted roll.
            while (true) { Random.InitState(seed); if (Random.Range(0, 1000) == roll) break; seed++; }
            // The search's own draw advanced the generator, so seeding again is needed for the
            // spin's first draw to give the same roll.
            Random.InitState(seed); // the spin's roll
            string s = Spin("tap btnJewelRoulette");
            Assert.Equal(prize, Prize(s));
            long[] gain = Bal(Game.Do("tap btnRouletteRewardOk")).Zip(before, (a, b) => a - b).ToArray();
            gain[1] += 5; // the spin's price
            // The expected gain has the prize at the currency's index and zero elsewhere. Currency
            // 2 with prize 7, for example, expects {0, 0, 7}.
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == currency ? (long)prize : 0), gain);
            Game.Do("tap btnRouletteClose");
        }
    }

    [Fact]
    public void KillComboAndStageQuestsCompleteShowTheBadgeAndPayTheirRewardOnce()
    {
        Game.ToLobby();
        // Quest badge 0 is off on a fresh lobby; only completed quests turn it on.
        Assert.False(QuestAlarmCtrl.instance.imgQuest[0].enabled);
        PlayStage1();
        Assert.True(QuestAlarmCtrl.instance.imgQuest[0].enabled);

        string s = Game.Do("tap btnAchievement");
        // Opening the quest list clears the badge, even though the rewards are still unclaimed.
        Assert.False(QuestAlarmCtrl.instance.imgQuest[0].enabled);
        foreach (int q in new[] { 0, 2, 3, 4 }) Assert.Contains("[txtQuestState" + q + "] Reward", s); // kills 50, combos 30 and 100, stage 1
        // Quest 1 is still in progress after one stage, so it shows a count out of 300 and no
        // reward.
        Assert.Matches(@"\[txtQuestState1\] \d+ / 300", s);
        Assert.Contains("[txtQuestState5] 1 / 3", s);
        Button[] offered = QuestManager.instance.btnQuestReward;
        // Reward buttons are enabled for exactly the completed quests 0, 2, 3 and 4.
        Assert.Equal(new[] { true, false, true, true, true, false }, offered.Select(b => b.enabled));

        long[] before = Bal(s);
        s = Game.Do("tap btnQuestReward0");
        Assert.Contains("[txtQuestReward] 1,000", s);
        s = Game.Do("tap btnQuestReward3");
        Assert.Contains("[txtQuestReward] 10", s);
        // The two claims add 1,000 coin and 10 jewel and leave meat unchanged.
        Assert.Equal(new[] { before[0] + 1000, before[1] + 10, before[2] }, Bal(s));
        Assert.Contains("[txtQuestState0] Clear", s);
        Assert.Contains("[txtQuestState3] Clear", s);
        // Claimed quests 0 and 3 lose their buttons, while 2 and 4 stay offered, which is how a
        // reward is kept to a single payment.
        Assert.Equal(new[] { false, false, true, false, true, false }, offered.Select(b => b.enabled));
    }

    // A claimed quest stays claimed (no button) and a completed unclaimed one stays offered, with
    // its badge, on the next launch; kills go on adding up across games.
    [Fact]
    public void QuestStatesSurviveARestartAndAClaimedQuestOffersNothingMore()
    {
        string save = Game.ToLobby();
        PlayStage1();
        long[] paid = Bal(Game.Do("tap btnQuestReward0"));
        // The kill count is taken before quitting, so the same count can be checked after the
        // restart.
        int kills = DataManager.instance.myAssets.TotalKillCount;
        Program.Quit();

        // Booting on the same save folder restarts the game with the earlier saves.
        Game.ToLobby(save);
        Assert.True(QuestAlarmCtrl.instance.imgQuest[0].enabled);
        string s = Game.Do("tap btnAchievement");
        // The balances after the restart equal those right after the claim, so the claim was saved
        // and is not paid again.
        Assert.Equal(paid, Bal(s));
        Assert.Contains("[txtQuestState0] Clear", s);
        Assert.Contains("[txtQuestState2] Reward", s);
        Assert.False(QuestManager.instance.btnQuestReward[0].enabled);
        Assert.True(QuestManager.instance.btnQuestReward[2].enabled);

        ToStage();
        Wave();
        Home();
        // One more wave must add at least 20 kills to the count carried over from the first game.
        Assert.True(DataManager.instance.myAssets.TotalKillCount >= kills + 20);
        // Claimed quest 0 stays without a button even after new kills.
        Assert.False(QuestManager.instance.btnQuestReward[0].enabled);
    }

    [Fact]
    public void FirstKillUnlocksTheMonstersCardWhoseRewardIsClaimedOnce()
    {
        Game.ToLobby();
        Assert.False(QuestAlarmCtrl.instance.imgQuest[1].enabled);
        ToStage();
        Wave();
        Home();
        // First throws if no card is named Pencil, which fails the test.
        Collect pencil = CollectionManager.instance.collect.First(c => c.mobName == "Pencil");
        // After the first Pencil kill, its card is enabled and shows both its new mark and its
        // black image, while Glue, not yet killed, stays locked.
        Assert.True(pencil.btn.enabled && pencil.imgTheNew.enabled && pencil.blackImg.enabled);
        Assert.False(CollectionManager.instance.collect.First(c => c.mobName == "Glue").btn.enabled);
        Assert.True(QuestAlarmCtrl.instance.imgQuest[1].enabled);

        long[] before = Bal(Game.Do("tap btnCollection"));
        Assert.False(QuestAlarmCtrl.instance.imgQuest[1].enabled);
        string s = Game.Do("tap btnPencil");
        Assert.Contains("[PopupAcquire] isCollect", s);
        // The first tap on the card pays 500 coin and clears the new mark and the black image.
        Assert.Equal(before[0] + 500, Bal(s)[0]);
        Assert.False(pencil.blackImg.enabled || pencil.imgTheNew.enabled);
        Game.Do("tap btnCollectionOk");

        // A second tap pays nothing more and only shows the card's name.
        s = Game.Do("tap btnPencil");
        Assert.Equal(before[0] + 500, Bal(s)[0]);
        Assert.Contains("[txtCollectName] Pencil", s); // already collected
    }

    static AudioSource Audio(string name) => GameObject.Find(name).GetComponent<AudioSource>();

    [Fact]
    public void SettingsAreSavedAppliedToTheAudioAndKeptAfterARestart()
    {
        string save = Game.ToLobby();
        Game.Do("tap btnCredit"); // a first run: effects and music at full volume
        Assert.Equal((1f, 1f), (SoundManager.instance.saveSoundVol, PopupUICtrl.instance.musicSlider.value));
        Game.Do("tap btnSetting");
        Game.Do("musicSlider.value 0.3");
        Game.Do("soundSlider.value 0.6");
        Game.Do("soundToggle.isOn false");
        // Turning the sound toggle off mutes the UI button sound at once.
        Assert.True(Audio("UIButtonSound").mute);
        Assert.Equal(0.3f, Audio("BackgroundBgm").volume, 3);
        Assert.Equal(0.6f, Audio("EnvironmentSound").volume, 3);
        Game.Do("tap btnSettingsX");
        // The file on disk is read here, so the check proves the value was written and not only
        // held in memory.
        Assert.Contains("\"saveMusicVol\":0.3", File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
        Program.Quit();

        Game.ToLobby(save);
        Assert.Equal(0.3f, Audio("BackgroundBgm").volume, 3);
        // After the restart, the music keeps its saved volume and stays unmuted, while the effects
        // stay muted.
        Assert.False(Audio("BackgroundBgm").mute);
        Assert.True(Audio("UIButtonSound").mute);
        Assert.True(Audio("EnvironmentSound").mute); // the ambient loop goes with the effects
        PopupUICtrl p = PopupUICtrl.instance;
        // All four widgets are compared at once as a tuple: both slider values and both toggle
        // states.
        Assert.Equal((0.3f, 0.6f, true, false), (p.musicSlider.value, p.soundSlider.value, p.musicToggle.isOn, p.soundToggle.isOn));
    }

    [Fact]
    public void PlayGamesSignsInAndOutAndGetsScoresAchievementsAndBoards()
    {
        // These lists are static, so entries from earlier tests in the same process would stay
        // unless cleared.
        PlayGamesPlatform.Scores.Clear();
        PlayGamesPlatform.Progress.Clear();
        PlayGamesPlatform.ShownUI.Clear();
        Game.ToLobby();
        // The lobby starts signed in, so the settings popup offers Sign out.
        Assert.Contains("[btnSignOut] Sign out", Game.Do("tap btnSetting"));
        string s = Game.Do("tap btnSignOut");
        Assert.Contains("[btnSignIn] Sign in", s);
        Assert.DoesNotContain("btnSignOut", s);
        Game.Do("tap btnCredit");
        Assert.Empty(PlayGamesPlatform.Progress); // not sent while signed out

        s = Game.Do("tap btnSignIn");
        Assert.Contains("[btnSignOut] Sign out", s);
        Assert.DoesNotContain("btnSignIn", s);
        Game.Do("tap btnCredit");
        // Once signed in, the credit screen reports the achievement at 100 percent progress.
        Assert.Contains(("ACHIEVEMENT_ID_FIRST_CREDIT", 100.0), PlayGamesPlatform.Progress);
        Game.Do("tap btnLeaderBoard");
        Game.Do("tap btnGGAchievement");
        // The two Play Games screens are recorded in the order they were opened.
        Assert.Equal(new[] { "leaderboard", "achievements" }, PlayGamesPlatform.ShownUI);

        ToStage();
        Wave();
        var boards = PlayGamesPlatform.Scores.Select(x => x.id).Distinct();
        // One wave sends scores to exactly these three boards, compared in alphabetical order
        // after removing repeats.
        Assert.Equal(new[] { "LEADERBOARD_ID_BEST_COMBO", "LEADERBOARD_ID_KNOCKDOWN", "LEADERBOARD_ID_TOTAL_COIN" }, boards.OrderBy(x => x));
        // The highest score sent to the combo board equals the saved ComboQuest value.
        Assert.Equal(DataManager.instance.myAssets.ComboQuest, PlayGamesPlatform.Scores.Where(x => x.id == "LEADERBOARD_ID_BEST_COMBO").Max(x => x.score));
    }

    [Fact]
    public void TutorialHelpCreditsStoreLinkAndExit()
    {
        // Boot is used instead of ToLobby because the screen from the first start tap must be
        // inspected.
        string save = Game.Boot();
        Game.Do("wait 8");
        Assert.Contains("isFirst", Game.Do("tap btnTabToStart")); // the first lobby opens the tutorial
        Game.Do("tap btnReadTutorial");
        Assert.Contains("[PopupUI] isHelp", Game.Do("tap btnHelp"));
        Assert.Contains("[PopupUI] isCredit", Game.Do("tap btnCredit"));
        Game.Do("tap btnPlayStore");
        // The store button opens exactly one address, the game's store page.
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.EvreTra.CutMasterV0" }, Host.OpenedUrls);

        Assert.Contains("[PopupAcquire] isExit", Game.Do("key Escape"));
        Game.Do("tap btnAcquireX");
        // Closing the exit popup with X does not quit; only btnExitYes sets QuitRequested.
        Assert.False(Host.QuitRequested);
        Game.Do("tap btnExitYes");
        Assert.True(Host.QuitRequested);
        Program.Quit();

        // Booting again on the same save shows the tutorial was saved as read.
        Game.Boot(save);
        Game.Do("wait 8");
        Assert.DoesNotContain("isFirst", Game.Do("tap btnTabToStart")); // read: not shown again
    }
}
