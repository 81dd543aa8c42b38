using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 17-22 (waves, combat, pickups, wave end, boss and bonus waves, pause) and the rules under
// them. Hits and pickups are the engine messages the start delivers (`send ...`).
public class StageTests
{
    static string Do(string line) => Game.Do(line);
    static GameManager Gm => GameManager.instance;
    static PlayerMovement Player => GameObject.Find("Player").GetComponent<PlayerMovement>();

    // Lobby -> start popup -> start (one meat) -> intro -> Ingame; gives the first wave's banner.
    static string ToStage(string save = null)
    {
        Game.ToLobby(save);
        Do("tap btnPlay");
        Do("tap btnStageStart");
        return Do("wait 6");
    }

    // Plays waves, each cleared (kill target through the real counter; a bonus wave by its
    // time-out), up to the results of the first wave after which `at` holds.
    static void PlayUntil(Func<bool> at)
    {
        for (int wave = 0; wave < 40; wave++)
        {
            Do("tap btnWaveStart");
            if (Gm.BonusStage) Do("wait 31");
            else Kills(100);
            Do("wait 1");
            Do("tap btnResult");
            if (at()) return;
            Next();
        }
        throw new Exception("never reached");
    }

    // Counts kills on the wave's kill counter (set up directly, as a test does).
    static void Kills(int n) => GameObject.Find("UI_Ingame").GetComponent<MobKillCountCtrl>().MonsterCount(n);

    static string Next() => Do("tap btnNextStage") + Do("wait 6");

    // The first live object named 0, 1 or 2 under the parent (pooled monsters are named so).
    static GameObject Mob(string parent = "DestroyStage")
    {
        for (int i = 0; i < 60; i++)
        {
            GameObject g = new[] { "0", "1", "2" }.Select(n => GameObject.Find(parent + "/" + n)).FirstOrDefault(x => x != null);
            if (g != null) return g;
            Do("frames 3");
        }
        throw new Exception("no monster under " + parent);
    }

    // One hit of a player collider (switched on by its animation event) on a live monster.
    static GameObject Hit(string coll, string parent = "DestroyStage")
    {
        GameObject mob = Mob(parent);
        Do("send " + parent + "/" + mob.name + " OnTriggerEnter " + coll);
        return mob;
    }

    // The newest floating damage number: its value and whether it shows "Critical!".
    static (int dmg, bool crit) LastDamage()
    {
        DamageText t = Host.AllObjects.Select(o => o.GetComponent<DamageText>()).Last(d => d != null && d.gameObject.activeInHierarchy);
        return (-int.Parse(t.damageText.text), t.critImg.enabled);
    }

    static int Num(string screen, string label) => int.Parse(Regex.Matches(screen, @"\[" + label + @"\] (-?\d+)").Last().Groups[1].Value);

    static bool Shown(string name) => GameObject.Find(name) is GameObject g && g.GetComponent<Image>().enabled;

    [Fact]
    public void WaveStartsOnTapMonstersSpawnAndChaseTimerAndKillCounterRunDown()
    {
        string banner = ToStage();
        Assert.Contains("[txtWave] WAVE 1", banner);
        Assert.Contains("[StagePopup] isStart", banner);
        string s = Do("tap btnWaveStart");
        Assert.Contains("[txtTimerNum] 60", s);
        Assert.Contains("[txtMobCount] 20", s);

        GameObject mob = Mob();
        Vector3 p = mob.transform.position;
        Assert.Contains(Enumerable.Range(0, 4), i => Vector3.Distance(p, GameObject.Find("mobPoint0_" + i).transform.position) < 1.5f);
        float before = Vector3.Distance(p, Player.transform.position);
        s = Do("wait 1");
        Assert.True(Vector3.Distance(mob.transform.position, Player.transform.position) < before - 2f);
        Assert.InRange(Num(s, "txtTimerNum"), 57, 59);
        Transform board = GameObject.Find("PlayerHudBoard").transform, cam = GameObject.FindWithTag("MainCamera").transform;
        Assert.True(Vector3.Distance(board.up, cam.up) < 0.01f && Vector3.Distance(board.forward, cam.forward) < 0.01f); // the HP board faces the camera upright

        Do("send Player Skill02ColliderCheck 5");
        Hit("collSkill02");
        Assert.Contains("[txtMobCount] 19", Do("frames 1"));

        // The countdown stops at the kill target, before the wave ends a beat later.
        WaveTimerCtrl timer = GameObject.Find("txtTimerNum").GetComponent<WaveTimerCtrl>();
        Kills(100);
        Host.RunFrames(1);
        float left = timer.clearTimer;
        Host.RunFrames(1);
        Assert.Equal(left, timer.clearTimer);
    }

