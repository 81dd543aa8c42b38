/*
 * Mirrors DateTimeManager's meat timer and meat count into a main text and a mini text, polling
 * the manager every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeatTimeCtrl : MonoBehaviour
{
    // 고기 시간
    public Text txtMeatTime;
    public Text txtMeatTimeMini;

    // 고기 개수
    public Text txtMeatCount;
    public Text txtMeatCountMini;

    DateTimeManager dateTimeMgr;
    GameManager gameMgr;

    int meatMin;
    int meatSec;
    int meatCnt;

    void Start()
    {
        // 데이터매니저
        dateTimeMgr = DateTimeManager.instance;

        // 게임매니저
        gameMgr = GameManager.instance;

        // The fields have not been read from the manager yet at this point. Start therefore shows
        // their default values until the first Update overwrites them.
        if (meatCnt != 15)
        {
            txtMeatTime.enabled = true;
        }

        txtMeatTime.text = meatMin.ToString("00") + ":" + meatSec.ToString("00");
        txtMeatTimeMini.text = meatMin.ToString("00") + ":" + meatSec.ToString("00");


        txtMeatCount.text = meatCnt.ToString("00");
        txtMeatCountMini.text = meatCnt.ToString("00");
    }
    void Update()
    {
        // 고기 남은시간 보이기
        meatMin = dateTimeMgr.meatCurrentTimeMinute;
        meatSec = dateTimeMgr.meatCurrentTimeSecond;
        meatCnt = dateTimeMgr.meatCurrentCnt;

        if(meatMin == 0 || meatMin == 60)
        {
            txtMeatTime.text = "00:" + meatSec.ToString("00");
            txtMeatTimeMini.text = "00:" + meatSec.ToString("00");
        }

        // Minutes and seconds are padded to two digits, and a seconds value of 0 or 60 shows as
        // 00. For 4 minutes 7 seconds, both texts read "04:07".
        if (meatSec == 0 || meatSec == 60)
        {
            txtMeatTime.text = meatMin.ToString("00") + ":00";
            txtMeatTimeMini.text = meatMin.ToString("00") + ":00";
        }
        else
        {
            txtMeatTime.text = meatMin.ToString("00") + ":" + meatSec.ToString("00");
            txtMeatTimeMini.text = meatMin.ToString("00") + ":" + meatSec.ToString("00");
        }


        // At 15 or more meat, the time is replaced with "MAX". The count is written unpadded, so 7
        // shows as "7" here, while Start pads it to "07".
        if (meatCnt >= 15)
        {
            txtMeatTime.text = "MAX";
            txtMeatTimeMini.text = "MAX";
        }

        // 고기 개수 보이기
        txtMeatCount.text = meatCnt.ToString();
        txtMeatCountMini.text = meatCnt.ToString();
    }
   
}
