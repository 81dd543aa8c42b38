/*
 * Keeps one persistent coin and jewel display. While GameManager reports the game as on, it
 * refreshes both texts from PaymentManager every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaymentCtrl : MonoBehaviour
{
    public static PaymentCtrl instance;

    // 다이아 / 코인
    public Text[] txt;

    long coinNum;
    int jewelNum;

    public Animator anim;

    private void Awake()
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

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(UIPaymentBarUpdate());
    }

    IEnumerator UIPaymentBarUpdate()
    {
        // The condition is checked only between refreshes. Once isGameOn is false the loop ends,
        // and this class does not restart it.
        while (GameManager.instance.isGameOn)
        {
            jewelNum = PaymentManager.instance.totalSaveJewel;
            coinNum = PaymentManager.instance.totalSaveCoin;

            // The "#,###" format turns 0 into an empty string, so zero is written as "0" directly.
            // 1234567 becomes "1,234,567", using the current culture's separator.
            if (coinNum == 0)
            {
                txt[0].text = "0";
            }
            else
            {
                txt[0].text = GetThousandCommaText(coinNum);
            }

            if (jewelNum == 0)
            {
                txt[1].text = "0";
            }
            else
            {
                txt[1].text = GetThousandCommaText(jewelNum);
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    // UI 코인값 , 붙이는 코드
    public string GetThousandCommaText(long data)
    {
        return string.Format("{0:#,###}", data);
    }
}
