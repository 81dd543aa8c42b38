/*
 * Counts down each wave, shows the remaining seconds, and warns with a red label, a screen effect
 * and a clock sound under ten seconds. TimerStandBy sets the duration for the stage type and
 * starts the coroutine. The coroutine ends in one of two ways. Running out of time or player death
 * sets gameMgr.timeOver. Reaching the kill target or killing the boss sets mobKillMax and records
 * the remaining seconds as score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the wave countdown while gameMgr.waveState is true. The coroutine resumes once per frame,
/// so subtracting Time.deltaTime keeps the count in real seconds.
/// </summary>
public class WaveTimerCtrl : MonoBehaviour
{
    GameManager gameMgr;
    ScreenCautionEff imgEff;
    public Text waveTimertxt;
    public float clearTimer;
    /// <summary>
    /// Duration used for normal waves; TimerStandBy uses 30 seconds for bonus stages and 120 for
    /// boss stages.
    /// </summary>
    float waveTimerMax = 60.0f;

    // Start is called before the first frame update
    void Start()
    {
        imgEff = GameObject.Find("screenEff").GetComponent<ScreenCautionEff>();
        gameMgr = GameManager.instance;
        clearTimer = waveTimerMax;
        SoundManager.instance.ClockAudioSettings();
    }

    IEnumerator InGameWaveTimeStart()
    {
        // If waveState is already false when the coroutine starts, it exits at once without
        // setting timeOver or mobKillMax.
        while (gameMgr.waveState)
        {
            if (clearTimer > 0)
            {
                clearTimer -= Time.deltaTime;

                // Under ten seconds the label shows two decimals, for example 9.4567 becomes
                // "9.46". ClockAudioStart is called on every frame in this range.
                if (clearTimer < 10)
                {
                    imgEff.ScreenCautionEffect(true);
                    waveTimertxt.text = clearTimer.ToString("N2");
                    waveTimertxt.color = Color.red;
                    SoundManager.instance.ClockAudioStart();
                }
                else
                {
                    imgEff.ScreenCautionEffect(false);
                    waveTimertxt.text = clearTimer.ToString("N0");
                    waveTimertxt.color = Color.white;
                    SoundManager.instance.ClockAudioStop();
                }
            }

            // Player death is checked here too, so dying ends the countdown the same way a timeout
            // does.
            if (clearTimer <= 0 || GameManager.instance.playerDie)
            {
                gameMgr.timeOver = true;
                waveTimertxt.text = 0.ToString("N0");
                imgEff.ScreenCautionEffect(false);
                SoundManager.instance.ClockAudioStop();
                yield break;
            }

            if (gameMgr.mobKillMax || gameMgr.isBossDie)
            {
                // Also set when only isBossDie is true, so code that watches mobKillMax treats a
                // boss kill as a cleared wave.
                gameMgr.mobKillMax = true;

                if (!GameManager.instance.BonusStageClear)
                {
                    // The cast truncates, so 23.8 seconds left gives a time score of 23. A cleared
                    // bonus stage records no time score.
                    TotalScoreManager.instance.TimeScoreSave((int)clearTimer);
                }
                waveTimertxt.text = clearTimer.ToString("N0");
                imgEff.ScreenCautionEffect(false);
                SoundManager.instance.ClockAudioStop();
                yield break;
            }

            yield return null;
        }
    }

    public void TimerStandBy()
    {
        waveTimertxt.color = Color.white;
        imgEff.ScreenCautionEffect(false);
        if (GameManager.instance.BonusStage)
        {
            clearTimer = 30.0f;
        }
        else if (GameManager.instance.BossStage)
        {
            clearTimer = 120.0f;
        }
        else
        {
            clearTimer = waveTimerMax;
        }
        waveTimertxt.text = waveTimerMax.ToString("N0");
        StartCoroutine(InGameWaveTimeStart());
        SoundManager.instance.ClockAudioStop();
    }
}