    [Fact]
    public void HitsRollDamageComboAndDropsAndThePlayerDiesOfMonstersShotsAndTraps()
    {
        ToStage();
        Do("tap btnWaveStart");
        Do("send Player NormalColliderCheck 30");
        GameObject mob = Hit("collNormal0");
        (int d, bool crit) = LastDamage();
        Assert.InRange(d, crit ? 214 : 107, crit ? 234 : 117); // power 100 + 7..17, doubled on a crit
        Assert.Equal((300f - d) / 300f, mob.GetComponent<MobMovement>().hpBar.fillAmount, 3);
        Assert.Contains("[txtCombo] 2", Do("frames 1"));

        // The special: the gauge starts full; the button empties it and its colliders hit.
        Do("tap btnEnergy");
        Assert.True(AfterImageEffectCtrl.instance.afterImgEffect); // its after-image trail runs
        Assert.Contains(Host.AllObjects, o => o.name.EndsWith("AfterImage"));
        Do("send Player SkillSpColliderCheck 1");
        Hit("collSkillSp0");
        Assert.True(LastDamage().dmg >= 3 * 100 + 272);
        Assert.Equal(0, EnergyBtnCtrl.instance.itemMax);
        Assert.Contains("[txtMobCount] 19", Do("frames 1")); // one-shot
        Collider sp = GameObject.Find("collSkillSp0").GetComponent<Collider>();
        mob = Mob(); // two killing blows in one step: one death, one kill
        mob.SendMessage("OnTriggerEnter", sp);
        mob.SendMessage("OnTriggerEnter", sp);
        Assert.Contains("[txtMobCount] 18", Do("frames 1"));
        mob = Mob(); // knocked down while chasing: down until its animation ends it
        Do("send DestroyStage/" + mob.name + " monsterDownOn");
        Do("wait 1");
        Assert.True(mob.GetComponent<MobMovement>().mobInvincibility);
        Do("send DestroyStage/" + mob.name + " monsterDownOff");
        Assert.Contains(Host.AllObjects, o => o.name == "itemCoin(Clone)" && o.activeSelf);

        // A monster's blow, a monster's shot, then tacks until the low-HP warning and death.
        mob = Mob();
        Do("send DestroyStage/" + mob.name + " monsterAttackOn");
        int hp = Num(Do("send DestroyStage/" + mob.name + " OnTriggerEnter Player"), "txtChrHp");
        Assert.InRange(hp, 1000 - 39, 1000 - 20);
        Do("send DestroyStage/" + mob.name + " OnMobProjectile 0");
        Assert.InRange(Num(Do("send mobProjectile0 OnTriggerEnter Player"), "txtChrHp"), hp - 59, hp - 30);
        string s = "";
        for (int i = 0; i < 12 && !s.Contains("isFail"); i++)
        {
            Assert.Equal(Player.playerCurrHp < 200, Shown("imgScreenCaution"));
            s = Do("send trapTack_0_0 OnTriggerEnter Player") + Do("wait 1");
        }
        Assert.Contains("[StagePopup] isFail", s);
        Assert.True(Player.isDead);
    }

