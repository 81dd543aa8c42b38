/*
 * Counts combo hits, shows the count, and sets the player's bonus damage by tier. ComboTextStanby
 * finds the player and must run before TextPlay, which uses it. Each TextPlay adds hits and
 * restamps the timer, and the ComboTextCheck loop resets the combo once 1.8 s pass without a hit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class ComboText : MonoBehaviour 
{
    public static ComboText instance;

    
    private PlayerMovement player;

    private Animator comboAnim;
    private Image comboImg;
    private Text comboTxt;
    
    /// <summary>
    /// Resets set this to 1, not 0, so a TextPlay(1) right after a reset shows 2.
    /// </summary>
    public int comboTotalCount; //  이펙트 사용
    private float comboTimer;
    private bool comboCheck;

    private void Awake() 
    {
        instance = this;    
    }

    // Use this for initialization
    void Start ()
    {
        comboImg  = GetComponentInChildren<Image>(); 
        comboTxt = GetComponentInChildren<Text>();
        comboAnim = GetComponent<Animator>();
        
        // GetComponentInChildren searches the object itself first, so these calls resolve to
        // comboTxt and comboImg themselves and hide them.
        comboTxt.GetComponentInChildren<Text>().enabled = false;
        comboImg.GetComponentInChildren<Image>().enabled = false;
    }

    public void ComboTextStanby()
    {
        player = GameObject.FindGameObjectWithTag("PLAYER").GetComponent<PlayerMovement>();
        StartCoroutine(ComboTextCheck());

    }

    IEnumerator ComboTextCheck()
    {
        while(GameManager.instance.waveState)
        {
            // While no hit arrives, this reset repeats on every 0.01 s pass, so combo power stays
            // 0 and ComboEffectStop keeps being called.
            if(Time.time - comboTimer  > 1.8f)
            {
                player.playerComboPower = 0;
                comboCheck = false;
                comboAnim.SetBool("isCombo", false);
                comboTotalCount = 1;
                EffectManager.instance.ComboEffectStop();
              
            }

            yield return new WaitForSeconds(0.01f);
        }


    }

    public void ComboTextStop()
    {
        comboCheck = false;
        comboAnim.SetBool("isCombo", false);
        // A zero timer makes the check loop treat the combo as expired on its next pass.
        comboTimer = 0;
        comboTotalCount = 1;
        EffectManager.instance.ComboEffectStop();
        
    }

    public void TextPlay(int hit)  
    {
        comboCheck = true;
        comboTimer = Time.time;
        comboAnim.SetBool("isCombo", true);
        comboTotalCount += hit;

        EnabledComboText();

        comboTxt.text =comboTotalCount.ToString();
        
        EffectManager.instance.ComboEffectStart(comboTotalCount);   

        // Tiers are checked in rising order, so the highest tier reached wins. At 80 hits the 1.2x
        // and then the 1.5x branch run, and a playerPower of 15 gives (int)22.5 = 22.
        if(comboTotalCount >= 50)
        {

            player.playerComboPower = (int)(player.playerPower * 1.2f);
            comboTxt.color = Color.yellow;
  
        }
        if(comboTotalCount >= 75)
        {
            player.playerComboPower = (int)(player.playerPower * 1.5f);
            comboTxt.color = Color.green;
   
        }
        if(comboTotalCount >= 100)
        {
            player.playerComboPower = player.playerPower * 2;
            comboTxt.color = Color.red;
    
        }
        if(comboTotalCount< 50)
        {
            player.playerComboPower = 0;
            comboTxt.color = Color.white;
          
        }

        if(GameManager.instance.BonusStage == false)    //  보너스 스테이지가 아닐경우
        {   //  TotalScoreManager : GameManager가 가지고있는 Score나 ComboCount를 모아줌 
            TotalScoreManager.instance.ComboCountCheck(comboTotalCount);  
        }

        // ComboQuest holds the best combo saved so far; only a higher count is saved.
        int comboQuests = DataManager.instance.myAssets.ComboQuest;
        if(comboQuests < comboTotalCount)    //  저장된 최고 콤보보다 큰경우 저장 
        {
             DataManager.instance.SaveBestTotalCombo(comboTotalCount);
        }

        // These are exact matches only: a jump from 48 to 51 in one call plays no sound.
        if(comboTotalCount == 50 || comboTotalCount == 75 || comboTotalCount == 100)    //  50, 75, 100 콤보에서 사운드 호출
        {
            SoundManager.instance.ComboSoundPlay(0);
        }
    }

    void EnabledComboText()
    {
        if(comboCheck)
        {
            comboTxt.GetComponentInChildren<Text>().enabled = true;
            comboImg.GetComponentInChildren<Image>().enabled = true;
        }
        else
        {
            comboTxt.GetComponentInChildren<Text>().enabled = false;
            comboImg.GetComponentInChildren<Image>().enabled = false;
        }
    }
}
