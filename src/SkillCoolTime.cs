/*
 * Runs a skill button's cooldown. resetCoolTime starts a countdown from coolTime, and Update fills
 * the Image as the countdown drains and sets chkCoolTimeOn once it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillCoolTime : MonoBehaviour
{
    public Image img;
    public Button btn;

    private PlayerMovement player;    
    public float coolTime;
    private float leftTime;
    public bool chkCoolTimeOn = false;    

    void Start()
    {
        btn = gameObject.GetComponent<Button>();
        img = gameObject.GetComponent<Image>();        
    }

    /// <summary>
    /// Must be called before resetCoolTime, which reads player.
    /// </summary>
    public void SkillCoolTimeStanby()
    {
        player = GameObject.FindWithTag("PLAYER")
            .GetComponent<PlayerMovement>();
    }

    void Update()
    {
        if (leftTime > 0f)
        {
            leftTime -= Time.deltaTime;
           
            if (leftTime < 0f)
            {
                leftTime = 0f;
                chkCoolTimeOn = true;
            }

            else
            {
                chkCoolTimeOn = false;
            }

            // For example, coolTime 10 with 4 seconds left gives fill 0.6.
            var fill = 1f - (leftTime / coolTime);

            if (img)
            {
                img.fillAmount = fill;
            }            
        }
    }

    public void resetCoolTime()
    {
        if (player.isDown)
            return;

        // Restarts only when idle, so presses during a cooldown are ignored.
        if (leftTime == 0f)
        {
            leftTime = coolTime;
        }
    }
}
