/*
 * Each frame, reads the selected character from DataManager and drives its Animator. If that
 * character's Possession is "KEEP", the possess animation plays once, guarded by
 * PaymentManager.isFirst, and later frames play the run animation. Any other value plays idle.
 */
using UnityEngine;

public class ChrAnimationPossess : MonoBehaviour
{
    Animator anim;

    DataManager dataMgr;

    PaymentManager paymentMgr;

    // Start is called before the first frame update
    void Start()
    {
        dataMgr = DataManager.instance;
        paymentMgr = PaymentManager.instance;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // int.Parse throws if selectID is not numeric; the parsed value indexes myChr with no
        // range check.
        int id = int.Parse(dataMgr.selectID);

        if (dataMgr.myChr[id].Possession == "KEEP")
        {
            if (paymentMgr.isFirst == true)
            {
                anim.SetBool("isPossess", true);
                // Clearing isFirst stops the next frame from starting the possess animation again
                // and scheduling a second Invoke.
                paymentMgr.isFirst = false;

                // One second later, isPossess is cleared so the Animator can leave the possess
                // state.
                Invoke("PossessAnimationEndTIme", 1.0f);
            }
            else
            {
                anim.SetBool("isRun", true);
                anim.SetBool("isIdle", false);
            }
        }
        else
        {
            anim.SetBool("isIdle", true);
        }
    }

    void PossessAnimationEndTIme()
    {
        anim.SetBool("isPossess", false);
    }
}
