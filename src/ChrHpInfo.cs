/*
 * Shows the player's HP as text and as a fill bar during a wave, and switches a screen warning
 * effect on below 20%. StandByChrHp needs a player tagged PLAYER and an object named screenEff to
 * exist. It starts a loop that polls every 0.01 s while GameManager.instance.waveState is true,
 * and ChrHpReset stops that loop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ChrHpInfo : MonoBehaviour 
{
	public Text  chrHpTxt;
    public Image chrHpImg;

    private PlayerMovement playerHp;
    private ScreenCautionEff imgEff;

    public void StandByChrHp()
    {
        playerHp = GameObject.FindGameObjectWithTag("PLAYER").GetComponent<PlayerMovement>();
        imgEff = GameObject.Find("screenEff").GetComponent<ScreenCautionEff>();
        chrHpImg.color = Color.red;
        StartCoroutine(PlayerHpInfo());
    }

    IEnumerator PlayerHpInfo()
    {
        while(GameManager.instance.waveState)
        {
            int hp = playerHp.playerCurrHp;
            int hpMax = playerHp.playerMaxHp;
            
            chrHpTxt.text = hp.ToString() + "/" + hpMax;
            chrHpImg.fillAmount = (float)hp / (float)hpMax;

            // While waveState stays true and HP is at or below zero, this branch, including the
            // PlayerDie call, runs again on each pass.
            if(playerHp.playerCurrHp <= 0)
            {                
                chrHpTxt.text = 0.ToString() + "/" + 0.ToString();
                chrHpImg.fillAmount = 0;    //  캐릭터의 현재 HP-Time이 0 보다 작으면 
                playerHp.PlayerDie();       // 프리팹 캐릭터에게 플레이어 다이 메세지를 보냄 
            }

            // e.g. 15 of 100 HP gives a fill of 0.15, which turns the warning on; at zero HP it is
            // on as well.
            if(chrHpImg.fillAmount < 0.2f)
            {
                imgEff.ScreenCautionEffect(true);
            }
            else
            {
                imgEff.ScreenCautionEffect(false);
            }

            yield return new WaitForSeconds(0.01f);
        }

    }

    public void ChrHpReset()
    {
        StopAllCoroutines();
    }

}
