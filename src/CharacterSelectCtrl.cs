/*
 * Drives a horizontally scrolling character picker. It keeps the panel snapped so that the button
 * nearest a center marker is the selected one, and shows that character's model, stats, price and
 * buttons while tinting owned and unowned models. CharacterSelectStart raises
 * UIManager.instance.isShop, which both polling coroutines need, so it should run before
 * ShowCharacterWindow starts the selection loop. That loop writes the selection to DataManager on
 * every pass, and CharacterPossessionCheck falls back to character 0 when the stored one is not
 * owned. The btn, player, blackImg and myChr arrays are read with the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class CharacterSelectCtrl : MonoBehaviour 
{
	/// <summary>
	/// Static handle set in Awake; if several instances wake, the last one is kept.
	/// </summary>
	public static CharacterSelectCtrl instance;
    /// <summary>
    /// Marker whose world x is compared with each button's world x to find the selected character.
    /// </summary>
    public RectTransform center;
    /// <summary>
    /// Strip moved by LerpToBtn; button i is centered when the panel's anchored x reaches -i *
    /// btnDistance.
    /// </summary>
    public RectTransform panel;

    public Image[]  btn;
    public Image[]  blackImg;
    /// <summary>
    /// Models indexed like btn; each needs children 1 and 2 holding a SkinnedMeshRenderer for the
    /// ownership tint.
    /// </summary>
    public GameObject[] player;
    public Button   btnPurchase;
    public Button   btnStart;
    public Image    imgPuchase;

    public Text     txtChrPrice;
    public Image[]  imgPriceIcon;
    public GameObject imgBuyBox;

    public Slider   hpSlider;
    public Slider   attSlider;
    public Slider   critSlider;

    public Image    hpSliderImg;
    public Image    attSliderImg;
    public Image    critSliderImg;

    public GameObject btnUpgrade;
    /// <summary>
    /// Index 0 is HP, 1 attack and 2 critical, matching the three stat blocks in
    /// UICharacterSelectUpdate.
    /// </summary>
    public Image[]  imgUpgradeStat;
    public Button[] btnUpgradeStat;

    public Text     txtCharacterName;
    public Text     txtHpInfo;
    public Text     txtAttInfo;
    public Text     txtCritInfo;
    
    /// <summary>
    /// Set by StartDrag and EndDrag; while true, the selection loop skips snapping so it does not
    /// fight the user's drag.
    /// </summary>
    [HideInInspector]
    public bool dragging = false;
    /// <summary>
    /// Spacing between neighbouring buttons in anchored units, taken from the first two buttons and
    /// truncated to int.
    /// </summary>
    private int btnDistance;
    /// <summary>
    /// Index of the button nearest the center on the latest pass; the snap target is derived from
    /// it.
    /// </summary>
    private int minBtnNum;

    private float minDistance;
    /// <summary>
    /// Per-button distance to the center, sized to btn.Length in Start.
    /// </summary>
    private float[] distance;

    private int selectChr;

    private void Awake() 
    {
        instance = this;    
    }

    void Start () 
    {
        int btnLength = btn.Length;
        
        distance = new float[btnLength];
        // Needs at least two buttons; e.g. anchored x values of 0 and 250 give a spacing of 250,
        // which the snap uses for every button.
        btnDistance = (int)Mathf.Abs(btn[1].GetComponent<RectTransform>().anchoredPosition.x 
                         - btn[0].GetComponent<RectTransform>().anchoredPosition.x);
        
        // Every character starts behind its black overlay; CharacterPossessCheck hides the overlay
        // for owned ones.
        for(int i=0; i<blackImg.Length; i++)
        { 
            blackImg[i].enabled = true; 
            
        }

        imgBuyBox.SetActive(false);

        SelectCharacterLobbyCheck();

    }

    public void SelectCharacterLobbyCheck() //로비에서 초기 장착된 캐릭터가 출력되게 해줌 
    {
        // SelectionID must be a valid index into both myChr and player.
        selectChr = DataManager.instance.myAssets.SelectionID;

        // Only an owned ("KEEP") character is shown; otherwise the selection is reset to 0 in both
        // the asset record and the selectID string.
        if(DataManager.instance.myChr[selectChr].Possession == "KEEP")
        {
            player[selectChr].SetActive(true);
            DataManager.instance.selectID = selectChr.ToString();
        }
        else
        {
            player[0].SetActive(true);
            DataManager.instance.myAssets.SelectionID = 0;
            DataManager.instance.selectID = (0).ToString();
        }

    }

    public void ShowCharacterWindow()
    {   //  캐릭터 선택 UI 업데이트
        CharacterPossessionCheck();
        // This loop exits at once unless isShop is already true, so CharacterSelectStart must have
        // run first.
        StartCoroutine(UICharacterSelectUpdate());
    }

    public void CharacterSelectStart()
    {   //  캐릭터 선택 시작
        UIManager.instance.isShop = true;
        StartCoroutine(CharacterPossessCheck());
    }

    public void CharacterSelectStop()
    {   //  캐릭터 선택 종료 , 모든 코루틴 멈춤
        UIManager.instance.isShop = false;
        // Also ends UICharacterSelectUpdate; clearing isShop alone would only end both loops at
        // their next check.
        StopAllCoroutines();
    }

    IEnumerator CharacterPossessCheck() //  소지 하고있는 캐릭터 언락, 미소지 캐릭터는 락
    {
        // Polls every 0.1 s, so ownership changes such as a purchase show without reopening the
        // window.
        while(UIManager.instance.isShop)
        {
            for(int i = 0; i < player.Length; i++)  //  캐릭터 언락 여부 체크, 락은 블랙처리
            {
                if(DataManager.instance.myChr[i].Possession == "KEEP")
                {
                    blackImg[i].enabled = false;
                    // Children 1 and 2 must each hold a SkinnedMeshRenderer, inactive ones
                    // included; white leaves the model untinted, black turns it into a silhouette.
                    player[i].transform.GetChild(1).GetComponentInChildren<SkinnedMeshRenderer>(true).material.color = Color.white;
                    player[i].transform.GetChild(2).GetComponentInChildren<SkinnedMeshRenderer>(true).material.color = Color.white;
                }
                else
                {
                    player[i].transform.GetChild(1).GetComponentInChildren<SkinnedMeshRenderer>(true).material.color = Color.black;
                    player[i].transform.GetChild(2).GetComponentInChildren<SkinnedMeshRenderer>(true).material.color = Color.black;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }


    }

    IEnumerator UICharacterSelectUpdate()
    {
        while(UIManager.instance.isShop)
        {
            for(int i=0; i<btn.Length; i++) //  캐릭터 개수만큼 거리를 계산
            {                               //  하단의 센터 오브젝트와 캐릭터와의 거리 측정
                // World-space x is used, so the result follows the panel while it is dragged or
                // lerped.
                distance[i] = Mathf.Abs(center.transform.position.x 
                                - btn[i].transform.position.x);          
            }

            minDistance = Mathf.Min(distance); //  비교한 거리중 가장 작은 거리 

            for(int i=0; i<btn.Length; i++) //  캐릭터 UI수 만큼 체크
            {                               //  캐릭터 정보 체크
                // This is an exact float match; if two buttons are equally far, both pass, and the
                // later index is the one left in minBtnNum and SelectionID.
                if(minDistance == distance[i])
                {
                    minBtnNum = i;  //  몇번째 캐릭터인지 체크

                    player[i].SetActive(true);
                    // The selection is stored on every pass, even for a character that is not
                    // owned; CharacterPossessionCheck reverts it to 0 in that case.
                    DataManager.instance.selectID = i.ToString();
                    DataManager.instance.myAssets.SelectionID = i;

                    int chrHp = DataManager.instance.myChr[i].Health;
                    int chrHpMax = DataManager.instance.myChr[i].MaxHealth;
                    int chrAtt = DataManager.instance.myChr[i].Attack;
                    int chrAttMax = DataManager.instance.myChr[i].MaxAttack;
                    int chrCrit = DataManager.instance.myChr[i].Critical;
                    int chrCritMax = DataManager.instance.myChr[i].MaxCritical;

                    int price = 0;

                    int chrCoin = DataManager.instance.myChr[i].PriceCoin;
                    int chrJewl = DataManager.instance.myChr[i].PriceJewel;

                    // Coin wins when both prices are set; if both are 0, price stays 0 and the
                    // icons keep their last state.
                    if(chrCoin != 0)    //  가격이 코인으로 책정되있는지, 쥬얼로 책정되있는지 체크 . 
                    {                   //  해금 버튼 아래의 가격라벨에 0일경우는 코인, 1일경우는 쥬얼
                        price = chrCoin;
                        imgPriceIcon[0].enabled = true;
                        imgPriceIcon[1].enabled = false;
                    }
                    else if(chrJewl != 0)
                    {
                        price = chrJewl;
                        imgPriceIcon[0].enabled = false;
                        imgPriceIcon[1].enabled = true;
                    }

                    // e.g. Health 30 of MaxHealth 50 gives a slider value of 0.6 and the text "30
                    // /50".
                    hpSlider.value  = (float)chrHp / (float)chrHpMax;   // 캐릭터 정보 업데이트
                    attSlider.value = (float)chrAtt / (float)chrAttMax;
                    critSlider.value= (float)chrCrit / (float)chrCritMax;
                    
                    txtHpInfo.text  = chrHp + " /" + chrHpMax;   // 정보 텍스트 업데이트 
                    txtAttInfo.text = chrAtt + " /" + chrAttMax;
                    txtCritInfo.text= chrCrit + " /" + chrCritMax + "%";
                    
                    // A stat at or above its maximum gets a disabled upgrade button, a grey icon
                    // and a red slider fill.
                    if(chrHp >= chrHpMax)
                    {
                        btnUpgradeStat[0].enabled = false;
                        imgUpgradeStat[0].color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f);
                        hpSliderImg.color = Color.red;
                    }
                    else
                    {
                        btnUpgradeStat[0].enabled = true;
                        imgUpgradeStat[0].color = Color.white;
                        hpSliderImg.color = Color.white;
                    }

                    if(chrAtt >= chrAttMax)
                    {
                        btnUpgradeStat[1].enabled = false;
                        imgUpgradeStat[1].color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f);
                        attSliderImg.color = Color.red;
                    }
                    else
                    {
                        btnUpgradeStat[1].enabled = true;
                        imgUpgradeStat[1].color = Color.white;
                        attSliderImg.color = Color.white;
                    }   //  강화버튼 활성 비활성화

                    if(chrCrit >= chrCritMax)
                    {
                        imgUpgradeStat[2].color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f);
                        btnUpgradeStat[2].enabled = false;
                        critSliderImg.color = Color.red;
                    }
                    else
                    {
                        btnUpgradeStat[2].enabled = true;
                        imgUpgradeStat[2].color = Color.white;
                        critSliderImg.color = Color.white;
                    }

                    txtCharacterName.text = DataManager.instance.myChr[i].ChrName;

                    // "KEEP" means owned: start is allowed, purchase is turned off, and the
                    // upgrade button replaces the buy box.
                    if(DataManager.instance.myChr[i].Possession == "KEEP")
                    {
                        btnPurchase.enabled = false;
                        btnStart.enabled    = true;
                        btnStart.image.color = Color.white;
                        btnPurchase.image.color = Color.white;
                        imgPuchase.enabled  = true;

                        txtChrPrice.enabled = false;

                        imgPriceIcon[0].enabled = false;
                        imgPriceIcon[1].enabled = false;
                        
                        btnUpgrade.SetActive(true);
                        imgBuyBox.SetActive(false);
                    }
                    else if(DataManager.instance.myChr[i].Possession == "NULL")
                    {
                        btnPurchase.enabled = true;
                        btnStart.enabled    = false;
                        btnStart.image.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f);
                        btnPurchase.image.color = Color.white;
                        imgPuchase.enabled  = false;
                     
                        txtChrPrice.enabled = true;

                        if(chrCoin != 0)
                        {
                            price = chrCoin;
                            imgPriceIcon[0].enabled = true;
                            imgPriceIcon[1].enabled = false;
                        }
                        else if(chrJewl != 0)
                        {
                            price = chrJewl;
                            imgPriceIcon[0].enabled = false;
                            imgPriceIcon[1].enabled = true;
                        }

                        // e.g. a price of 15000 is shown as "15,000".
                        txtChrPrice.text = GetThousandCommaText(price); //   GetThousandComma : 3자리 마다 쉼표

                        btnUpgrade.SetActive(false);
                        imgBuyBox.SetActive(true);
                    }
                    else
                    {
                        // Any other possession value disables both start and purchase and hides
                        // the price, upgrade button and buy box.
                        btnStart.enabled    = false;
                        btnStart.image.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f);
                        btnPurchase.enabled = false;
                        btnPurchase.image.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 255f);
                        imgPuchase.enabled  = false;
                        
                        txtChrPrice.enabled = false;

                        btnUpgrade.SetActive(false);
                        imgBuyBox.SetActive(false);
                        imgPriceIcon[0].enabled = false;
                        imgPriceIcon[1].enabled = false;
                    }
                
                }
                else
                {
                    // Only the centered character's model stays active.
                    player[i].SetActive(false);
                }
            
            }

            // Once the drag ends, each 0.01 s pass moves the panel closer to centering the nearest
            // button.
            if(dragging == false)
            {
                LerpToBtn(minBtnNum * -btnDistance);
            }

            yield return new WaitForSeconds(0.01f);
        }

    }

    void LerpToBtn(int position) //  선택한 캐릭터 가운데로 오게 보간
    {
        // Each call covers 20% of the remaining gap: from x 0 toward -500 it goes to -100, then
        // -180, then -244, approaching the target.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, 0.2f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    public void StartDrag() //  캐릭터 선택 드래그 시
    {
        dragging = true;
    }

    public void EndDrag()   //  캐릭터 선택 드래그 끝
    {
        dragging = false;
    }

    public void CharacterPossessionCheck()
    {
        //  캐릭터 소유정보 확인 -> 선택 캐릭터 최신정보 업데이트
        for(int i=0; i < player.Length; i++)
        {
            // All models are hidden first, so exactly one is shown afterwards.
            player[i].SetActive(false);
        }

        // selectID holds the index as a decimal string, as written by the selection loop and
        // SelectCharacterLobbyCheck.
        int currentID = int.Parse(DataManager.instance.selectID);

        // A selection left on a character that is "NULL" or "READY" reverts to character 0.
        if(DataManager.instance.myChr[currentID].Possession == "NULL"
            || DataManager.instance.myChr[currentID].Possession == "READY")
        {
            DataManager.instance.myAssets.SelectionID = 0;
            DataManager.instance.selectID = (0).ToString();
            player[0].SetActive(true);
        }
        else
        {
            DataManager.instance.myAssets.SelectionID = currentID;
            player[currentID].SetActive(true);
        }

        // The buy box stays hidden until the selection loop decides what the centered character
        // needs.
        imgBuyBox.SetActive(false);
    }


    //  3자리 마다 쉼표를 넣은 텍스트를 만드는 함수
    public string GetThousandCommaText(int data) 
        => string.Format("{0:#,###}", data);   
}
