/*
 * Spawns the boss for the current stage and shows or hides the boss HP bar. BossStageSettings maps
 * GameManager's stage number to one of three boss indices, refreshes the HP bar, then instantiates
 * the matching prefab as a child of the matching transform. BossAppearSceneStart lays an intro
 * scene over the current one and unloads it four seconds later. Start fills bossHpBar by object
 * name, so it must run before BossHpBarCheck is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MobBossManager : MonoBehaviour
{
    public GameObject[] bossMonster;
    public Transform[] bossTr;
    public GameObject bossHpBar;
    int bossIndex;
    float leftTime;

    void Start()
    {
        // Looked up by name once, so the scene must contain an active object called barBossHp when
        // this component starts.
        bossHpBar = GameObject.Find("barBossHp").gameObject;
    }


    public void BossAppearSceneStart()
    {
        SceneManager.LoadScene("LoadBossScene", LoadSceneMode.Additive);
        // Invoke finds the method by its string name, so renaming DestroySceneBossApear would
        // silently stop the intro scene from being unloaded.
        Invoke("DestroySceneBossApear", 4f);
    }

    public void BossStageSettings()
    {
        if (GameManager.instance.BossStage)
        {
            // If stageNum matches none of the three counts, bossIndex keeps its previous value,
            // which is 0 on the first call.
            if (GameManager.instance.stageNum == GameManager.instance.PencilBossStageCount)
            {
                bossIndex = 0;
            }
            else if (GameManager.instance.stageNum == GameManager.instance.EraserBossStageCount)
            {
                bossIndex = 1;
            }
            else if (GameManager.instance.stageNum == GameManager.instance.WasteBossStageCount)
            {
                bossIndex = 2;
            }
            BossHpBarCheck();
            // One index selects from both arrays, so bossMonster and bossTr need the same order
            // and at least three entries each.
            Instantiate(bossMonster[bossIndex], bossTr[bossIndex]);
        }
        else
        {
            return;
        }
    }



    void DestroySceneBossApear()
    {
        SceneManager.UnloadSceneAsync("LoadBossScene");
    }

    public void BossHpBarCheck()
    {
        // All children of the bar are turned on while the boss lives and off once GameManager
        // reports it dead.
        if (!GameManager.instance.isBossDie)
        {
            for (int a = 0; a < bossHpBar.transform.childCount; a++)
            {
                bossHpBar.transform.GetChild(a).gameObject.SetActive(true);
            }
        }
        else if (GameManager.instance.isBossDie)
        {
            for (int a = 0; a < bossHpBar.transform.childCount; a++)
            {
                bossHpBar.transform.GetChild(a).gameObject.SetActive(false);
            }
        }
    }
}
