/*
 * Tracks the score parts of a stage and the best total, saving the best through DataManager each
 * time a wave or boss wave is cleared.
 */
using UnityEngine;

public class TotalScoreManager : MonoBehaviour
{
    public static TotalScoreManager instance;

    public int totalScore;
    public int BestScore;
    public int timerScore;
    public int waveScore;
    public int bossWaveScore;
    public int comboScore;
           
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        BestScore = DataManager.instance.myAssets.TotalScore;
        TotalScoreReset();
    }

    /// <summary>
    /// Keeps only the highest time reported, in the same way that ComboCountCheck keeps the highest
    /// combo.
    /// </summary>
    public void TimeScoreSave(int time)
    {
        if (timerScore < time)
        {
            timerScore = time;
        }
    }

    public void ComboCountCheck(int cnt)
    {
        if (comboScore < cnt)
        {
            comboScore = cnt;
        }
    }

    /// <summary>
    /// For example, wave 3 on stageNum 1 gives 3 * 350 * 2 = 2100. With timerScore 40 and
    /// comboScore 15, the total is 80 + 2100 + 15 = 2195. The best score is saved on every call,
    /// whether it changed or not.
    /// </summary>
    public void WaveClearScoreSave(int wave)
    {
        waveScore = wave * 350 * (GameManager.instance.stageNum+1);

        totalScore = (timerScore * 2) + waveScore + comboScore;
        if (BestScore == 0 || BestScore<totalScore)
        {
            BestScore = totalScore;
        }

        DataManager.instance.SaveTotalScore(BestScore);
    }

    /// <summary>
    /// Reuses the waveScore from the most recent wave clear, so the order of the two save calls
    /// affects the total.
    /// </summary>
    public void WaveBossClearScoreSave(int bossWave)
    {
        bossWaveScore = bossWave * 1000;
        totalScore = (timerScore * 2) + waveScore + bossWaveScore + comboScore;
        if (BestScore == 0 || BestScore < totalScore)
        {
            BestScore = totalScore;
        }
        DataManager.instance.SaveTotalScore(BestScore);
    }

    public void TotalScoreReset()
    {
        totalScore = 0;
        bossWaveScore = 0;
        waveScore = 0;
        comboScore = 0;
        timerScore = 0;
    }
}
