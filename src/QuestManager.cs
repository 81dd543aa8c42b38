using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the daily quests complete against the player's progress and shows them on the
/// achievement panel. A quest's QuestContent starts with the measure it counts: "Kill"
/// (myAssets.TotalKillCount), "Combo" (myAssets.ComboQuest) or "Stage" (myAssets.StageQuest).
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager instance;

    // 업적 패널 퀘스트 칸 (questList 순서): 내용, 상태, 보상 버튼
    public Text[] txtQuestContent;
    public Text[] txtQuestState;
    public Button[] btnQuestReward;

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

    // Combo and stage progress is saved during play, so it is checked every frame; the lobby badge
    // (QuestAlarmCtrl) then finds the quest complete when the lobby loads.
    void Update()
    {
        if (DataManager.instance.OnJsonLoad)
        {
            QuestCompleteCheck();
        }
    }

    public void QuestCompleteCheck()
    {
        User my = DataManager.instance.myAssets;

        for (int i = 0; i < DataManager.instance.questList.Count; i++)
        {
            string content = DataManager.instance.questList[i].QuestContent;

            if (content.StartsWith("Kill"))
            {
                QuestCheck(i, my.TotalKillCount);
            }
            else if (content.StartsWith("Combo"))
            {
                QuestCheck(i, my.ComboQuest);
            }
            else if (content.StartsWith("Stage"))
            {
                QuestCheck(i, my.StageQuest);
            }
        }
    }

    public void MobKillQuestCheck(int kills)
    {
        for (int i = 0; i < DataManager.instance.questList.Count; i++)
        {
            if (DataManager.instance.questList[i].QuestContent.StartsWith("Kill"))
            {
                QuestCheck(i, kills);
            }
        }
    }

    /// <summary>
    /// A reached quest stays complete until the daily reset (the kill count restarts each game).
    /// Its slot then offers the reward button until the reward is claimed ("Complete").
    /// </summary>
    void QuestCheck(int i, int progress)
    {
        QuestList quest = DataManager.instance.questList[i];

        if (quest.CompleteCount == 0 && progress >= quest.QuestCondition)
        {
            quest.CompleteCount = 1;
            // No quest has ID -1: this only saves the list with its new CompleteCount.
            DataManager.instance.SaveQuestList(-1);
        }

        bool reward = quest.CompleteCount == 1 && quest.QuestComplete == "InComplete";

        if (i < txtQuestContent.Length)
        {
            txtQuestContent[i].text = quest.QuestContent;
        }
        if (i < txtQuestState.Length)
        {
            if (quest.QuestComplete == "Complete")
            {
                txtQuestState[i].text = "Clear";
            }
            else if (reward)
            {
                txtQuestState[i].text = "Reward";
            }
            else
            {
                txtQuestState[i].text = Mathf.Min(progress, quest.QuestCondition) + " / " + quest.QuestCondition;
            }
        }
        if (i < btnQuestReward.Length)
        {
            btnQuestReward[i].enabled = reward;
        }
    }
}