    [Fact]
    public void PickupsPayCoinsByStageAndHealPowerSpeedAndTime()
    {
        ToStage();
        Do("tap btnWaveStart");
        Do("send trapTack_0_0 OnTriggerEnter Player");
        Assert.Contains("[txtChrHp] 1000/1000", Do("send itemMaxHp OnTriggerEnter Player"));
        PlayUntil(() => Gm.stageNum == 3 && Gm.waveStep > 3); // stage #4: boss minions do not end the wave
        Next();
        Do("tap btnWaveStart");
        for (int i = 0; i < 3; i++) { Do("send trapTack_3_1 OnTriggerEnter Player"); Do("wait 1"); } // 700 HP
        Do("send Player Skill02ColliderCheck 100");
        string[] kinds = { "itemHp", "itemPw", "itemSp", "itemCl" };
        var got = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 300 && got.Count < 4; i++)
        {
            Hit("collSkill02", "DestroyBoss");
            foreach (string k in kinds.Where(k => !got.Contains(k) && GameObject.Find(k + "(Clone)") != null))
            {
                got.Add(k);
                PlayerMovement p = Player;
                int dmg = p.normalDamage;
                float timer = GameObject.Find("txtTimerNum").GetComponent<WaveTimerCtrl>().clearTimer;
                Do("send " + k + "(Clone) OnTriggerEnter Player");
                if (k == "itemHp") Assert.Equal(900, p.playerCurrHp);
                if (k == "itemPw") Assert.True(p.normalDamage >= dmg + 150 - 10);
                if (k == "itemSp") { Do("stick 1 0"); float x = p.transform.position.x; Do("wait 1"); Assert.InRange(p.transform.position.x - x, 9f, 10.2f); Do("stick 0 0"); } // 8/s for 1.2 s
                if (k == "itemCl") Assert.InRange(GameObject.Find("txtTimerNum").GetComponent<WaveTimerCtrl>().clearTimer - timer, 3f - 0.3f, 5f);
            }
        }
        Assert.Equal(4, got.Count);

