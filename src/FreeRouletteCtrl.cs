/*
 * Runs one free roulette spin. RouletteStart plays the spin animation and draws a number, and
 * RouletteResult maps that number to a result animation, a reward amount and a type. Three seconds
 * later RouletteStop sets the animator back to idle, re-enables the roulette buttons through
 * PopupUICtrl, and hands type and reward to popupAcquireCtrl. Awake publishes the instance so
 * other scripts can call it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeRouletteCtrl : MonoBehaviour
{
    public static FreeRouletteCtrl instance;

    // 룰렛돌릴 시간
    int rouletteCount;

    // 룰렛 숫자 이미지 변경
    Animator anim;
    int type;
    int reward;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        anim = this.gameObject.GetComponentInChildren<Animator>();
        anim.SetTrigger("isIdle");
    }

    public void RouletteStart()
    {
        type = 0;
        reward = 0; 

        anim.SetTrigger("isAction");
        // Random.Range with ints excludes the upper bound, so the draw is 0 to 999. For example,
        // 600 falls in 581 to 776, which gives isNum05 with reward 1000 and type 0.
        rouletteCount = Random.Range(0, 1000);
        RouletteResult(rouletteCount);
    }

    private void RouletteResult(int cnt)
    {
        if(cnt >= 0 && cnt <= 250)
        {
            anim.SetTrigger("isNum01");
            reward = 100;
            type = 0;
        }
        else if (cnt >= 251 && cnt <= 500)
        {
            anim.SetTrigger("isNum02");
            reward = 5;
            type = 2;
        }
        else if (cnt >= 501 && cnt <= 550)
        {
            anim.SetTrigger("isNum03");
            reward = 50;
            type = 1;
        }
        else if (cnt >= 551 && cnt <= 580)
        {
            anim.SetTrigger("isNum04");
            reward = 5000;
            type = 0;
        }
        else if (cnt >= 581 && cnt <= 776)
        {
            anim.SetTrigger("isNum05");
            reward = 1000;
            type = 0;
        }
        else if (cnt >= 781 && cnt <= 950)
        {
            anim.SetTrigger("isNum06");
            reward = 7;
            type = 2;
        }
        else if (cnt >= 777 && cnt <= 780)
        {
            anim.SetTrigger("isNum07");
            reward = 200;
            type = 1;
        }
        else if (cnt >= 951 && cnt <= 1000)
        {
            anim.SetTrigger("isNum08");
            reward = 15;
            type = 2;
        }

        // Invoke counts scaled time, so this delay stretches whenever Time.timeScale is lowered.
        Invoke("RouletteStop", 3.0f);
    }

    public void RouletteStop()
    {
        anim.SetTrigger("isIdle");
        PopupUICtrl.instance.ButtonRouletteCheck(false);
        popupAcquireCtrl.instance.RouletteResult(type, reward);
    }
}
