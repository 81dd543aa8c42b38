/*
 * Shows the wait bar and sets the animator's isWaitLoaded value to 1 when AdsWaitForLoadedStart is
 * called, then hides the bar and sets the value back to 0 two seconds later.
 */
using UnityEngine;

public class ADSWaitForLoaded : MonoBehaviour
{
    private Animator anim;
    public GameObject adsWaitBar;

    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetInteger("isWaitLoaded", 0);
        adsWaitBar.SetActive(false);
    }

    public void AdsWaitForLoadedStart()
    {
        anim.SetInteger("isWaitLoaded", 1);
        adsWaitBar.SetActive(true);
        Invoke("AdsWaitForLoadedStop", 2.0f);
    }

    void AdsWaitForLoadedStop()
    {
        anim.SetInteger("isWaitLoaded", 0);
        adsWaitBar.SetActive(false);
    }
}
