using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuestAlarmCtrl : MonoBehaviour
{
    public static QuestAlarmCtrl instance;

    DataManager dataMgr;

    // 업적, 컬렉션
    public Image[] imgQuest;

    private void Awake()
    {
        // The last Awake wins.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // 데이터매니저
        dataMgr = DataManager.instance;

        // 알람 감추기
        for (int i = 0; i < imgQuest.Length; i++)
        {
            imgQuest[i].enabled = false;
        }

        // The badges start hidden. The checks only turn them on, and the button clicks turn them
        // off.
        QuestAlarmCheck();
    }

    public void QuestAlarmCheck()
    {
        // 컬렉션 || 업적
        StartCoroutine(isQuestCollectionCheck());
        StartCoroutine(isQuestAchievementCheck());
    }


    /// <summary>
    ///
    ///          업적    컬렉션
    /// 몬스터     O         X
    /// 파괴물     O         X
    /// 캐릭터     O         X
    /// 보상      X          O
    /// 
    /// </summary>
    /// <returns></returns>
    // 보상받기 버튼을 누를수 있는조건 = 아직 보상을 받지 않았으며 && 조건을 충족한것들
    IEnumerator isQuestAchievementCheck()
    {
        // Badge 0 lights if any quest has CompleteCount 1 and QuestComplete exactly "InComplete"
        // (case-sensitive). The loop runs in the first step, so the check takes effect
        // immediately.
        for (int i = 0; i < DataManager.instance.questList.Count; i++)
        {
            if (DataManager.instance.questList[i].CompleteCount == 1 
                && DataManager.instance.questList[i].QuestComplete == "InComplete")
            {
                imgQuest[0].enabled = true;
            }
        }
        yield return null;
    }

    IEnumerator isQuestCollectionCheck()
    {
        for (int i = 0; i < dataMgr.myCollection.Count; i++)
        {
            // Badge 1 lights for any collection entry with Number 1 and a nonzero Reward.
            if (dataMgr.myCollection[i].Number == 1 && dataMgr.myCollection[i].Reward != 0)
            {
                imgQuest[1].enabled = true;
            }
        }
        yield return null;
    }


    public void OnAchievementButtonClick()
    {
        imgQuest[0].enabled = false;
    }

    public void OnCollectionButtonClick()
    {
        imgQuest[1].enabled = false;
    }

}
