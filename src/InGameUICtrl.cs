using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs an object named "TouchButton" with an Animator in the scene when Start runs.
/// </summary>
public class InGameUICtrl : MonoBehaviour
{
    public static InGameUICtrl instance;

    // 캐릭터 인게임 UI
    public Image[] chrIcon;
    public Text chrName;

    public Animator btnTouchScreenAnim;
    public Animator anim;

    public GameObject blackMonsterDanger;

    private void Awake()
    {
        // The last Awake wins. There is no duplicate check here.
        instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        // 인게임 캐릭터 정보 리셋
        InGameUICharacterInfoReset();

        // 인게임 UI 관련 애니메이션
        btnTouchScreenAnim = GameObject.Find("TouchButton").GetComponent<Animator>();
        anim = this.GetComponent<Animator>();
        blackMonsterDanger.SetActive(false);
    }

    public void OffGameUiSettings()
    {
        // 인게임 UI 관련 애니메이션
        btnTouchScreenAnim.SetTrigger("isOff");
        anim.SetTrigger("isOff");
    }

    public void OnInGameUiSetting()
    {
        // 인게임 UI 관련 애니메이션
        btnTouchScreenAnim.SetTrigger("isOn");
        anim.SetTrigger("isOn");
    }


    /// <summary>
    /// selectID must be a numeric string, or int.Parse throws. The value indexes both chrIcon and
    /// myChr.
    /// </summary>
    public void InGameUICharacterInfoCheck()
    {
        // 선택된 캐릭터 아이콘 및 이름 보여주기
        int num = int.Parse(DataManager.instance.selectID);
        chrIcon[num].enabled = true;
        chrName.text = DataManager.instance.myChr[num].ChrName.ToString();
    }

    void InGameUICharacterInfoReset()
    {
        // 선택된 캐릭터 아이콘 및 이름 보여주기
        for (int i = 0; i < chrIcon.Length; i++)
        {
            chrIcon[i].enabled = false;
        }
        
    }

    public void BlackMonsterDangerImageStart()
    {
        blackMonsterDanger.SetActive(true);
        // Hides itself after 2 s of scaled time.
        Invoke("BlackMonsterDangerImageStop", 2.0f);
    }

    void BlackMonsterDangerImageStop()
    {
        blackMonsterDanger.SetActive(false);
    }
}
