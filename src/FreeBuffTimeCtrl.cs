/*
 * Shows the free coin buff countdown from DateTimeManager every frame and switches its icons.
 * StartCoinBuff sets PaymentManager.buffCoin to 3 and starts the buff. Update writes 1 to the same
 * field on every frame in which freeBuff is true, so whichever writes last decides the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeBuffTimeCtrl : MonoBehaviour
{
    private DateTimeManager dateTimeMgr;

    public Text[]   txtFreeBuffTimer;
    public Image[]  imgFreeBuff;


    ///////////FREE BUFF///////////
    public GameObject iconFreeBuff;

    private PaymentManager paymentMgr;

    void Start()
    {
        // Cached in Start; Update and StartCoinBuff use both, so the managers must exist by then.
        this.dateTimeMgr = DateTimeManager.instance;
        this.paymentMgr = PaymentManager.instance;
    }

    public void StartCoinBuff()
    {   // 프리버프 동작시 버프 갯수별로 가중치를 곱한다.
        paymentMgr.buffCoin = 3;
        dateTimeMgr.FreeBuffStart();
    }


    // FreeBuff의 타이머와 비활성화 아이콘 체크하는 함수
    private int buffhour;
    private int buffMin;
    private int buffSec;

    void Update()
    {
        buffhour = DateTimeManager.instance.freeBuffCurrTimeHour;
        buffMin = DateTimeManager.instance.freeBuffCurrTimeMinute;
        buffSec = DateTimeManager.instance.freeBuffCurrTimeSecond;

        // Each part prints with two digits, e.g. 5 becomes "05"; a minute or second value of 60 is
        // also shown as "00".
        if(buffhour == 0)
        {
            txtFreeBuffTimer[0].text = "00";
        }
        else
        {
            txtFreeBuffTimer[0].text = buffhour.ToString("00");
        }

        if(buffMin == 0 || buffMin == 60)
        {
            txtFreeBuffTimer[1].text = "00";
        }
        else
        {
            txtFreeBuffTimer[1].text = buffMin.ToString("00");
        }

        if(buffSec == 0 || buffSec == 60)
        {
            txtFreeBuffTimer[2].text = "00";
        }
        else
        {
            txtFreeBuffTimer[2].text = buffSec.ToString("00");
        }

        // While freeBuff is true, the countdown is hidden, the lock icon is removed and the
        // multiplier is 1; otherwise the countdown and the lock icon show.
        if (dateTimeMgr.freeBuff)
        {
            imgFreeBuff[0].enabled = true;
            imgFreeBuff[1].enabled = false;
            for (int i = 0; i < txtFreeBuffTimer.Length; i++)
            {
                txtFreeBuffTimer[i].enabled = false;
            }


            // 버프 갯수별 가중치
            paymentMgr.buffCoin = 1;
            // 잠금표시 제거
            iconFreeBuff.SetActive(false);
        }
        else
        {
            imgFreeBuff[0].enabled = false;
            imgFreeBuff[1].enabled = true;
            
            for (int i = 0; i < txtFreeBuffTimer.Length; i++)
            {
                txtFreeBuffTimer[i].enabled = true;
            }

            iconFreeBuff.SetActive(true);
        }
    }
}
