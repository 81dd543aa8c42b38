/*
 * Bonus pig pickup that pays a stage-scaled coin reward when the player touches it, and hides
 * itself when its timer runs out or the wave is cleared.
 */
using UnityEngine;

public class GoldPigCtrl : MonoBehaviour
{
    public static GoldPigCtrl instance;

    GameManager gameMgr;
    PaymentManager paymentCoin;

    public Animator anim;

    int goldReward;
    float dropTime = 7f;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        gameMgr = GameManager.instance;
        paymentCoin = PaymentManager.instance;
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "PLAYER")
        {
            anim.SetTrigger("isAction");
            // Pays goldReward times buffCoin; at stage 1 with buffCoin 2 that is 10000 * 2 =
            // 20000.
            paymentCoin.CoinCountSave(goldReward * paymentCoin.buffCoin);
            Invoke("GoldPigHide", 0.4f);
            SoundManager.instance.ItemAudioCtrl(6);
            EffectManager.instance.GetGoldPigEffectStart();
            DataManager.instance.SaveUserGoldPigAssets(1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame from the stage: (stage + 1) * 5000.
        goldReward = (gameMgr.stageNum + 1) * 5000;
        dropTime -= Time.deltaTime;

        if (dropTime < 0f || gameMgr.waveClear)
        {
            GoldPigHide();
        }
    }

    void GoldPigHide()
    {
        anim.SetBool("isIdle", true);
        this.gameObject.SetActive(false);
        // The first appearance gets seven seconds, but later ones get three because hiding resets
        // the timer to 3.
        dropTime = 3f;
    }
}