        long coins = PaymentManager.instance.totalSaveCoin;
        GameObject coin = Host.AllObjects.First(o => o.name == "itemCoin(Clone)" && o.activeInHierarchy);
        Do("send " + coin.name + " OnTriggerEnter Player");
        Assert.Equal(coins + 4 * PaymentManager.instance.buffCoin, PaymentManager.instance.totalSaveCoin);
    }

    [Fact]
    public void TheLastStageEndsWithTheAllClearMessage()
    {
        Game.ToLobby();
        DataManager.instance.SaveUserStageClear(7);
        Assert.Contains("[txtStageCnt] #8 Stage", Do("tap btnPlay"));
        Do("tap btnStageStart");
        Do("wait 6");
        PlayUntil(() => Gm.waveStep > 3);
        Next(); // the last boss
        Do("tap btnWaveStart");
        Do("send Player Skill02ColliderCheck 100");
        for (int i = 0; i < 200 && !Gm.BossStageClear; i++) Do("send BOSSWastebasket(Clone) OnTriggerEnter collSkill02");
        Do("tap btnResult");
        Next();
        PlayUntil(() => Gm.BonusStageClear);
        Assert.Contains("isAllClear", Do("tap btnNextStage"));
        Assert.True(Gm.allStageClear);
    }

    [Fact]
    public void WaveEndsClearOrFailWithResultsRewardScoresRestartUpgradeProgressAndHome()
    {
        ToStage();
        Do("tap btnWaveStart");
        Do("send Player Skill02ColliderCheck 100");
        string s = "";
        for (int i = 0; i < 100 && !s.Contains("isClear"); i++) s = Do("send DestroyStage/" + Mob().name + " OnTriggerEnter collSkill02");
        Assert.Contains("[StagePopup] isClear", s);
        long coins = PaymentManager.instance.totalSaveCoin;
        s = Do("tap btnResult");
        Assert.Contains("[PopupUI] isResult", s);
        Assert.Contains("[txtWaveResult] Wave 1", s);
        Assert.Contains("[txtRewardCoin] " + (100 + PopupUICtrl.instance.coin), s);
        int score = TotalScoreManager.instance.totalScore;
        Assert.Contains("[txtBestScore] New Best : " + score, s);
        Assert.Equal(score, DataManager.instance.myAssets.TotalScore);
        Assert.Contains("[txtWave] WAVE 2", Next());

        Do("tap btnWaveStart");
        GoogleMobileAds.Api.MobileAds.Shown.Clear();
        Assert.Contains("[StagePopup] isFail", Do("wait 61")); // time over
        Assert.Single(GoogleMobileAds.Api.MobileAds.Shown); // the game-over interstitial
        Do("tap btnResult");
        Assert.Contains("isUpgradeFail", Do("tap btnResultUpgrade"));
        Do("tap btnInUpAttack");
        Do("tap btnUpgradeOk");
        Assert.True(DataManager.instance.myChr[0].Attack > 100);
        Assert.True(PaymentManager.instance.totalSaveCoin < coins);
        int meat = PaymentManager.instance.totalSaveMeat;
        Do("tap btnReStart");
        Assert.Contains("[txtWave] WAVE 1", Do("wait 2"));
        Assert.Equal(meat - 1, PaymentManager.instance.totalSaveMeat);

        PlayUntil(() => Gm.BonusStageClear);
        Assert.Contains("[txtStageNum] #2", Next());
        Assert.Equal(1, DataManager.instance.myAssets.StageClear);
        Do("tap btnInGameHome");
        Assert.Contains("scene Lobby", Do("wait 2"));
        Assert.Contains("[txtStageCnt] #2 Stage", Do("tap btnPlay"));
    }

    [Fact]
    public void BossWaveBonusWaveAndStageTraps()
    {
        ToStage();
        PlayUntil(() => Gm.stageNum == 2);
        Next();
        Do("tap btnWaveStart");
        Do("send trapPaste_2_0 OnTriggerEnter Player"); // paste: slowed for 10 s
        Do("wait 9");
        Assert.True(Player.isPaste);
        Do("wait 2");
        Assert.False(Player.isPaste);
        PlayUntil(() => Gm.stageNum == 3);
        Next();
        Do("tap btnWaveStart");
        Do("send trapChaos_3_0 OnTriggerEnter Player"); // chaos: the stick works backwards
        Do("stick 1 0");
        float x = Player.transform.position.x;
        Do("wait 1");
        Assert.True(Player.transform.position.x < x - 4f);
        Do("stick 0 0");

        PlayUntil(() => Gm.stageNum == 3 && Gm.waveStep > 3);
        Assert.Contains("[txtBossCaution] WARNING! BOSS APPROACHING", Do("tap btnNextStage"));
        Assert.Contains("[txtWave] Boss Wave!!", Do("wait 6"));
        string s = Do("tap btnWaveStart");
        Assert.Contains("[txtMobCount] Boss!!", s);
        Assert.Contains("[txtTimerNum] 120", s);
        Assert.Contains("[txtBossHpInfo] 6000/6000", s);
        const string boss = "BOSSPencilCase(Clone)";
        Do("send Player Skill02ColliderCheck 100");
        s = Do("send " + boss + " OnTriggerEnter collSkill02");
        Assert.InRange(Num(s, "txtBossHpInfo"), 6000 - 2 * 619, 6000 - 453);
        Assert.True(GameObject.Find("bossHpBarGreen").GetComponent<Image>().fillAmount < 1f);
        Assert.Equal(1f, GameObject.Find("bossHpBarRed").GetComponent<Image>().fillAmount);
        MobMovement mm = GameObject.Find(boss).GetComponent<MobMovement>();
        int hp = Num(Do("send " + boss + " OnTriggerEnter Player"), "txtChrHp");
        Assert.InRange(hp, 1000 - 99, 1000 - 50); // a touch with the skill off: its blow alone
        Do("wait 10"); // the skill's cool-down
        Assert.True(GameObject.Find(boss).GetComponent<Animator>().GetBool("isSkill01"));
        Do("send " + boss + " monsterSkill01AttackOn");
        Assert.InRange(Num(Do("send " + boss + " OnTriggerEnter Player"), "txtChrHp"), hp - 99 - 159, hp - 50 - 80);
        Assert.Equal(80, mm.mobSkill01Dmg); // the roll leaves its range alone
        while (mm.currHp > 2 * 2 * 619) Do("send " + boss + " OnTriggerEnter collSkill02");
        while (mm.currHp > 0) mm.SendMessage("OnTriggerEnter", GameObject.Find("collSkill02").GetComponent<Collider>()); // as `send`, without its frames
        Vector3 at = mm.transform.position; // the drops: a coin and 10 more
        Assert.True(Host.AllObjects.Count(o => o.name == "itemCoin(Clone)" && o.activeSelf && Vector3.Distance(o.transform.position, at) < 0.5f) >= 11);
        Assert.Contains("[StagePopup] isClear", Do("frames 1"));
        Assert.Null(GameObject.Find("bossHpBarGreen"));
        Assert.Contains("[txtWaveResult] Boss Wave!!", Do("tap btnResult"));

        Assert.Contains("[txtWave] Bonus Wave!!", Next());
        s = Do("tap btnWaveStart");
        Assert.Contains("[txtMobCount] Bonus!!", s);
        Do("wait 2");
        Do("send Player Skill02ColliderCheck 100");
        for (int i = 0; i < 10 && DataManager.instance.myAssets.StonePigCnt == 0; i++)
            Do("send BonusStagePool/StonePig(Clone) OnTriggerEnter collSkill02");
        Assert.Equal(1, DataManager.instance.myAssets.StonePigCnt);
        long coins = PaymentManager.instance.totalSaveCoin;
        bool gold = GameObject.Find("GoldPig(Clone)") != null;
        Do("send " + (gold ? "GoldPig(Clone)" : "BonusCoin(Clone)") + " OnTriggerEnter Player");
        Assert.Equal(coins + (gold ? 20000 : 4), PaymentManager.instance.totalSaveCoin);
        Assert.Contains("[StagePopup] isClear", Do("wait 30"));
        Assert.Contains("[txtWaveResult] Bonus Wave!!", Do("tap btnResult"));
        Assert.Equal(4, DataManager.instance.myAssets.StageClear);
    }

    // The eraser boss: a touch hurts with its blow, and with a skill only while that skill's
    // collider is on; the skills' damage rolls stay in their ranges.
    [Fact]
    public void EraserBossSkillsHurtOnlyWhileOn()
    {
        Game.ToLobby();
        DataManager.instance.SaveUserStageClear(5);
        Do("tap btnPlay");
        Do("tap btnStageStart");
        Do("wait 6");
        PlayUntil(() => Gm.waveStep > 3);
        Next();
        Do("tap btnWaveStart");
        const string boss = "BOSSChalkEraser(Clone)";
        MobMovement mm = GameObject.Find(boss).GetComponent<MobMovement>();
        int hp = Num(Do("send " + boss + " OnTriggerEnter Player"), "txtChrHp");
        Assert.InRange(hp, 1000 - 119, 1000 - 70);
        Do("send " + boss + " monsterSkill01AttackOn");
        Assert.InRange(Num(Do("send " + boss + " OnTriggerEnter Player"), "txtChrHp"), hp - 119 - 159, hp - 70 - 80);
        Assert.Equal((80, 120), (mm.mobSkill01Dmg, mm.mobSkill02Dmg));
    }

    [Fact]
    public void PauseStopsTheWaveAndResumeOrClosingSettingsRunsIt()
    {
        ToStage();
        Do("tap btnWaveStart");
        Do("wait 2");
        Assert.Contains("[PopupUI] isPause", Do("tap btnPause"));
        int t = Num(Do("frames 1"), "txtTimerNum");
        Assert.Equal(t, Num(Do("wait 3"), "txtTimerNum"));
        Assert.True(Num(Do("tap btnResume") + Do("wait 2"), "txtTimerNum") <= t - 2);

        t = Num(Do("tap btnPause"), "txtTimerNum");
        Assert.Contains("isSetting", Do("tap btnPauseSetting"));
        Do("musicSlider.value 0.25");
        Assert.Equal(t, Num(Do("wait 1"), "txtTimerNum"));
        Assert.Contains("isPauseOff", Do("tap btnSettingsX"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("saveMusicVol"));
        Assert.True(Num(Do("wait 2"), "txtTimerNum") < t);
    }

    // Normal hit: power + 7..17 x (power / 100); skill 1: 2 x power + 98..128 x; skill 2: 3 x
    // power + 153..319 x; special: 3 x power + 272..383 x; a crit (roll 0..99 under the crit
    // stat) doubles it, shows "Critical!" and pushes back 2 instead of 0.7.
    [Theory]
    [InlineData("collNormal0", "NormalColliderCheck", 1, 7, 17, 0)]
    [InlineData("collNormal0", "NormalColliderCheck", 1, 7, 17, 100)]
    [InlineData("collSkill01", "Skill01ColliderCheck", 2, 98, 128, 0)]
    [InlineData("collSkill02", "Skill02ColliderCheck", 3, 153, 319, 0)]
    [InlineData("collSkillSp0", "SkillSpColliderCheck", 3, 272, 383, 0)]
    public void DamageRollsAndCrits(string coll, string animEvent, int times, int lo, int hi, int crit)
    {
        ToStage();
        Do("tap btnWaveStart");
        Player.playerCrit = crit; // no upgrade reaches 0 or 100 (the data: 5 to 30)
        Do("send Player " + animEvent + " 30");
        int f = crit == 100 ? 2 : 1;
        for (int i = 0; i < 5; i++)
        {
            GameObject mob = Mob();
            Vector3 before = mob.transform.position;
            mob.SendMessage("OnTriggerEnter", GameObject.Find(coll).GetComponent<Collider>()); // as `send`, without its frames
            Assert.Equal(crit == 100 ? 2f : 0.7f, Vector3.Distance(before, mob.transform.position), 3);
            Do("frames 1");
            (int d, bool c) = LastDamage();
            Assert.Equal(crit == 100, c);
            Assert.InRange(d, f * (times * 100 + lo), f * (times * 100 + hi));
        }
    }

    // Hits within 1.8 s chain (the count starts at 1, so the first hit shows 2); from 50 the power
    // bonus is 1.2 x power, from 75 1.5 x, from 100 2 x; the combo text turns yellow, green, red
    // and the best combo is saved. Played on boss-wave minions, whose kills do not end the wave.
    [Fact]
    public void ComboPowerBonusSteps()
    {
        ToStage();
        PlayUntil(() => Gm.stageNum == 3 && Gm.waveStep > 3);
        Next();
        Do("tap btnWaveStart");
        Player.playerCrit = 0; // rolls without crits (see DamageRollsAndCrits)
        Do("wait 5");
        Do("send Player NormalColliderCheck 100");
        Text txt = GameObject.Find("txtCombo").GetComponent<Text>();
        for (int combo = 2; combo <= 101; combo++)
        {
            Do("send DestroyBoss/" + Mob("DestroyBoss").name + " OnTriggerEnter collNormal0");
            int bonus = combo - 1 >= 100 ? 200 : combo - 1 >= 75 ? 150 : combo - 1 >= 50 ? 120 : 0; // when this hit's damage was rolled
            Assert.InRange(LastDamage().dmg, 100 + bonus + 7, 100 + bonus + 17);
            Assert.Equal(combo.ToString(), txt.text);
            Assert.Equal(combo >= 100 ? Color.red : combo >= 75 ? Color.green : combo >= 50 ? Color.yellow : Color.white, txt.color);
        }
        Assert.Equal(101, DataManager.instance.myAssets.ComboQuest);
    }

    // GameManager ends a wave on the first of kill target, boss death, time over or death, then
    // judges it clear if the kill target (or boss) was reached or it is a bonus wave. A kill
    // after death no longer counts.
    [Theory]
    [InlineData("kill, die", false, "isClear")]
    [InlineData("die, kill", false, "isFail")]
    [InlineData("die", true, "isClear")]
    public void ClearAndFailPrecedence(string order, bool bonus, string result)
    {
        ToStage();
        if (bonus) { PlayUntil(() => Gm.waveStep > 3); Next(); }
        Do("tap btnWaveStart");
        for (int i = 0; i < 9; i++) { Do("send trapTack_0_0 OnTriggerEnter Player"); Do("wait 1"); } // 100 HP left
        GameObject tack = GameObject.Find("trapTack_0_0"), player = GameObject.Find("Player");
        foreach (string step in order.Split(", ")) // in one frame
            if (step == "kill") Kills(100);
            else tack.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Contains("[StagePopup] " + result, Do("frames 1"));
    }
}
