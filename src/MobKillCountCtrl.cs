/*
 * Each reported kill is added to running totals, which are saved and checked against quests.
 * During a regular wave, a separate counter also counts down from mobMaxCnt. When that counter
 * reaches zero, GameManager's mobKillMax is set and the target for later waves grows.
 * MonsterKillCntStandBy reloads the totals from saved assets and resets the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobKillCountCtrl : MonoBehaviour
{
    public int mobMaxCnt = 20;

    public Text mobCountTxt;

    public int mobSaveCnt;
    public int totalKillCount;
    int mobCutCount;

    int mobMaxStage;

    private PlayerMovement player;

    // Start is called before the first frame update
    void Start()
    {
        mobSaveCnt = mobMaxCnt;
        mobCountTxt.text = mobMaxCnt.ToString();
    }

    public void MonsterCount(int mobCnt)
    {
        totalKillCount = totalKillCount + mobCnt;
        mobCutCount = mobCutCount + mobCnt;

        // The player is found by the PLAYER tag on each call, and only its isDead flag is used
        // below.
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        
        DataManager.instance.SaveMobKillCount(totalKillCount, mobCutCount);
        QuestManager.instance.MobKillQuestCheck(totalKillCount);

        // 인게임에서만 증가
        if (GameManager.instance.waveState && !player.isDead && !GameManager.instance.BonusStage && !GameManager.instance.BossStage)
        {
            // With mobMaxCnt 20, a kill of 1 moves the counter from 20 to 19 and shows 19. Nothing
            // is subtracted once time is over.
            if (mobSaveCnt >= 0 && !GameManager.instance.timeOver)
            {
                mobSaveCnt = mobSaveCnt - mobCnt;
                mobCountTxt.text = mobSaveCnt.ToString();
            }

            // 0 이하로는 내려가지 않는다    
            if(mobSaveCnt <= 0)
            {
                mobCountTxt.text = 0.ToString();
                GameManager.instance.mobKillMax = true;
                // Each call that finds the counter at zero or below adds 10, until the target
                // reaches the cap of 100. So 20 climbs to 30, then 40, and so on up to 100.
                if (mobMaxCnt < 100)
                {
                    mobMaxCnt += 10;
                }
            }
        }

        if (GameManager.instance.timeOver)
        {
            mobCountTxt.text = mobSaveCnt.ToString();
        }
    }

    public void MonsterKillCntStandBy()
    {
        // 1. 데이터에 누적된 몰킬수를 저장
        totalKillCount = DataManager.instance.myAssets.TotalKillCount;

        // 2. 전 스테이지에서 자른 몰킬수를 저장
        mobCutCount = DataManager.instance.myAssets.MonsterCut;

        // 3. Max 스테이지 체크
        mobMaxStage = GameManager.instance.stageNum;

        // 5. 저장된 킬카운트로 몰킬횟수 지정
        mobSaveCnt = mobMaxCnt;


        // 보스 및 보너스 구간시 킬카운트 지정
        if (GameManager.instance.BonusStage)
        {
            mobCountTxt.text = "Bonus!!";
            mobCountTxt.fontSize = 70;
        }
        else if (GameManager.instance.BossStage)
        {
            mobCountTxt.text = "Boss!!";
            mobCountTxt.fontSize = 70;
        }
        else
        {
            mobCountTxt.text = mobMaxCnt.ToString();
            mobCountTxt.fontSize = 120;
        }
    }
}
