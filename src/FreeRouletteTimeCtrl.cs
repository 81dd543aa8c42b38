/*
 * Each frame this copies the free roulette countdown from DateTimeManager into three texts. It
 * then switches between that countdown and the free roulette effect according to DateTimeManager's
 * freeRoulette flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeRouletteTimeCtrl : MonoBehaviour
{
    // 프리룰렛 타이머
    public Text[] txtFreeRouletteTimer;

    // 다이아몬드 프리룰렛 이펙트
    public GameObject imgFreeRoulette;
    public RawImage rawImgOnFreeRoulett;

    int rltHour;
    int rltMin;
    int rltSec;

    void Update()
    {
        // 프리룰렛 타이머
        rltHour = DateTimeManager.instance.freeRouletteCurrTimeHour;
        rltMin = DateTimeManager.instance.freeRouletteCurrTimeMinute;
        rltSec = DateTimeManager.instance.freeRouletteCurrTimeSecond;

        // Indexes 0, 1 and 2 of txtFreeRouletteTimer hold hours, minutes and seconds. A value of 0
        // or 60 shows as "00", and any other value is padded to two digits, so 7 shows as "07".
        if(rltHour == 0 || rltHour == 60)
        {
            txtFreeRouletteTimer[0].text = "00";
        }
        else
        {
            txtFreeRouletteTimer[0].text = rltHour.ToString("00");
        }
        if (rltMin == 0 || rltMin == 60)
        {
            txtFreeRouletteTimer[1].text = "00";
        }
        else
        {
            txtFreeRouletteTimer[1].text = rltMin.ToString("00");
        }
        if (rltSec == 0 || rltSec == 60)
        {
            txtFreeRouletteTimer[2].text = "00";
        }
        else
        {
            txtFreeRouletteTimer[2].text = rltSec.ToString("00");
        }

        // While freeRoulette is true, both effect images show and every timer text is hidden;
        // otherwise the reverse holds. This is set again on every frame.
        if (DateTimeManager.instance.freeRoulette)
        {
            imgFreeRoulette.SetActive(true);
            rawImgOnFreeRoulett.enabled = true;

            for (int i = 0; i < txtFreeRouletteTimer.Length; i++)
            {
                txtFreeRouletteTimer[i].enabled = false;
            }
        }
        else
        {
            imgFreeRoulette.SetActive(false);
            rawImgOnFreeRoulett.enabled = false;
            for (int i = 0; i < txtFreeRouletteTimer.Length; i++)
            {
                txtFreeRouletteTimer[i].enabled = true;
            }
        }
    }
}
