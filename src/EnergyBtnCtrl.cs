/*
 * Tracks a three-step energy gauge shown by four button images (index 0 empty to 3 full) and a hit
 * counter that raises an item-drop flag. StandByEnergyBtn finds the player and starts EnergyCheck,
 * which polls every 0.1 s while waveState holds. Start sets the gauge full, so the full-gauge
 * effect is started one second after standby.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EnergyBtnCtrl : MonoBehaviour 
{
    public static EnergyBtnCtrl instance;
    public Button btnEg;
    public PlayerMovement player;
    public Image[] btnImage;
    public ComboText comboText;

    /// <summary>
    /// True once the gauge is full; cleared when the special skill attack begins.
    /// </summary>
    public bool useBtn  = false;
    /// <summary>
    /// Gauge level from 0 to 3; EnergyCheck clamps anything above 2 to 3.
    /// </summary>
    public int itemMax = 0;
    public bool itemDrop;    

    private float hitTimer;
    private int hitTotalCnt;
    /// <summary>
    /// Hits must exceed this value, so 31 hits within the window set itemDrop.
    /// </summary>
    private int hitToDropItem = 30;
    private void Awake() 
    {
        instance = this;    
    }

    void Start () 
    {
        BtnReset();
        itemMax = 3;
    }

    public void StandByEnergyBtn()
    {
        hitTotalCnt = 0;
        player = GameObject.FindWithTag("PLAYER").GetComponent<PlayerMovement>();
        StartCoroutine(EnergyCheck());  //  EnergyCheck 코루틴 호출
        // Invoke finds the method by this string after 1 s, so the name must match.
        Invoke("EnergyParticleCheck", 1.0f);
    }

    private void EnergyParticleCheck()
    {
        if(itemMax == 3)
        {
            EnergyParticleCtrl.instance.EnergyParticleStart();
        }
    }
    
    private IEnumerator EnergyCheck()   //  무기 스킬을 눌러 에너지를 계산하는 코루틴 
    {
        while(GameManager.instance.waveState)
        {
            // Hits more than 1.8 s apart do not add up toward a drop.
            if(Time.time - hitTimer > 1.8f)
            {
                hitTotalCnt = 0;
            }
            // Using the special skill empties the gauge; no switch case handles 0, so the empty
            // image is shown here.
            if(player.isSkillSpAttacking)
            {
                useBtn      = false;
                itemMax     = 0;
                
                btnImage[3].enabled = false;
                btnImage[2].enabled = false;
                btnImage[1].enabled = false;
                btnImage[0].enabled = true;
            }

            if(itemMax > 2) // 스킬 아이템 획득 갯수가 2보다 크면
            {
                useBtn  = true; // Energy Use
                itemMax = 3;
            }

            switch(itemMax)
            {
            case 1:
                btnImage[0].enabled = false;
                btnImage[2].enabled = false;
                btnImage[3].enabled = false;
                btnImage[1].enabled = true;
                break;

            case 2:
                btnImage[0].enabled = false;
                btnImage[1].enabled = false;
                btnImage[3].enabled = false;
                btnImage[2].enabled = true;
                break;

            case 3:
                btnImage[0].enabled = false;
                btnImage[1].enabled = false;
                btnImage[2].enabled = false;
                btnImage[3].enabled = true;
                // Started once, so the full-gauge effect keeps playing.
                if (!EnergyParticleCtrl.instance.egMax.activeSelf)
                {
                    EnergyParticleCtrl.instance.EnergyParticleStart();
                }
                break;

            }


            yield return new WaitForSeconds(0.1f);
        }
        
    }

    public void CheckHit(int hit)
    {
        hitTimer = Time.time;
        hitTotalCnt += hit;
        // e.g. hits of 10, 10 and 10 reach 30 and do not drop; a fourth 10 makes 40, which sets
        // itemDrop and restarts the count.
        if(hitTotalCnt > hitToDropItem)
        {
            itemDrop = true;
            hitTotalCnt = 0;
        }
    }

    void BtnReset() //  애너지 버튼 초기화
    {
        btnImage[0].enabled = true;
        btnImage[1].enabled = false;
        btnImage[2].enabled = false;
        btnImage[3].enabled = false;

    }

}
