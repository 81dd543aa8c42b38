/*
 * Turns on the trap set for the current stage and starts every trap in it. Start hides all stage
 * trap roots. StanbyTrapSettings then activates the root at stageNum, collects the tagged trap
 * objects and calls each one's start method.
 */
using UnityEngine;

[System.Serializable]
public class TrapList
{
    public GameObject traps;
}

public class TrapManager : MonoBehaviour
{
    public static TrapManager instance;
    GameManager gameMgr;
    public GameObject[] trapList;
    public GameObject[] trapFanCtrl;
    public GameObject[] trapPasteCtrl;
    public GameObject[] trapDamageCtrl;
    public GameObject[] trapChaosCtrl;
    public GameObject[] trapTeleportCtrl;

    private void Awake()
    {
        // There is no duplicate check, so the latest TrapManager to wake becomes the instance.
        instance = this;
    }

    private void Start()
    {
        gameMgr = GameManager.instance;
        ResetTrapFanSetting();
    }

    public void StanbyTrapSettings()
    {
        // stageNum must be a valid trapList index.
        int stage = GameManager.instance.stageNum;
        trapList[stage].SetActive(true);

        // FindGameObjectsWithTag returns only active objects, so searching after the SetActive
        // above picks up this stage's traps and replaces the Inspector arrays. Each found object
        // must carry the matching trap component, or GetComponent returns null and the call
        // throws.
        trapFanCtrl = GameObject.FindGameObjectsWithTag("TRAPFAN");
        trapPasteCtrl = GameObject.FindGameObjectsWithTag("TRAPPASTE");
        trapDamageCtrl = GameObject.FindGameObjectsWithTag("TRAP");
        trapChaosCtrl = GameObject.FindGameObjectsWithTag("TRAPCHAOS");
        trapTeleportCtrl = GameObject.FindGameObjectsWithTag("TRAPTELE");

        for (int i = 0; i < trapFanCtrl.Length; i++)
        {
            trapFanCtrl[i].GetComponent<TrapFanCtrl>().StartFanCheck();
        }

        for (int i = 0; i < trapPasteCtrl.Length; i++)
        {
            trapPasteCtrl[i].GetComponent<TrapPasteCtrl>().StartPasteCheck();
        }

        for (int i = 0; i < trapDamageCtrl.Length; i++)
        {
            trapDamageCtrl[i].GetComponent<TrapDamageCtrl>().StartDamageTrapCheck();
        }

        for (int i = 0; i < trapChaosCtrl.Length; i++)
        {
            trapChaosCtrl[i].GetComponent<TrapChaosCtrl>().StartChaosCheck();
        }

        for (int i = 0; i < trapTeleportCtrl.Length; i++)
        {
            trapTeleportCtrl[i].GetComponent<TrapTeleportCtrl>().StartTeleportCheck();
        }
    }

    public void ResetTrapFanSetting()
    {
        for (int i = 0; i < trapList.Length; i++)
        {
            trapList[i].SetActive(false);
        }
    }
}
