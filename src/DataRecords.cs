/*
 * Plain data records for the user profile, monsters, collections, timers, quests and purchase
 * logs. DataManager builds them from parsed JSON and writes most of them back with
 * JsonMapper.ToJson. For those records, the public field names are the saved JSON keys.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

#region User

/// <summary>
/// DataManager reads each of these fields by the same name when loading, so renaming a field breaks
/// the next load of a file saved under the old name.
/// </summary>
[Serializable]
public class User
{
    public int ID;
    public long Coin;
    public int Jewel;
    public int Meat;
    public int TotalScore;
    public string QuitTimeSecond;
    public int TotalKillCount;
    public int ComboQuest;
    public int SelectionID;
    public int StageClear;
    public int StageQuest;// 스테이지 퀘스트
    public int IsFirst; //퀘스트 패널 처음 보여줄 때.
    public int MonsterCut;
    public int StonePigCnt;
    public int GoldPigCnt;
    public int BestCombo;

    public long BestCoin;
    public int ADScount; //광고 시청 카운팅 무료재화

    public User(int id, long coin, int jewel, int meat, int totalScore, string timeSec, int killcnt, int comboQuest, int selectID, int clear, int quest, int first, int cut, int stone, int gold, int bestCombo, long bestCoin, int adsCount)
    {
        ID = id;
        Coin = coin;
        Jewel = jewel;
        Meat = meat;
        TotalScore = totalScore;
        QuitTimeSecond = timeSec;
        TotalKillCount = killcnt;
        ComboQuest = comboQuest;
        SelectionID = selectID;

        StageClear = clear;
        StageQuest = quest;

        IsFirst = first;
        MonsterCut = cut;
        StonePigCnt = stone;
        GoldPigCnt = gold;

        BestCombo = bestCombo;
        BestCoin = bestCoin;

        ADScount = adsCount;

    }

}
#endregion

#region Monster

/// <summary>
/// Filled from MonsterInfo.json by manual parsing, so its field names do not need to match that
/// file's uppercase keys.
/// </summary>
public class MonsterList
{
    public int ID;
    public string Name;
    public int Health;
    public int Attack;

    public MonsterList(int id, string name, int health, int attack)
    {
        ID = id;
        Name = name;
        Health = health;
        Attack = attack;

    }
}
#endregion

#region Collection

/// <summary>
/// Each entry is used both in the full list and in the player's list; the constructor takes number
/// before name.
/// </summary>
[Serializable]
public class Collection
{
    public string NAME;
    public int Number;
    public int Reward;

    public Collection(int number, string name, int reward)
    {
        NAME = name;
        Number = number;
        Reward = reward;
    }
}
#endregion

#region TimeList

/// <summary>
/// Each countdown is split into hour, minute and second parts. Meat has only minutes and seconds.
/// </summary>
[Serializable]
public class TimeList
{
    public int MeatTimeMin;
    public int MeatTimeSec;
    public int FreeJewelHour;
    public int FreeJewelMin;
    public int FreeJewelSec;
    public int FreeBuffHour;
    public int FreeBuffMin;
    public int FreeBuffSec;
    public int FreeRouletteHour;
    public int FreeRouletteMin;
    public int FreeRouletteSec;
    public TimeList(int meatMin, int meatSec, int jewelHour, int jewelMin, int jewelSec, int buffHour, int buffMin, int buffSec, int rltHour, int rltMin, int rltSec)
    {
        MeatTimeMin = meatMin;
        MeatTimeSec = meatSec;
        FreeJewelHour = jewelHour;
        FreeJewelMin = jewelMin;
        FreeJewelSec = jewelSec;
        FreeBuffHour = buffHour;
        FreeBuffMin = buffMin;
        FreeBuffSec = buffSec;
        FreeRouletteHour = rltHour;
        FreeRouletteMin = rltMin;
        FreeRouletteSec = rltSec;
    }

}
#endregion

#region Quest


[Serializable]
public class QuestList
{
    public int QuestID;
    public string QuestContent; //질문 내용
    public int QuestCondition; //질문 조건
    public int QuestRewardCoin; //퀘스트 보상 코인
    public int QuestRewardJewel; //퀘스트 보상 젬
    /// <summary>
    /// DataManager writes Complete or InComplete here.
    /// </summary>
    public string QuestComplete; //퀘스트 클리어
    public int CompleteCount;
    public QuestList(int id, string quest, int condition, int coin, int jewel, string complete, int cnt)
    {
        QuestID = id;
        QuestContent = quest;
        QuestCondition = condition;
        QuestRewardCoin = coin;
        QuestRewardJewel = jewel;
        QuestComplete = complete;
        CompleteCount = cnt;
    }
}
#endregion

#region LOG
/// <summary>
/// Its lowercase field names become the keys in the saved log file.
/// </summary>
[Serializable]
public class LogList
{

    public string purchaseTime;
    public int totalCoin;
    public int totalJewel;

    public LogList(string time, int coin, int jewel)
    {
        purchaseTime = time;
        totalCoin = coin;
        totalJewel = jewel;
    }

}
#endregion
