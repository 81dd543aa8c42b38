/*
 * Coin pickup that pays the player on touch and otherwise times out: after three seconds, or as
 * soon as the wave is cleared, a coin flagged isDrow homes in on the player at 12 units per second
 * while any other coin hides.
 */
using UnityEngine;

public class CoinCtrl : MonoBehaviour
{
    public PlayerMovement playerTr;
    PaymentManager paymentCoin;
    GameManager gameMgr;

    public bool isDrow;

    float dropTime = 3f;
    float moveSpeed = 12f;

    Animator coinAnim;

    // Use this for initialization
    void Start()
    {
        gameMgr = GameManager.instance;
        paymentCoin = PaymentManager.instance;
        coinAnim = GetComponent<Animator>();
        playerTr = GameObject.FindGameObjectWithTag("PLAYER").GetComponent<PlayerMovement>();
    }

    public int stageCoin;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "PLAYER")
        {
            // Value grows with the stage: stage 2 with buffCoin 3 gives (1 + 2) * 3 = 9, added to
            // the popup counter and saved.
            int coin = (1 + gameMgr.stageNum) * paymentCoin.buffCoin;
            PopupUICtrl.instance.coin += coin;
            paymentCoin.CoinCountSave(coin);
            coinAnim.SetBool("isDrop", true);
            // Hides after 0.4 seconds so the drop animation can play; CoinHide also resets the
            // timer to three seconds for the next activation.
            Invoke("CoinHide", 0.4f);
            SoundManager.instance.ItemAudioCtrl(1);
            EffectManager.instance.GetCoinEffectStart();
        }
    }

    private void Update()
    {
        dropTime -= Time.deltaTime;

        var playerPos = playerTr.player.transform.position;

        if (dropTime < 0f || gameMgr.waveClear)
        {
            if (isDrow)
                transform.position = Vector3.MoveTowards(transform.position, playerPos, moveSpeed * Time.deltaTime);
            else
            {
                CoinHide();
            }
        }

    }

    void CoinHide()
    {
        gameObject.SetActive(false);
        dropTime = 3f;
    }
}
