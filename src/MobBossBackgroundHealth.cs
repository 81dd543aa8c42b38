/*
 * Drives a three-segment boss health bar. Start finds the bar images and labels by scene object
 * name, fills every segment, then starts a coroutine that, about every 0.01 seconds, maps the boss
 * MobMovement's current HP onto three segments: a green top third, a yellow middle third and a red
 * last third. Each segment has a black backing that trails down toward it. Update rewrites the
 * numeric HP label each frame. Once GameManager.isBossDie is set, Update empties the red segment
 * and calls the boss manager's BossHpBarCheck. The coroutine loops only while isBossDie is false
 * and ends once the red segment is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MobBossBackgroundHealth : MonoBehaviour
{
    // GameManager Ctrl
    GameManager gameMgr;

    // Boss Object, Ctrl
    MobMovement mobBoss;
    MobBossManager bossMgr;

    /* boss HP Object */
    public Image[] imgBossHp;
    /// <summary>
    /// Index 0 is red (the last third), 1 is yellow and 2 is green (the first third) in both
    /// arrays; the black images sit behind the coloured ones and keep a higher fill for a moment
    /// after a hit.
    /// </summary>
    public Image[] imgBossHpBlack;
    public Text txtBossHpInfo;
    public Text txtBossName;

    /// <summary>
    /// HP held by one segment, mobHp / 3 in integer division, recomputed on every coroutine pass.
    /// </summary>
    int barMaxHp;
    /// <summary>
    /// HP counted inside the segment being drawn, after the thirds above it are subtracted.
    /// </summary>
    int barCurrHp;

    // Use this for initialization
    void Start()
    {
        // 게임 매니저 인스턴스 할당
        gameMgr = GameManager.instance;

        //boss Hp
        mobBoss = gameObject.GetComponent<MobMovement>();
        // These assignments replace entries, so both arrays must already hold at least three slots
        // from the Inspector.
        imgBossHp[0] = GameObject.Find("bossHpBarRed"   ).GetComponent<Image>(); ;
        imgBossHp[1] = GameObject.Find("bossHpBarYellow").GetComponent<Image>(); ;
        imgBossHp[2] = GameObject.Find("bossHpBarGreen" ).GetComponent<Image>();

        imgBossHpBlack[0] = GameObject.Find("bossHpBarRedBlack").GetComponent<Image>();
        imgBossHpBlack[1] = GameObject.Find("bossHpBarYellowBlack").GetComponent<Image>();
        imgBossHpBlack[2] = GameObject.Find("bossHpBarGreenBlack").GetComponent<Image>();

        txtBossHpInfo     = GameObject.Find("txtBossHpInfo").GetComponent<Text>();
        txtBossName       = GameObject.Find("txtBossName").GetComponent<Text>();
        bossMgr           = GameObject.Find("BossManager").GetComponent<MobBossManager>();
        
        // HP바 세팅
        for (int i = 0; i < 3; i++)
        {
            imgBossHp[i].fillAmount = 1;
            imgBossHpBlack[i].fillAmount = 1;
        }

        StartCoroutine(MobBossHPBarCtrl());
    }

    // Update is called once per frame
    void Update()
    {
        txtBossHpInfo.text = mobBoss.currHp + "/" + mobBoss.mobHp;
        // Overkill can push currHp below zero; the label then shows 0 instead of a negative
        // number.
        if (mobBoss.currHp < 0)
        {
            txtBossHpInfo.text = "0 / " + mobBoss.mobHp;
        }

        // gameMgr,의 bool 변수는 necroLife 스크립트 update()에서 true할당
        // boss 체력바 최종
        if (gameMgr.isBossDie)
        {
            imgBossHp[0].fillAmount = 0;
            imgBossHpBlack[0].fillAmount = 0;
            // This runs on every frame while isBossDie stays true, not just once.
            bossMgr.BossHpBarCheck();
        }
    }

    IEnumerator MobBossHPBarCtrl()
    {
        while (!gameMgr.isBossDie)
        {
            // With mobHp 300 each segment holds 100; with mobHp 301 it is still 100, because the
            // division drops the remainder.
            barMaxHp = (mobBoss.mobHp / 3);

            //보스체력바 마지막
            if (imgBossHp[0].fillAmount >= 0)
            {
                // Green counts HP above two thirds: mobHp 300 and currHp 250 give 250 - 200 = 50,
                // a fill of 50 / 100 = 0.5. Any currHp at or below 200 yields a fill of 0.
                barCurrHp = mobBoss.currHp - (mobBoss.mobHp / 3 * 2);

                imgBossHp[2].fillAmount = (float)barCurrHp / barMaxHp;
                if (imgBossHp[2].fillAmount < imgBossHpBlack[2].fillAmount)
                {
                    // The black backing drops 0.01 per pass and snaps to the coloured fill once it
                    // reaches or passes it, which produces the draining effect.
                    imgBossHpBlack[2].fillAmount -= 0.01f;
                    if (imgBossHp[2].fillAmount >= imgBossHpBlack[2].fillAmount)
                    {
                        imgBossHpBlack[2].fillAmount = (float)barCurrHp / barMaxHp;
                    }
                }
            }

            //보스체력바 중간
            if (imgBossHp[2].fillAmount <= 0)
            {
                // Yellow is only recomputed after green is empty: currHp 150 of 300 gives 150 -
                // 100 = 50, a fill of 0.5.
                barCurrHp = mobBoss.currHp - (mobBoss.mobHp / 3);

                imgBossHp[1].fillAmount = (float)barCurrHp / barMaxHp;
                if (imgBossHp[1].fillAmount < imgBossHpBlack[1].fillAmount)
                {
                    imgBossHpBlack[1].fillAmount -= 0.01f;
                    if (imgBossHp[1].fillAmount >= imgBossHpBlack[1].fillAmount)
                    {
                        imgBossHpBlack[1].fillAmount = (float)barCurrHp / barMaxHp;
                    }
                }
            }

            //보스체력바 첫번째바
            if (imgBossHp[1].fillAmount <= 0)
            {
                // Red uses raw currHp, so currHp 40 of 300 gives a fill of 0.4.
                barCurrHp = mobBoss.currHp;

                imgBossHp[0].fillAmount = (float)barCurrHp / barMaxHp;
                if (imgBossHp[0].fillAmount < imgBossHpBlack[0].fillAmount)
                {
                    imgBossHpBlack[0].fillAmount -= 0.01f;
                    if (imgBossHp[0].fillAmount >= imgBossHpBlack[0].fillAmount)
                    {
                        imgBossHpBlack[0].fillAmount = (float)barCurrHp / barMaxHp;
                    }
                }

                // 체력가 0일 시 스크립트 종료
                if (imgBossHp[0].fillAmount <= 0)
                {
                    // Leaves once the red segment is empty; the yield break is what ends this run.
                    StopCoroutine(MobBossHPBarCtrl());
                    yield break;
                }
            }
            // The trailing speed follows this wait: about 0.01 of a segment per pass.
            yield return new WaitForSeconds(0.01f);
        }
    }
}
