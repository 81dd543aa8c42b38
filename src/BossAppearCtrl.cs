/*
 * Stages a boss entrance at scene start: picks a boss index by matching the current stage number
 * against three boss stage counts, moves the camera to that boss's viewpoint, spawns the boss at
 * its spawn point, shows the screen effect and caution message, plays the warning sound and
 * destroys the boss after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossAppearCtrl : MonoBehaviour
{
    public GameObject[] bossPrefabs;
    public Transform[] bossAppearSpawnPoint;

    public Transform[] bossCamPoint;
    public Transform camTr;

    public Image imgScreenEff;

    public GameObject cautionMessage;

    // Use this for initialization
    void Start()
    {
        cautionMessage.SetActive(false);
        BossAppearSettings();
    }

    public void BossAppearSettings()
    {
        // Falls back to index 0 when the stage matches none of the three counts; the three arrays
        // share this index, so each needs at least three entries in matching order.
        int bossIndex = 0;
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
        camTr.transform.position = bossCamPoint[bossIndex].position;
        GameObject boss = Instantiate(bossPrefabs[bossIndex]);
        boss.transform.position = bossAppearSpawnPoint[bossIndex].position;

        imgScreenEff.enabled = true;

        cautionMessage.SetActive(true);

        SoundManager.instance.MobBossWarnningSoundStart();

        Destroy(boss, 4f);
    }
}
