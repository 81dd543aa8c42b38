/*
 * Runs four countdowns and catches them up after the app was closed or sent to the background:
 * free jewel, free buff, free roulette and meat regrowth. It is a singleton that survives scene
 * loads. SettingDateTimeManager measures the span from the saved quit time to AppStartTime and
 * splits it into whole hours plus minute and second parts. It loads the saved countdowns from
 * DataManager and passes them to four check methods, which subtract the absence and then either
 * mark a reward ready or start a once-a-second coroutine. Quitting or pausing writes the
 * countdowns and the time back through DataManager, and resuming stops all coroutines and runs the
 * catch-up again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public class DateTimeManager : MonoBehaviour {
    /// <summary>
    /// Single live instance; a second copy destroys its own GameObject in Awake, so other code
    /// reaches this one through this field.
    /// </summary>
    public static DateTimeManager instance;
    /// <summary>
    /// Moment the current session started; set in Start and again on resume, and the end point of
    /// every measured absence.
    /// </summary>
    public DateTime AppStartTime;
    /// <summary>
    /// Quit time read back from DataManager; the start point of the measured absence.
    /// </summary>
    DateTime AppEndTime;

    /// <summary>
    /// Time away, AppStartTime minus AppEndTime; negative if the saved time lies after the current
    /// clock.
    /// </summary>
    TimeSpan timeCall;

    /// <summary>
    /// Calendar days between the two times, not whole 24-hour periods: a quit at 23:50 and a return
    /// at 00:10 give 1.
    /// </summary>
    public int timeCallDay;
    /// <summary>
    /// Remaining free jewel time as hour, minute and second parts; freeJewel turns true once it
    /// runs out, and FreeJewelCtrl loops only while it is false.
    /// </summary>
    public int freeJewelCurrTimeHour;
    public int freeJewelCurrTimeMinute;
    public int freeJewelCurrTimeSecond;
    public bool freeJewel;

    /// <summary>
    /// Ready flag of the free buff countdown, used like freeJewel.
    /// </summary>
    public bool freeBuff;
    /// <summary>
    /// Time left until the next meat, in minutes and seconds; a cycle starts at 15:60 and ends at
    /// 0:00.
    /// </summary>
    public int meatCurrentTimeMinute;
    public int meatCurrentTimeSecond;
    /// <summary>
    /// Meat count loaded from DataManager; capped at meatMaxCount after each catch-up.
    /// </summary>
    public int meatCurrentCnt;
    /// <summary>
    /// Set once meatCurrentCnt reaches meatMaxCount; MeatTimeCtrl loops only while it is false.
    /// </summary>
    public bool isMeatFull;

    /// <summary>
    /// Hour part the jewel countdown restarts at; more whole hours away than this makes the jewel
    /// ready at once.
    /// </summary>
    int freeJewelMaxHour = 3;
    /// <summary>
    /// Refill value for both the minute and second parts: 60, so a tick from 60 to 59 is what takes
    /// one unit from the next larger part.
    /// </summary>
    int freeJewelMaxTime = 1* 60;
    int freeBuffMaxHour = 2;
    int freeBuffMaxTime = 1 * 60;
    /// <summary>
    /// These starting values are replaced by the saved ones in SettingDateTimeManager.
    /// </summary>
    public int freeBuffCurrTimeHour = 2;
    public int freeBuffCurrTimeMinute = 1*60;
    public int freeBuffCurrTimeSecond = 1*60;

    /// <summary>
    /// Refill value for the meat second counter.
    /// </summary>
    int meatMaxTime = 1 * 60;
    /// <summary>
    /// Minutes per meat, also the divisor when minutes away are turned into meat.
    /// </summary>
    int meatMaxMinute = 15;
    /// <summary>
    /// Meat cap; regrowth stops at this count.
    /// </summary>
    int meatMaxCount = 15;

    /// <summary>
    /// Never assigned here, so it stays 0: FreeRouletteStart sets the hour part to 0, and one whole
    /// hour away makes the roulette ready in FreeRouletteCheck.
    /// </summary>
    int freeRouletteMaxHour;
    int freeRouletteMaxTime = 1*60;
    public int freeRouletteCurrTimeHour;
    public int freeRouletteCurrTimeMinute;
    public int freeRouletteCurrTimeSecond;
    public bool freeRoulette;

    /// <summary>
    /// Set when a pause has saved the state, so that only a resume after such a save reruns the
    /// catch-up.
    /// </summary>
    public bool isPaused;

    /// <summary>
    /// Absence split into whole hours (from TotalHours, so it may exceed 23) and the minute and
    /// second parts of the span.
    /// </summary>
    int waitTimeHour;
    int waitTimeMin;
    int waitTimeSec;

    private void Awake()
    {
        // The first instance claims the singleton; any later one destroys its GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        // SettingDateTimeManager measures the absence up to this moment, so it needs Start to have
        // run first.
        AppStartTime = DateTime.Now; //현재 시간 저장
    }

    /// <summary>
    /// Catch-up entry point. It works out how long the app was away and resets quests when a
    /// calendar day has passed. Then it loads the saved countdowns and lets each check subtract the
    /// absence before its coroutine restarts. It also runs on resume, after StopAllCoroutines.
    /// </summary>
    public void SettingDateTimeManager() {
        string tempEndTime;
        // "0" marks that no quit time was saved; the start time is then used as the end time, so
        // every part of the absence is 0.
        if (DataManager.instance.myAssets.QuitTimeSecond == "0" )
        {
            tempEndTime = AppStartTime.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            tempEndTime = DataManager.instance.myAssets.QuitTimeSecond;
        }
        
        // Parsed with the invariant culture, as OnApplicationQuit and OnApplicationPause format
        // it, so the round trip does not depend on the device locale.
        AppEndTime = Convert.ToDateTime(tempEndTime, CultureInfo.InvariantCulture);
        timeCall = AppStartTime - AppEndTime;
        timeCallDay = (AppStartTime.Date - AppEndTime.Date).Days; //하루차이 = 경과시간이 하루가 지난 경우 모든 퀘스트와 채도기 리셋해줘야함

        if (timeCallDay > 0)
        {
            DataManager.instance.SaveQuestListReset();
            // timeCall was already taken above, so the full absence still drives the countdowns;
            // only the day counter is cleared.
            AppEndTime = DateTime.Now;
            timeCallDay = 0;
        }
        
        // Example: 26 h 5 m 30 s away gives waitTimeHour 26, waitTimeMin 5 and waitTimeSec 30;
        // whole days end up in the hour part through TotalHours.
        waitTimeHour = (int)timeCall.TotalHours;
        waitTimeMin = timeCall.Minutes;
        waitTimeSec = timeCall.Seconds;

        //고기 시간 체크
        meatCurrentTimeMinute = DataManager.instance.myTimeList.MeatTimeMin;
        meatCurrentTimeSecond = DataManager.instance.myTimeList.MeatTimeSec;
        //젬 시간 체크
        freeJewelCurrTimeHour = DataManager.instance.myTimeList.FreeJewelHour;
        freeJewelCurrTimeMinute = DataManager.instance.myTimeList.FreeJewelMin;
        freeJewelCurrTimeSecond = DataManager.instance.myTimeList.FreeJewelSec;
        //버프쿠폰시간체크
        freeBuffCurrTimeHour = DataManager.instance.myTimeList.FreeBuffHour;
        freeBuffCurrTimeMinute = DataManager.instance.myTimeList.FreeBuffMin;
        freeBuffCurrTimeSecond = DataManager.instance.myTimeList.FreeBuffSec;
        //열쇠 시간 체크 (1회성이므로 리센용으로 되어있음)
        freeRouletteCurrTimeHour = DataManager.instance.myTimeList.FreeRouletteHour;
        freeRouletteCurrTimeMinute = DataManager.instance.myTimeList.FreeRouletteMin;
        freeRouletteCurrTimeSecond = DataManager.instance.myTimeList.FreeRouletteSec;

        // The saved counters must be loaded before the checks below, because each check subtracts
        // the absence from them.
        meatCurrentCnt = DataManager.instance.myAssets.Meat;
        //고기 갯수 체크
        MeatAddCount();
        //젬 체크
        FreeJewelCheck();
        //버프 쿠폰체크
        FreeBuffCheck();
        //룰렛 체크
        FreeRouletteCheck();

        // Starts the one-hour play timer; after a resume it starts over, because StopAllCoroutines
        // ended the earlier one.
        StartCountGamer();
    }

    /// <summary>
    /// Restarts the buff countdown at 2:60:60; the flag is cleared first because FreeBuffCtrl loops
    /// only while it is false.
    /// </summary>
    public void FreeBuffStart() {
        freeBuff = false;
        freeBuffCurrTimeHour = freeBuffMaxHour;
        freeBuffCurrTimeMinute = freeBuffMaxTime;
        freeBuffCurrTimeSecond = freeBuffMaxTime;
        StartCoroutine(FreeBuffCtrl());
    }

    /// <summary>
    /// Same restart for the jewel countdown, at 3:60:60.
    /// </summary>
    public void FreeJewelStart()
    {
        freeJewel = false;
        freeJewelCurrTimeHour = freeJewelMaxHour;
        freeJewelCurrTimeMinute = freeJewelMaxTime;
        freeJewelCurrTimeSecond = freeJewelMaxTime;
        StartCoroutine(FreeJewelCtrl());
    }

    /// <summary>
    /// Restart for the roulette countdown, at 0:60:60 because freeRouletteMaxHour is 0.
    /// </summary>
    public void FreeRouletteStart()
    {
        freeRoulette = false;
        freeRouletteCurrTimeHour = freeRouletteMaxHour;
        freeRouletteCurrTimeMinute = freeRouletteMaxTime;
        freeRouletteCurrTimeSecond = freeRouletteMaxTime;
        StartCoroutine(FreeRouletteCtrl());
    }

    //총 고기가 계산 되었다면 타임스타트를 중지하기 위해서 옮기도록 
    public void MeatTimeStart() {
        // Restarts the meat cycle at 15:60 and begins ticking it.
        isMeatFull = false;
        meatCurrentTimeMinute = meatMaxMinute;
        meatCurrentTimeSecond = meatMaxTime;
        StartCoroutine(MeatTimeCtrl());
    }

    //미트 체크하는 함수 추가
    public void MeatCountCheck() {
        // Starts a meat cycle only while the count is below the cap, so nothing ticks once it is
        // full.
        if (meatCurrentCnt < meatMaxCount)
        {
            MeatTimeStart();
        }
    }

    /// <summary>
    /// Turns the absence into meat in three passes, hours, then minutes, then seconds, each
    /// adjusting the saved 15-minute counter. At the end it either marks the meat full or starts
    /// MeatTimeCtrl to keep counting.
    /// </summary>
    void MeatAddCount() {
        // Each whole hour away yields 60 / 15 = 4 meat, so 3 hours away saves 12.
        if (waitTimeHour > 0 )
        {
            int meatHourAdd = 0;
            //1시간 (60분)이 지나면 4개 씩 추가해줌
            meatHourAdd = waitTimeHour * 4 ;
            
            PaymentManager.instance.MeatCountSave(meatHourAdd);
        }

        // More than 15 minutes away counts whole 15-minute blocks and takes the remainder off the
        // counter; 15 or fewer takes the minutes off directly.
        if (waitTimeMin > 0 ) {
            int meatMinAdd = 0;

            // Example: 10 minutes left with 40 minutes away gives 40 / 15 = 2 meat, and the other
            // 40 - 30 = 10 come off the counter: 10 - 10 = 0. Past zero it wraps and adds a meat.
            if (waitTimeMin > meatMaxMinute )
            {
                //15분 이상 나갔다 왔을경우를 확인해야함
                //15분 마다 1개씩 추가 및 남는건 현재 15분에서 뺀다.
                meatMinAdd = waitTimeMin/meatMaxMinute;

                // The remainder is waitTimeMin minus the minutes already paid out as meat. With 5
                // left and 40 away: 5 - 10 = -5, which the wrap below turns into 15 - 5 = 10 and a
                // third meat.
                meatCurrentTimeMinute = meatCurrentTimeMinute - (waitTimeMin - ( meatMaxMinute * meatMinAdd));

                if (meatCurrentTimeMinute < 0)
                {
                    meatCurrentTimeMinute = meatMaxMinute + meatCurrentTimeMinute;
                    meatMinAdd = meatMinAdd + 1;
                }

                // Meat from this pass is added only while below the cap; the clamp after the
                // seconds pass trims any overshoot, such as 14 + 3 down to 15.
                if (meatCurrentCnt < meatMaxCount)
                {                    
                    meatCurrentCnt = meatCurrentCnt + meatMinAdd;
                    PaymentManager.instance.MeatCountSave(meatMinAdd);
                }
            }
            else
            {
                //15분 보다 낮은 경우
                int chkTimeRest = 0;
                // Example: 4 minutes left and 10 away gives -6, so the counter wraps to 15 - 6 = 9
                // and one meat is saved; 12 left and 10 away just leaves 2.
                chkTimeRest = meatCurrentTimeMinute - waitTimeMin;

                // Exactly 15 minutes away always ends up here for a counter of 15 or less: the
                // counter wraps back to its old value and one meat is granted.
                if (chkTimeRest <= 0)
                {
                    meatCurrentTimeMinute = meatMaxMinute + ( meatCurrentTimeMinute - waitTimeMin);
                    meatMinAdd = 1;
                    PaymentManager.instance.MeatCountSave(meatMinAdd);
                }
                else
                {
                    meatCurrentTimeMinute = meatCurrentTimeMinute - waitTimeMin;
                }
            }
        }

        if (waitTimeSec > 0)
        {
            int meatTempPlus = 0;//60초씩 추가될 meat
            int CheckSec = 0;

            // The seconds away come off the second counter, borrowing a minute when they use up
            // the seconds left.
            CheckSec = meatCurrentTimeSecond - waitTimeSec;

            // Example: 20 seconds left, 45 away and 3 minutes left gives 2 minutes and 60 + (20 -
            // 45) = 35 seconds.
            if (CheckSec <= 0 && meatCurrentTimeMinute > 0 )
            {
                meatCurrentTimeMinute = meatCurrentTimeMinute - 1;
                meatCurrentTimeSecond = meatMaxTime + ( meatCurrentTimeSecond - waitTimeSec);
            }
            else
            {
                meatCurrentTimeSecond = meatCurrentTimeSecond - waitTimeSec;
            }

            // With no minute left to borrow and no seconds left, the cycle counts as finished: one
            // meat is granted and both counters go to zero.
            if ( meatCurrentTimeSecond <= 0 && meatCurrentTimeMinute <= 0 )
            {
                //분도 0이고 초도 0
                meatCurrentTimeMinute = 0;
                meatCurrentTimeSecond = 0;
                meatTempPlus = 1;
                meatCurrentCnt = meatCurrentCnt + 1;
                PaymentManager.instance.MeatCountSave(meatTempPlus);
            }
            
        }

        // Caps the count; below the cap, MeatTimeCtrl continues from the adjusted counters.
        if (meatCurrentCnt >= meatMaxCount)
        {
            meatCurrentCnt = meatMaxCount;
            isMeatFull = true;
        }
        else
        {
            isMeatFull = false;
            StartCoroutine(MeatTimeCtrl());
        }

    } //MeatAddCount

    /// <summary>
    /// Subtracts the absence from the saved jewel countdown unit by unit, with borrowing. It then
    /// either marks the jewel ready or resumes FreeJewelCtrl from the result.
    /// </summary>
    public void FreeJewelCheck() {

        // Ready at once when waitTimeHour exceeds 3, that is 4 or more whole hours, or when the
        // countdown was saved as 0:0:0, the form the quit and pause handlers give a ready reward.
        if ((waitTimeHour > freeJewelMaxHour) || (freeJewelCurrTimeHour == 0 && freeJewelCurrTimeMinute == 0 && freeJewelCurrTimeSecond == 0))
        {
            freeJewel = true;
        }
        else
        {
            int tempHour = 0;
            int tempMin = 0;
            int tempSec = 0;

            // Each unit is subtracted on its own; the branches below turn negative parts into
            // borrows from the next larger unit.
            tempHour = freeJewelCurrTimeHour - waitTimeHour;
            tempMin = freeJewelCurrTimeMinute - waitTimeMin;
            tempSec = freeJewelCurrTimeSecond - waitTimeSec;

            // Hours never go below zero; more hours away than left means the whole countdown has
            // elapsed, so minutes and seconds go to zero too.
            if (tempHour < 0)
            {
                tempHour = 0;
                tempMin = 0;
                tempSec = 0;
                freeJewelCurrTimeHour = 0;
            }
            else
            {
                freeJewelCurrTimeHour = tempHour;
            }

            // Example: saved 2:10:20 and 1:30:10 away give hour 1 and minute -20, so an hour is
            // borrowed: 0 hours and 60 + (10 - 30) = 40 minutes. The right side still reads the
            // saved minute, which is overwritten only here.
            if (tempMin < 0)
            {
                if (tempHour > 0)
                {
                    freeJewelCurrTimeHour = freeJewelCurrTimeHour - 1;
                    freeJewelCurrTimeMinute = freeJewelMaxTime + (freeJewelCurrTimeMinute - waitTimeMin);
                }
                else
                {
                    freeJewelCurrTimeMinute = 0;
                }
            }
            else
            {
                freeJewelCurrTimeMinute = tempMin;
            }

            // Seconds borrow a minute only when the minute subtraction alone stayed positive;
            // otherwise they are set to 0. Example: 1:10:05 with 0:02:30 away becomes 1:07:35.
            if (tempSec < 0)
            {
                if (tempMin > 0)
                {
                    freeJewelCurrTimeMinute = freeJewelCurrTimeMinute - 1;
                    freeJewelCurrTimeSecond = freeJewelMaxTime + (freeJewelCurrTimeSecond - waitTimeSec);
                }
                else
                {
                    freeJewelCurrTimeSecond = 0;
                }
            }
            else
            {
                freeJewelCurrTimeSecond = tempSec;
            }

            // The same ready test, now on the adjusted countdown; otherwise the coroutine
            // continues from it.
            if ((waitTimeHour > freeJewelMaxHour) || (freeJewelCurrTimeHour == 0 && freeJewelCurrTimeMinute == 0 && freeJewelCurrTimeSecond == 0))
            {
                freeJewel = true;
            }
            else
            {
                freeJewel = false;
                StartCoroutine(FreeJewelCtrl());
            }
        }
        
    } //FreeJewelCheck

    /// <summary>
    /// Same catch-up as FreeJewelCheck for the buff countdown, with a 2-hour limit and an early
    /// return when it is already ready.
    /// </summary>
    public void FreeBuffCheck()
    {
        if ((waitTimeHour > freeBuffMaxHour) || (freeBuffCurrTimeHour == 0 && freeBuffCurrTimeMinute == 0 && freeBuffCurrTimeSecond == 0))
        {
            freeBuff = true;
            return;
        }

        int tempHour = 0;
        int tempMin = 0;
        int tempSec = 0;

        tempHour = freeBuffCurrTimeHour - waitTimeHour;
        tempMin = freeBuffCurrTimeMinute - waitTimeMin;
        tempSec = freeBuffCurrTimeSecond - waitTimeSec;

        if (tempHour < 0 )
        {
            tempHour = 0;
            tempMin = 0;
            tempSec = 0;
            freeBuffCurrTimeHour = 0;
        }
        else
        {
            freeBuffCurrTimeHour = tempHour;
        }

        if (tempMin < 0)
        {
            if (tempHour > 0)
            {
                freeBuffCurrTimeHour = freeBuffCurrTimeHour - 1;
                freeBuffCurrTimeMinute = freeBuffMaxTime + (freeBuffCurrTimeMinute - waitTimeMin);
            }
            else
            {
                freeBuffCurrTimeMinute = 0;
            }
        }
        else
        {
            freeBuffCurrTimeMinute = tempMin;
        }

        if (tempSec < 0)
        {
            if (tempMin > 0)
            {
                freeBuffCurrTimeMinute = freeBuffCurrTimeMinute - 1;
                freeBuffCurrTimeSecond = freeBuffMaxTime + (freeBuffCurrTimeSecond - waitTimeSec);
            }
            else
            {
                freeBuffCurrTimeSecond = 0;
            }
        }
        else
        {
            freeBuffCurrTimeSecond = tempSec;
        }

        // Besides the flag, sets PaymentManager.instance.buffCoin: 1 when ready, 3 while the
        // countdown still runs.
        if ( (waitTimeHour > freeBuffMaxHour) || (freeBuffCurrTimeHour <= 0 && freeBuffCurrTimeMinute <= 0 && freeBuffCurrTimeSecond <= 0) )
        {
            PaymentManager.instance.buffCoin = 1;
            freeBuff = true;
        }
        else
        {
            PaymentManager.instance.buffCoin = 3;
            freeBuff = false;
            StartCoroutine(FreeBuffCtrl());               
        }
        
    }

    /// <summary>
    /// Same catch-up for the roulette countdown.
    /// </summary>
    void FreeRouletteCheck()
    {
        // With freeRouletteMaxHour at 0, one whole hour away is enough to make it ready.
        if ((waitTimeHour > freeRouletteMaxHour) || (freeRouletteCurrTimeHour == 0 && freeRouletteCurrTimeMinute == 0 && freeRouletteCurrTimeSecond == 0))
        {
            freeRoulette = true;
        }
        else
        {

            int tempHour = 0;
            int tempMin = 0;
            int tempSec = 0;

            tempHour = freeRouletteCurrTimeHour - waitTimeHour;
            tempMin = freeRouletteCurrTimeMinute - waitTimeMin;
            tempSec = freeRouletteCurrTimeSecond - waitTimeSec;

            // Unlike the other checks, only the hour part is cleared here; minutes and seconds
            // keep their subtracted values.
            if (tempHour < 0)
            {
                tempHour = 0;
                freeRouletteCurrTimeHour = 0;
            }
            else
            {
                freeRouletteCurrTimeHour = tempHour;
            }

            if (tempMin < 0)
            {
                if (tempHour > 0)
                {
                    freeRouletteCurrTimeHour = freeRouletteCurrTimeHour - 1;
                    freeRouletteCurrTimeMinute = freeRouletteMaxTime + (freeRouletteCurrTimeMinute - waitTimeMin);
                }
                else
                {
                    freeRouletteCurrTimeMinute = 0;
                }
            }
            else
            {
                freeRouletteCurrTimeMinute = tempMin;
            }

            if (tempSec < 0)
            {
                if (tempMin > 0)
                {
                    freeRouletteCurrTimeMinute = freeRouletteCurrTimeMinute - 1;
                    freeRouletteCurrTimeSecond = freeRouletteMaxTime + (freeRouletteCurrTimeSecond - waitTimeSec);
                }
                else
                {
                    freeRouletteCurrTimeSecond = 0;
                }
            }
            else
            {
                freeRouletteCurrTimeSecond = tempSec;
            }

            if ((waitTimeHour > freeRouletteMaxHour) || (freeRouletteCurrTimeHour == 0 && freeRouletteCurrTimeMinute == 0 && freeRouletteCurrTimeSecond == 0))
            {
                freeRoulette = true;
            }
            else
            {
                freeRoulette = false;
                StartCoroutine(FreeRouletteCtrl());
            }
        }
    }
        
    /// <summary>
    /// Ticks the jewel countdown once per second while freeJewel is false, with 60 as a full unit:
    /// a second reaching 59 takes a minute, and a minute reaching 59 takes an hour. From 3:60:60
    /// the first tick gives 2:59:59.
    /// </summary>
    IEnumerator FreeJewelCtrl() {
        while (!freeJewel)
        {
            if (freeJewelCurrTimeSecond > 0)
            {
                freeJewelCurrTimeSecond = freeJewelCurrTimeSecond - 1;
            }

            if (freeJewelCurrTimeSecond == 59)
            {
                if (freeJewelCurrTimeMinute > 0)
                {
                    freeJewelCurrTimeMinute = freeJewelCurrTimeMinute - 1;
                }

                // With hours left, a minute part that reaches 0 is refilled to 60, and the hour is
                // taken a minute later when it steps to 59; with no hours left it stays at 0.
                if (freeJewelCurrTimeMinute == 0)
                {
                    if (freeJewelCurrTimeHour == 0)
                    {
                        freeJewelCurrTimeMinute = 0;
                    }
                    else
                    {
                        freeJewelCurrTimeMinute = freeJewelMaxTime;
                    }

                }

                if (freeJewelCurrTimeMinute == 59)
                {
                    if (freeJewelCurrTimeHour > 0)
                    {
                        freeJewelCurrTimeHour = freeJewelCurrTimeHour - 1;
                    }
                }

            }

            // Zero seconds with zero hours and minutes ends the countdown: the flag is set and the
            // loop is left. Otherwise the seconds refill to 60 and the next tick goes on at 59.
            if (freeJewelCurrTimeSecond == 0)
            {
                if (freeJewelCurrTimeHour == 0 && freeJewelCurrTimeMinute == 0)
                {

                    freeJewelCurrTimeHour = 0;
                    freeJewelCurrTimeMinute = 0;
                    freeJewelCurrTimeSecond = 0;
                    StopCoroutine("FreeJewelCtrl");
                    freeJewel = true;
                    break;
                }
                freeJewelCurrTimeSecond = freeJewelMaxTime;
            }

            // WaitForSeconds follows Time.timeScale, so the countdown advances in scaled time.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Buff countdown ticked the same way as FreeJewelCtrl, with units refilled from
    /// freeBuffMaxTime.
    /// </summary>
    IEnumerator FreeBuffCtrl()
    {
        while (!freeBuff)
        {
            if (freeBuffCurrTimeSecond > 0)
            {
                freeBuffCurrTimeSecond = freeBuffCurrTimeSecond - 1;
            }

            if (freeBuffCurrTimeSecond == 59)
            {
                if (freeBuffCurrTimeMinute > 0)
                {
                    freeBuffCurrTimeMinute = freeBuffCurrTimeMinute - 1;
                }

                if (freeBuffCurrTimeMinute == 0)
                {
                    if (freeBuffCurrTimeHour == 0)
                    {
                        freeBuffCurrTimeMinute = 0;
                    }
                    else
                    {
                        freeBuffCurrTimeMinute = freeBuffMaxTime;
                    }

                }

                if (freeBuffCurrTimeMinute == 59)
                {
                    if (freeBuffCurrTimeHour > 0)
                    {
                        freeBuffCurrTimeHour = freeBuffCurrTimeHour - 1;
                    }
                }

            } //if sec == 59

            if (freeBuffCurrTimeSecond == 0)
            {
                if (freeBuffCurrTimeHour == 0 && freeBuffCurrTimeMinute == 0)
                {

                    freeBuffCurrTimeHour = 0;
                    freeBuffCurrTimeMinute = 0;
                    freeBuffCurrTimeSecond = 0;
                    StopCoroutine("FreeBuffCtrl");
                    freeBuff = true;
                    break;
                }

                freeBuffCurrTimeSecond = freeBuffMaxTime;

            }

            yield return new WaitForSeconds(1);
        }
    }

    //고기 코루틴
    IEnumerator MeatTimeCtrl()
    {
        // Ticks the meat counter once per second. From 15:60 the first tick gives 14:59, the
        // minute reaches 0 after 1 + 14 * 60 = 841 ticks and the seconds reach 0 at tick 900, so
        // each meat takes 15 minutes.
        while (!isMeatFull)
        {
            if (meatCurrentTimeSecond > 0)
            {
                meatCurrentTimeSecond = meatCurrentTimeSecond - 1;
            }

            if (meatCurrentTimeSecond == 59)
            {

                if (meatCurrentTimeMinute > 0)
                {
                    meatCurrentTimeMinute = meatCurrentTimeMinute - 1;
                }
            }

            if (meatCurrentTimeSecond == 0)
            {
                // Cycle complete: one meat is added and saved, and the counter restarts at 15:60.
                // At the cap, isMeatFull ends the loop.
                if (meatCurrentTimeMinute == 0 && meatCurrentTimeSecond == 0)
                {                    
                    meatCurrentCnt = meatCurrentCnt + 1;
                    PaymentManager.instance.MeatCountSave(1);


                    meatCurrentTimeMinute = meatMaxMinute;
                    meatCurrentTimeSecond = meatMaxTime;

                    //15개를 모두 채운경우 코루틴을 저장하고 초기화
                    if(meatCurrentCnt == meatMaxCount)
                    {
                        isMeatFull = true;
                        StopCoroutine("MeatTimeCtrl");
                    }
                }
                else
                {
                    // Seconds refill to 60, so the next tick takes a minute.
                    meatCurrentTimeSecond = meatMaxTime;
                }

            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Roulette countdown ticked the same way as FreeJewelCtrl.
    /// </summary>
    IEnumerator FreeRouletteCtrl()
    {
        while (!freeRoulette)
        {
            if (freeRouletteCurrTimeSecond > 0)
            {
                freeRouletteCurrTimeSecond = freeRouletteCurrTimeSecond - 1;
            }

            if (freeRouletteCurrTimeSecond == 59)
            {
                if (freeRouletteCurrTimeMinute > 0)
                {
                    freeRouletteCurrTimeMinute = freeRouletteCurrTimeMinute - 1;
                }

                if (freeRouletteCurrTimeMinute == 0)
                {
                    if (freeRouletteCurrTimeHour == 0)
                    {
                        freeRouletteCurrTimeMinute = 0;
                    }
                    else
                    {
                        freeRouletteCurrTimeMinute = freeRouletteMaxTime;
                    }

                }

                if (freeRouletteCurrTimeMinute == 59)
                {
                    if (freeRouletteCurrTimeHour > 0)
                    {
                        freeRouletteCurrTimeHour = freeRouletteCurrTimeHour - 1;
                    }
                }

            }

            if (freeRouletteCurrTimeSecond == 0)
            {
                if (freeRouletteCurrTimeHour == 0 && freeRouletteCurrTimeMinute == 0)
                {

                    freeRouletteCurrTimeHour = 0;
                    freeRouletteCurrTimeMinute = 0;
                    freeRouletteCurrTimeSecond = 0;
                    StopCoroutine("FreeRouletteCtrl");
                    freeRoulette = true;
                    break;
                }

                freeRouletteCurrTimeSecond = freeRouletteMaxTime;
            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Writes what SettingDateTimeManager reads on the next launch: the countdowns and the quit
    /// time.
    /// </summary>
    private void OnApplicationQuit()
    {
        //로드가 완료된 상황에서만 저장해야함
        if (DataManager.instance.OnJsonLoad && GameManager.instance.isDateTimeSet)
        {
            //체크
            if (freeJewel)
            {
                // A ready reward is saved as 0:0:0, which the next check treats as ready at once.
                freeJewelCurrTimeHour = 0;
                freeJewelCurrTimeMinute = 0;
                freeJewelCurrTimeSecond = 0;
            }

            if (freeBuff)
            {
                freeBuffCurrTimeHour = 0;
                freeBuffCurrTimeMinute = 0;
                freeBuffCurrTimeSecond = 0;
            }

            if (freeRoulette)
            {
                freeRouletteCurrTimeHour = 0;
                freeRouletteCurrTimeMinute = 0;
                freeRouletteCurrTimeSecond = 0;
            }

            AppEndTime = DateTime.Now;
            // Invariant-culture text, parsed back with the same culture in SettingDateTimeManager.
            string tempEndTime = AppEndTime.ToString(CultureInfo.InvariantCulture);
            DataManager.instance.SaveQuitTimeSecond(tempEndTime);

            // Argument order: meat minute and second, then hour, minute and second for jewel, buff
            // and roulette.
            DataManager.instance.SaveQuitTimeList(meatCurrentTimeMinute, meatCurrentTimeSecond
                                                , freeJewelCurrTimeHour, freeJewelCurrTimeMinute, freeJewelCurrTimeSecond
                                                , freeBuffCurrTimeHour, freeBuffCurrTimeMinute, freeBuffCurrTimeSecond
                                                , freeRouletteCurrTimeHour, freeRouletteCurrTimeMinute, freeRouletteCurrTimeSecond);
        }
    }

    /// <summary>
    /// Pausing saves the same state as quitting; resuming after such a save works out all
    /// countdowns again.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        //로드가 완료된 상황에서만 저장해야함
        if (DataManager.instance.OnJsonLoad && GameManager.instance.isDateTimeSet)
        {
            if (pause == true)
            {
                //체크
                if (freeJewel)
                {
                    freeJewelCurrTimeHour = 0;
                    freeJewelCurrTimeMinute = 0;
                    freeJewelCurrTimeSecond = 0;
                }

                if (freeBuff)
                {
                    freeBuffCurrTimeHour = 0;
                    freeBuffCurrTimeMinute = 0;
                    freeBuffCurrTimeSecond = 0;
                }

                if (freeRoulette)
                {
                    freeRouletteCurrTimeHour = 0;
                    freeRouletteCurrTimeMinute = 0;
                    freeRouletteCurrTimeSecond = 0;
                }

                AppEndTime = DateTime.Now;
                string tempEndTime = AppEndTime.ToString(CultureInfo.InvariantCulture);
                DataManager.instance.SaveQuitTimeSecond(tempEndTime);

                DataManager.instance.SaveQuitTimeList(meatCurrentTimeMinute, meatCurrentTimeSecond
                                                    , freeJewelCurrTimeHour, freeJewelCurrTimeMinute, freeJewelCurrTimeSecond
                                                    , freeBuffCurrTimeHour, freeBuffCurrTimeMinute, freeBuffCurrTimeSecond
                                                    , freeRouletteCurrTimeHour, freeRouletteCurrTimeMinute, freeRouletteCurrTimeSecond);

                // Resuming catches the timers up from the time saved here.
                isPaused = true;
            }
            else
            {
                // Only a resume that follows a saving pause runs the catch-up, so an unpause
                // without an earlier save changes nothing.
                if (isPaused == true)
                {
                    isPaused = false;
                    // The countdowns stood still in the background: they are stopped and caught up
                    // again from the saved time.
                    StopAllCoroutines();
                    // The new start time becomes the end point of the absence measured by
                    // SettingDateTimeManager.
                    AppStartTime = DateTime.Now;
                    SettingDateTimeManager();
                }
            }
        }
    }

    /// <summary>
    /// Starts the one-hour timer coroutine.
    /// </summary>
    private void StartCountGamer() {
        StartCoroutine(YourGamerPerfect());
    }

    IEnumerator YourGamerPerfect()
    {
        // After 3600 seconds of scaled time in one run of this coroutine,
        // GPG_Manger.instance.YourOneHourPlay is called once.
        yield return new WaitForSeconds(3600);
        GPG_Manger.instance.YourOneHourPlay();
    }

}
