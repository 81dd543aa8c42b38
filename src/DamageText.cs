using UnityEngine;
using UnityEngine.UI;

// 데미지 텍스트
public class DamageText : MonoBehaviour
{
    public Animator anim;                   //  데미지 텍스트용 애니메이터
    public Animator criticalAnim;           //  크리티컬 텍스트용 에니메이터
    public Image    critImg;                //  크리티컬 이미지
    public Text     damageText;             //  데미지 텍스트
    public Outline  damageOutline;          //  데미지 텍스트 윤곽

    void Start ()
    {
        damageOutline = GetComponentInChildren<Outline>();    
    }

    /// <summary>
    /// Both Destroy calls are scheduled, and the shorter clip length removes the object. Both
    /// animators must be playing a clip on layer 0 at enable, or indexing clipInfo[0] throws.
    /// </summary>
    void OnEnable()
    {
        critImg     = criticalAnim.GetComponent<Image>();
        damageText  = anim.GetComponent<Text>();
        
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);   //  0번 레이어에 재생되는 애니메이션을 가져오고 
        Destroy(this.gameObject, clipInfo[0].clip.length);  //  애니메이션 clip의 길이 만큼 뒤 에 오브젝트 삭제
        AnimatorClipInfo[] clipInfo2 = criticalAnim.GetCurrentAnimatorClipInfo(0);   //  0번 레이어에 재생되는 애니메이션을 가져오고 
        Destroy(this.gameObject, clipInfo2[0].clip.length);  //  애니메이션 clip의 길이 만큼 뒤 에 오브젝트 삭제

    }

    /// <summary>
    /// colorDiv true means a critical hit: red text, white outline and the crit image shown. The
    /// false branch does not reset the text color.
    /// </summary>
    public void TextPlay(string text, bool colorDiv)    //  텍스트 플레이 문자열, 참거짓값을 받아와서 텍스트와 트루일때만 색을 변경처리
    {

        if(colorDiv)
        {
            damageText.color            = Color.red;
            damageOutline.effectColor   = Color.white;
            critImg.enabled             = true;
            critImg.GetComponentInChildren<Text>().enabled = true;
        }
        else
        {
            damageOutline.effectColor   = Color.red;
            critImg.enabled             = false;
            critImg.GetComponentInChildren<Text>().enabled = false;
        }
        damageText.text = text;

        
    }
}
