/*
 * Shows the free jewel countdown from DateTimeManager every frame and swaps between two jewel
 * images. When freeJewel is true, image 0 is shown and the timer texts are hidden; otherwise image
 * 1 and the countdown are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeJewelTimeCtrl : MonoBehaviour
{
    public Text[]   txtFreeJewelTimer;
    public Image[]  imgFreeJewel;

    private int jewelHour;
    private int jewelMin;
    private int jewelSec;

    void Update()
    {

        jewelHour = DateTimeManager.instance.freeJewelCurrTimeHour;
        jewelMin = DateTimeManager.instance.freeJewelCurrTimeMinute;
        jewelSec = DateTimeManager.instance.freeJewelCurrTimeSecond;

        // Hour, minute and second each print with two digits, e.g. 7 as "07"; here a value of 60
        // in any of them also shows as "00".
        if(jewelHour == 0 || jewelHour == 60)
        {
            txtFreeJewelTimer[0].text = "00";
        }
        else
        {
            txtFreeJewelTimer[0].text = jewelHour.ToString("00");
        }


        if(jewelMin == 0 || jewelMin == 60)
        {
            txtFreeJewelTimer[1].text = "00";
        }
        else
        {
            txtFreeJewelTimer[1].text = jewelMin.ToString("00");
        }

        if(jewelSec == 0 || jewelSec == 60)
        {
            txtFreeJewelTimer[2].text = "00";
        }
        else
        {
            txtFreeJewelTimer[2].text = jewelSec.ToString("00");
        }

        //  프리쥬얼 셋팅
        if (DateTimeManager.instance.freeJewel)
        {
            imgFreeJewel[0].enabled = true;
            imgFreeJewel[1].enabled = false;
            for (int i = 0; i < txtFreeJewelTimer.Length; i++)
            {
                txtFreeJewelTimer[i].enabled = false;
            }
        }
        else
        {
            imgFreeJewel[0].enabled = false;
            imgFreeJewel[1].enabled = true;
            for (int i = 0; i < txtFreeJewelTimer.Length; i++)
            {
                txtFreeJewelTimer[i].enabled = true;
            }
        }
    }
 }
