using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Keeps the game signed in to Google Play Games, posts leaderboard scores, and unlocks, reveals or
/// advances achievements from counters that callers pass in. Each report is sent at once, and every
/// result callback ignores the outcome.
/// </summary>
public class GPG_Manger : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Other scripts reach this manager through it.
    /// </summary>
    public static GPG_Manger instance;
    /// <summary>
    /// Holds the outcome of the last sign-in attempt made here, or false after SingOutStart. Starts
    /// false until the authenticate callback runs.
    /// </summary>
    public bool isGGlog = false;

    private void Awake()
    {
        // The first copy becomes the shared instance. Any later copy destroys its own GameObject,
        // so only one instance serves calls.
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

    void Start()
    {
        // The configuration has to be set before Activate, because Activate builds the platform
        // from it.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the active Social platform, so the later Social.* calls in
        // this class go to Play Games.
        PlayGamesPlatform.Activate();

        // Sign-in is tried on every start, after activation, so Social.localUser refers to the
        // Play Games user.
        Login();

    }

    #region GPGS
    /// <summary>
    /// Starts sign-in unless the user is already authenticated. The result arrives later in the
    /// callback, not when this method returns.
    /// </summary>
    public void Login()
    {
        // This early return stops a second sign-in attempt when a session already exists.
        if (Social.localUser.authenticated)
        {
            return;
        }

        Social.localUser.Authenticate((bool sucess) =>
        {
            if (sucess)
            {
                isGGlog = true;
                // The UI is told to refresh only on success. On failure, only the flag is cleared.
                UIManager.instance.OnGGLogCheck();
            }

            else
            {
                isGGlog = false;
            }
        });
    }

    /// <summary>
    /// Signs out, then clears the flag and refreshes the UI without waiting for any result.
    /// </summary>
    public void SingOutStart()
    {
        PlayGamesPlatform.Instance.SignOut();

        isGGlog = false;
        UIManager.instance.OnGGLogCheck();
    }


    /// <summary>
    /// If the user is not authenticated, sign-in starts asynchronously and its callback shows the
    /// leaderboard UI, calling Login first if sign-in failed. Otherwise the UI shows at once.
    /// </summary>
    public void ShowLeaderBoardUI()
    {
        // 구글 로그인 인스턴스가 인증되지 않았다면 로그인 시도.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    isGGlog = true;
                    UIManager.instance.OnGGLogCheck();
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Login();

                    Social.ShowLeaderboardUI();
                }
            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }


    /// <summary>
    /// The three score methods below post the raw value unchanged to one leaderboard each. Failures
    /// are not retried.
    /// </summary>
    public void SaveLeaderBoardTotalScore(int total)
    {
        PlayGamesPlatform.Instance.ReportScore(
            total,
            "LEADERBOARD_ID_TOTAL_COIN",
            (bool success) =>
            {
                if (success)
                {
                    // 데이터 전송 성공
                }
                else
                {
                    // 데이터 전송 실패
                }
            });
    }

    public void SaveLeaderBoardCutCount(int cnt)
    {
        PlayGamesPlatform.Instance.ReportScore(
            cnt,
            "LEADERBOARD_ID_KNOCKDOWN",
            (bool success) =>
            {
                if (success)
                {
                    // 데이터 전송 성공
                }
                else
                {
                    // 데이터 전송 실패
                }
            });
    }

    public void SaveLeaderBoardBestCombo(int cnt)
    {
        PlayGamesPlatform.Instance.ReportScore(
            cnt,
            "LEADERBOARD_ID_BEST_COMBO",
            (bool success) =>
            {
                if (success)
                {
                    // 데이터 전송 성공
                }
                else
                {
                    // 데이터 전송 실패
                }
            });
    }


    /// <summary>
    /// Follows the same flow as ShowLeaderBoardUI.
    /// </summary>
    public void ShowAchievementUI()
    {
        // 구글 로그인 인스턴스가 인증되지 않았다면 로그인 시도.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    isGGlog = true;
                    UIManager.instance.OnGGLogCheck();
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Login();

                    Social.ShowAchievementsUI();
                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// One-shot achievements like this one are unlocked by reporting 100 percent. The caller
    /// decides when the event has happened.
    /// </summary>
    public void HiddenAchievementIsFirstDie()
    {
        Social.ReportProgress(
            "ACHIEVEMENT_ID_FIRST_DIE",
            100.0f,
            (bool success) =>
            {
                if (success)
                {
                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                }
                else
                {
                    // 위의 성취도를 주는 명령이 실패한 경우
                }
            });
    }

    public void HiddenAchievementFirstCredit()
    {
        Social.ReportProgress(
              "ACHIEVEMENT_ID_FIRST_CREDIT",
              100.0f,
              (bool success) =>
              {
                  if (success)
                  {
                      // 위의 성취도를 주는 명령이 성공한 경우 처리
                  }
                  else
                  {
                      // 위의 성취도를 주는 명령이 실패한 경우
                  }
              });
    }

    public void HiddenAchievementLike()
    {
        Social.ReportProgress(
             "ACHIEVEMENT_ID_LIKE",
             100.0f,
             (bool success) =>
             {
                 if (success)
                 {
                     // 위의 성취도를 주는 명령이 성공한 경우 처리
                 }
                 else
                 {
                     // 위의 성취도를 주는 명령이 실패한 경우
                 }
             });
    }



    /// <summary>
    /// Advances the three-tier kill achievements from a running count. For example, 300 adds one
    /// step to CUT_1. 1000 unlocks CUT_1, reveals CUT_2 and adds one step to CUT_2. 12000 unlocks
    /// CUT_2, reveals CUT_3 and adds one step to CUT_3.
    /// </summary>
    public void SaveMonsterCut(int cnt)
    {
        if (cnt >= 1000)
        {
            // Every call with 1000 or more reports CUT_1 as complete and CUT_2 as revealed again.
            // Nothing here remembers that this was already sent.
            Social.ReportProgress(
            "ACHIEVEMENT_ID_MONSTER_CUT_1",
            100.0f,
            (bool success) =>
            {
                if (success)
                {
                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                }
                else
                {
                    // 위의 성취도를 주는 명령이 실패한 경우
                }
            });


            // Reporting 0 percent reveals the next tier without adding progress.
            Social.ReportProgress(
            "ACHIEVEMENT_ID_MONSTER_CUT_2",
            00.0f,
            (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                }
                else
                {
                    // 위의 성취도를 주는 명령이 실패한 경우
                }
            });
            // At exactly 10000 this branch runs, so CUT_2 gets one more step instead of a full
            // report. The else-if below only catches 10001 and up.
            if (cnt <= 10000)
            {
                if (cnt % 1000 == 0)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(
                  "ACHIEVEMENT_ID_MONSTER_CUT_2", 1, (bool success) =>
                  {
                      // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                  });
                }
            }
            else if (cnt >= 10000)
            {

                Social.ReportProgress(
                    "ACHIEVEMENT_ID_MONSTER_CUT_2",
                    100.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리
                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });

                Social.ReportProgress(
                    "ACHIEVEMENT_ID_MONSTER_CUT_3",
                    00.0f,
                    (bool isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });
                // Same rule one tier up: exactly 100000 adds a step to CUT_3, and only 100001 and
                // up reports it complete.
                if (cnt <= 100000)
                {
                    if (cnt % 1000 == 0)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement(
                      "ACHIEVEMENT_ID_MONSTER_CUT_3", 1, (bool success) =>
                      {
                          // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                      });
                    }
                }
                else if (cnt >= 100000)
                {
                    Social.ReportProgress(
                        "ACHIEVEMENT_ID_MONSTER_CUT_3",
                        100.0f,
                        (bool success) =>
                        {
                            if (success)
                            {
                                // 위의 성취도를 주는 명령이 성공한 경우 처리

                            }
                            else
                            {
                                // 위의 성취도를 주는 명령이 실패한 경우

                            }
                        });
                }

            }
        }
        else if (cnt <= 1000)
        {
            // Only counts below 1000 reach here, one step per hundred. Zero and negative multiples
            // of 100 also pass this test.
            if (cnt % 100 == 0)
            {

                PlayGamesPlatform.Instance.IncrementAchievement(
            "ACHIEVEMENT_ID_MONSTER_CUT_1", 1, (bool success) =>
            {
                // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
            });

            }
        }
    }

    /// <summary>
    /// Stage 1 unlocks the first-clear achievement. Stages above 1 each add one step to
    /// STAGE_CLEAR. Stage 0 or below does nothing.
    /// </summary>
    public void SaveStageClear(int stage)
    {
        if (stage == 1)
        {
            // The reveal of STAGE_CLEAR sits inside this callback, so it is sent only after the
            // first-clear unlock reports success.
            Social.ReportProgress(
               "ACHIEVEMENT_ID_STAGE_FIRST_CLEAR",
               100.0f,
               (bool success) =>
               {
                   if (success)
                   {
                       // 위의 성취도를 주는 명령이 성공한 경우 처리

                       Social.ReportProgress(
                            "ACHIEVEMENT_ID_STAGE_CLEAR",
                       00.0f,
                            (bool isSuccess) =>
                            {
                                if (isSuccess)
                                {
                                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                                }
                                else
                                {
                                    // 위의 성취도를 주는 명령이 실패한 경우
                                }
                            });
                   }
                   else
                   {
                       // 위의 성취도를 주는 명령이 실패한 경우
                   }
               });


        }
        else if (stage > 1)
        {

            // Repeating the same stage adds another step, because nothing here tracks which stages
            // were already counted.
            PlayGamesPlatform.Instance.IncrementAchievement(
               "ACHIEVEMENT_ID_STAGE_CLEAR",
               1,
               (bool success) =>
               {
                   // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
               });



            // Reaching stage 7 completes STAGE_CLEAR and ALL_STAGE_CLEAR only when GameManager
            // says every stage is cleared. Otherwise stage 7 just adds its step.
            if (stage == 7)
            {
                if (GameManager.instance.allStageClear)
                {
                    Social.ReportProgress(
                    "ACHIEVEMENT_ID_STAGE_CLEAR",
                    100.0f,
                    (bool success) =>
                    {
                    });

                    Social.ReportProgress(
                "ACHIEVEMENT_ID_ALL_STAGE_CLEAR",
                100.0f,
                (bool success) =>
                {
                    if (success)
                    {
                        // 위의 성취도를 주는 명령이 성공한 경우 처리
                    }
                    else
                    {
                        // 위의 성취도를 주는 명령이 실패한 경우
                    }
                });
                }
            }


        }


        else return;

    }

    /// <summary>
    /// Advances the stone-pig tiers. For example, 40 adds a step to PIG_2. 300 completes PIG_2,
    /// reveals PIG_3 and adds a step to PIG_3. 1200 completes PIG_3.
    /// </summary>
    public void HiddenAchievementStonePig(int stone)
    {
        // Counts over 1500 are ignored entirely, including the PIG_1 unlock.
        if (stone > 1500)
        {
            return;
        }
        if (stone > 0)
        {
            // Any count from 1 to 1500 reports PIG_1 complete. PIG_2 is revealed only if that
            // report succeeds.
            Social.ReportProgress(
                "ACHIEVEMENT_ID_STONE_PIG_1",
                100.0f,
                (bool success) =>
                {
                    if (success)
                    {
                        // 위의 성취도를 주는 명령이 성공한 경우 처리

                        Social.ReportProgress(
                            "ACHIEVEMENT_ID_STONE_PIG_2",
                        00.0f,
                            (bool isSuccess) =>
                            {
                                if (isSuccess)
                                {
                                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                                }
                                else
                                {
                                    // 위의 성취도를 주는 명령이 실패한 경우
                                }
                            });
                    }
                    else
                    {
                        // 위의 성취도를 주는 명령이 실패한 경우
                    }
                });

            // 100 itself stays in this branch, so it adds a PIG_2 step. Completion starts at 101.
            if (stone <= 100)
            {
                if (stone % 10 == 0)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_STONE_PIG_2", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });

                }
            }
            else if (stone >= 100)
            {
                Social.ReportProgress(
                    "ACHIEVEMENT_ID_STONE_PIG_2",
                    100.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });

                Social.ReportProgress(
                    "ACHIEVEMENT_ID_STONE_PIG_3",
                    00.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });
                // In this band a step is added every 100. Counts from 1001 to 1500 complete PIG_3.
                if (stone <= 1000)
                {
                    if (stone % 100 == 0)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement(
                   "ACHIEVEMENT_ID_STONE_PIG_3", 1, (bool success) =>
                   {
                       // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                   });

                    }
                }
                else if (stone >= 1000)
                {
                    Social.ReportProgress(
                        "ACHIEVEMENT_ID_STONE_PIG_3",
                        100.0f,
                        (bool success) =>
                        {
                            if (success)
                            {
                                // 위의 성취도를 주는 명령이 성공한 경우 처리

                            }
                            else
                            {
                                // 위의 성취도를 주는 명령이 실패한 경우

                            }
                        });
                }
            }

        }
    }

    /// <summary>
    /// Same pattern as the stone pig, with smaller bounds. Over 120 is ignored. 10, 20 … 50 add
    /// GOLD_2 steps. 51 to 120 completes GOLD_2 and reveals GOLD_3. 60, 70 … 100 add GOLD_3 steps,
    /// and 101 to 120 completes GOLD_3.
    /// </summary>
    public void HiddenAchievementGoldPig(int Gold)
    {
        if (Gold > 120)
        {
            return;
        }
        if (Gold > 0)
        {

            Social.ReportProgress(
                "ACHIEVEMENT_ID_GOLD_PIG_1",
                100.0f,
                (bool success) =>
                {
                    if (success)
                    {
                        // 위의 성취도를 주는 명령이 성공한 경우 처리

                        Social.ReportProgress(
                            "ACHIEVEMENT_ID_GOLD_PIG_2",
                        00.0f,
                            (bool isSuccess) =>
                            {
                                if (isSuccess)
                                {
                                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                                }
                                else
                                {
                                    // 위의 성취도를 주는 명령이 실패한 경우
                                }
                            });
                    }
                    else
                    {
                        // 위의 성취도를 주는 명령이 실패한 경우
                    }
                });

            // Exactly 50 stays here and adds a step. The else-if below is reached only from 51 up.
            if (Gold <= 50)
            {
                if (Gold % 10 == 0)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_GOLD_PIG_2", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });

                }
            }
            else if (Gold >= 50)
            {
                Social.ReportProgress(
                    "ACHIEVEMENT_ID_GOLD_PIG_2",
                    100.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });

                Social.ReportProgress(
                    "ACHIEVEMENT_ID_GOLD_PIG_3",
                    00.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });
                if (Gold <= 100)
                {
                    if (Gold % 10 == 0)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_GOLD_PIG_3", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });
                    }


                }
                else if (Gold >= 100)
                {
                    Social.ReportProgress(
                        "ACHIEVEMENT_ID_GOLD_PIG_3",
                        100.0f,
                        (bool success) =>
                        {
                            if (success)
                            {
                                // 위의 성취도를 주는 명령이 성공한 경우 처리

                            }
                            else
                            {
                                // 위의 성취도를 주는 명령이 실패한 경우

                            }
                        });
                }
            }


        }
    }

    /// <summary>
    /// Four coin tiers, taken as a long because the bounds run to ten million. Below 50000 nothing
    /// is sent. For example, 150000 adds a COIN_2 step. 700000 completes COIN_2 and adds a COIN_3
    /// step. 2000000 completes COIN_3 and adds a COIN_4 step.
    /// </summary>
    public void HiddenAchievementBestCoin(long coin)
    {
        // Each call at or above 50000 reports COIN_1 complete again. The reveal of COIN_2 waits
        // for that report to succeed.
        if (coin >= 50000)
        {
            Social.ReportProgress(
                "ACHIEVEMENT_ID_BEST_COIN_1",
                100.0f,
                (bool success) =>
                {
                    if (success)
                    {
                        // 위의 성취도를 주는 명령이 성공한 경우 처리

                        Social.ReportProgress(
                            "ACHIEVEMENT_ID_BEST_COIN_2",
                        00.0f,
                            (bool isSuccess) =>
                            {
                                if (isSuccess)
                                {
                                    // 위의 성취도를 주는 명령이 성공한 경우 처리
                                }
                                else
                                {
                                    // 위의 성취도를 주는 명령이 실패한 경우
                                }
                            });
                    }
                    else
                    {
                        // 위의 성취도를 주는 명령이 실패한 경우
                    }
                });

            // Steps are added only when the value is an exact multiple of 50000, so 120000 adds
            // nothing.
            if (coin <= 500000)
            {
                if (coin % 50000 == 0)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_BEST_COIN_2", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });

                }
            }
            else if(coin >= 500000)
            {
                Social.ReportProgress(
                    "ACHIEVEMENT_ID_BEST_COIN_2",
                    100.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });



                Social.ReportProgress(
                    "ACHIEVEMENT_ID_BEST_COIN_3",
                    00.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리

                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우

                        }
                    });
                // The step size here is 100000, so only values like 600000 or 700000 add a step.
                if (coin <= 1000000)
                {
                    if (coin % 100000 == 0)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_BEST_COIN_3", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });

                    }
                }
                else if(coin >= 1000000)
                {
                    Social.ReportProgress(
                        "ACHIEVEMENT_ID_BEST_COIN_3",
                        100.0f,
                        (bool success) =>
                        {
                            if (success)
                            {
                                // 위의 성취도를 주는 명령이 성공한 경우 처리

                            }
                            else
                            {
                                // 위의 성취도를 주는 명령이 실패한 경우

                            }
                        });


                    Social.ReportProgress(
                        "ACHIEVEMENT_ID_BEST_COIN_4",
                        00.0f,
                        (bool success) =>
                        {
                            if (success)
                            {
                                // 위의 성취도를 주는 명령이 성공한 경우 처리

                            }
                            else
                            {
                                // 위의 성취도를 주는 명령이 실패한 경우

                            }
                        });
                    // This tier also steps every 100000. Values above 10000000 complete COIN_4.
                    if (coin <= 10000000)
                    {
                        if (coin % 100000 == 0)
                        {
                            PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_BEST_COIN_4", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });

                        }
                    }
                    else if(coin>= 10000000)
                    {
                        Social.ReportProgress(
                            "ACHIEVEMENT_ID_BEST_COIN_4",
                            100.0f,
                            (bool success) =>
                            {
                                if (success)
                                {
                                    // 위의 성취도를 주는 명령이 성공한 경우 처리

                                }
                                else
                                {
                                    // 위의 성취도를 주는 명령이 실패한 경우

                                }
                            });
                    }
                }
            }

        }
    }
    /// <summary>
    /// Each combo band unlocks its own achievement and reveals the next one up with 0 percent. For
    /// example, 350 unlocks COMBO_300 and reveals COMBO_500. 1000 or more unlocks COMBO_1000 only.
    /// Below 100 nothing is sent.
    /// </summary>
    public void SaveComboCount(int combo)
    {
        if (combo >= 1000)
        {
            Social.ReportProgress(
           "ACHIEVEMENT_ID_COMBO_1000",
           100.0f,
           (bool success) =>
           {
               if (success)
               {
                   // 위의 성취도를 주는 명령이 성공한 경우 처리
               }
               else
               {
                   // 위의 성취도를 주는 명령이 실패한 경우
               }
           });
        }
        else if(combo >=500 && combo <1000)
        {
            // Only one band matches per call, so lower tiers are not unlocked by a higher combo.
            Social.ReportProgress(
           "ACHIEVEMENT_ID_COMBO_1000",
          0.0f,
           (bool success) =>
           {

           });
            Social.ReportProgress(
               "ACHIEVEMENT_ID_COMBO_500",
              100.0f,
               (bool success) =>
               {
                   if (success)
                   {
                       // 위의 성취도를 주는 명령이 성공한 경우 처리
                   }
                   else
                   {
                       // 위의 성취도를 주는 명령이 실패한 경우
                   }
               });
        }
        else if (combo >=300 && combo < 500)
        {
            Social.ReportProgress(
               "ACHIEVEMENT_ID_COMBO_500",
              0.0f,
               (bool success) =>
               {

               });
            Social.ReportProgress(
               "ACHIEVEMENT_ID_COMBO_300",
              100.0f,
               (bool success) =>
               {
                   if (success)
                   {
                       // 위의 성취도를 주는 명령이 성공한 경우 처리
                   }
                   else
                   {
                       // 위의 성취도를 주는 명령이 실패한 경우
                   }
               });
        }
        else if (combo >= 100 && combo < 300)
        {
            Social.ReportProgress(
              "ACHIEVEMENT_ID_COMBO_300",
             0.0f,
              (bool success) =>
              {

              });
            Social.ReportProgress(
               "ACHIEVEMENT_ID_COMBO_100",
              100.0f,
               (bool success) =>
               {
                   if (success)
                   {
                       // 위의 성취도를 주는 명령이 성공한 경우 처리
                   }
                   else
                   {
                       // 위의 성취도를 주는 명령이 실패한 경우
                   }
               });
        }

    }

    /// <summary>
    /// Every call adds one purchase step and then recounts owned characters. The chr argument is
    /// not read.
    /// </summary>
    public void CharacterPurchase(int chr)
    {
        int checkChr = 0;

        PlayGamesPlatform.Instance.IncrementAchievement(
        "ACHIEVEMENT_ID_CHARACTER_PURCHASE", 1, (bool success) =>
        {
            // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
        });
        // Needs DataManager.instance and its myChr list to exist. Entries count only when
        // Possession is exactly "KEEP".
        for (int i = 0; i < DataManager.instance.myChr.Count; i++)
        {
            if (DataManager.instance.myChr[i].Possession == "KEEP")
                checkChr++;
        }


        // 15 or more owned characters completes the collection achievement. This is reported again
        // on every later purchase.
        if (checkChr >= 15)
        {
            Social.ReportProgress(
               "ACHIEVEMENT_ID_CHARACTER_COLLECTION",
              100.0f,
               (bool success) =>
               {
                   if (success)
                   {
                       // 위의 성취도를 주는 명령이 성공한 경우 처리
                   }
                   else
                   {
                       // 위의 성취도를 주는 명령이 실패한 경우
                   }
               });
        }
    }

    /// <summary>
    /// Unlocks directly. The timing rule lives with the caller.
    /// </summary>
    public void YourOneHourPlay()
    {
        Social.ReportProgress(
             "ACHIEVEMENT_ID_ONE_HOUR_PLAY",
            100.0f,
             (bool success) =>
             {
                 if (success)
                 {
                     // 위의 성취도를 주는 명령이 성공한 경우 처리
                 }
                 else
                 {
                     // 위의 성취도를 주는 명령이 실패한 경우
                 }
             });
    }

    /// <summary>
    /// 1 unlocks ADS_1 and reveals ADS_2 in the same call, without waiting on the unlock. 10, 20
    /// and 30 add ADS_2 steps. 31 and up completes ADS_2 and reveals ADS_3. 40 and 50 add ADS_3
    /// steps, and 51 and up completes ADS_3.
    /// </summary>
    public void WatchTheADSCheck(int ads)
    {
        if (ads == 1)
        {
            Social.ReportProgress(
              "ACHIEVEMENT_ID_WATCH_ADS_1",
             100.0f,
              (bool success) =>
              {
                  if (success)
                  {
                      // 위의 성취도를 주는 명령이 성공한 경우 처리
                  }
                  else
                  {
                      // 위의 성취도를 주는 명령이 실패한 경우
                  }
              });
            Social.ReportProgress(
                 "ACHIEVEMENT_ID_WATCH_ADS_2",
                0.0f,
                 (bool success) =>
                 {
                     if (success)
                     {
                         // 위의 성취도를 주는 명령이 성공한 경우 처리
                     }
                     else
                     {
                         // 위의 성취도를 주는 명령이 실패한 경우
                     }
                 });
        }
        else
        {
            // Zero and negative multiples of 10 also reach the increment below.
            if (ads <= 30)
            {
                if (ads %10 == 0)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(
            "ACHIEVEMENT_ID_WATCH_ADS_2", 1, (bool success) =>
            {
                // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
            });

                }
            }
            else if (ads >= 30)
            {
                Social.ReportProgress(
                    "ACHIEVEMENT_ID_WATCH_ADS_2",
                    100.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리
                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우
                        }
                    });

                Social.ReportProgress(
                    "ACHIEVEMENT_ID_WATCH_ADS_3",
                    00.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리
                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우
                        }
                    });

                if (ads <= 50)
                {
                    if (ads % 10 == 0)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement(
                    "ACHIEVEMENT_ID_WATCH_ADS_3", 1, (bool success) =>
                    {
                        // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
                    });

                    }
                }
                else if (ads >= 50)
                {
                    Social.ReportProgress(
                    "ACHIEVEMENT_ID_WATCH_ADS_3",
                    100.0f,
                    (bool success) =>
                    {
                        if (success)
                        {
                            // 위의 성취도를 주는 명령이 성공한 경우 처리
                        }
                        else
                        {
                            // 위의 성취도를 주는 명령이 실패한 경우
                        }
                    });
                }
            }

        }
    }

    /// <summary>
    /// Compares the argument against the size of DataManager's collection list. Any value up to
    /// that size adds one step. A larger value completes the achievement only if it is also 40 or
    /// more.
    /// </summary>
    public void MasterCollector(int collect)
    {
        int checkColl = DataManager.instance.myCollection.Count;

        // A call with the same value adds a step each time, because nothing here records the
        // previous value.
        if(collect <= checkColl)
        {
            PlayGamesPlatform.Instance.IncrementAchievement(
            "ACHIEVEMENT_ID_MASTER_COLLECTOR", 1, (bool success) =>
            {
                // 함수 내부에 특별한 처리를 해 줄 내용은 없다.
            });

        }
        else if (collect >= 40)
        {
            Social.ReportProgress(
             "ACHIEVEMENT_ID_MASTER_COLLECTOR",
             100.0f,
             (bool success) =>
             {
                 if (success)
                 {
                     // 위의 성취도를 주는 명령이 성공한 경우 처리
                 }
                 else
                 {
                     // 위의 성취도를 주는 명령이 실패한 경우
                 }
             });
        }
    }

    /// <summary>
    /// Unlocks directly when called. The caller decides when the condition has been met.
    /// </summary>
    public void NoviceEscape()
    {
        Social.ReportProgress(
           "ACHIEVEMENT_ID_NOVICE_ESCAPE",
          100.0f,
           (bool success) =>
           {
               if (success)
               {
                   // 위의 성취도를 주는 명령이 성공한 경우 처리
               }
               else
               {
                   // 위의 성취도를 주는 명령이 실패한 경우
               }
           });
    }

    #endregion
}
