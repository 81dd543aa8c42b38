/*
 * Shows Google Mobile Ads rewarded videos and interstitials, and hands out in-game rewards after a
 * rewarded video. Start initializes the SDK with appID, subscribes to the rewarded-video events,
 * and preloads both ad types. OnBtnViewClicked shows the video if it is ready; otherwise it shows
 * a waiting UI and starts another load. When the video reports a reward, a flag is set and a short
 * coroutine grants the reward selected by ADSRewardType, which callers must set before showing the
 * ad. Closing either ad type starts the next load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class ADSManager : MonoBehaviour
{
    [SerializeField]
    string appID;

    [SerializeField]
    string unitID;

    [SerializeField]
    string frontUnitID;

    /// <summary>
    /// Set by Awake to the first ADSManager created; any later copy is destroyed, so other scripts
    /// reach ads through this field.
    /// </summary>
    public static ADSManager instance = null;

    static bool isAdsBannerSet = false;

    private RewardBasedVideoAd ad;
    private InterstitialAd mInterstitialAd;
    ADSWaitForLoaded adsWaitLoaded;

    /// <summary>
    /// Read only when the reward coroutine runs after the video, so it must already hold the wanted
    /// type. Values other than 0, 1 or 2 match no case and grant nothing.
    /// </summary>
    public int ADSRewardType = 0; //0 Jewel, 1 Roulette, 2 Buff
    /// <summary>
    /// Set true by OnAdRewarded and cleared by whichever reward case runs.
    /// </summary>
    bool isADSSuccess = false;

    private void Awake()
    {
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
        MobileAds.Initialize(appID);
        // Handlers are attached only here, and Start runs once per component.
        ad = RewardBasedVideoAd.Instance;
        ad.OnAdLoaded += OnAdLoaded;
        ad.OnAdFailedToLoad += OnAdFailedToLoad;
        ad.OnAdOpening += OnAdOpening;
        ad.OnAdStarted += OnAdStarted;
        ad.OnAdRewarded += OnAdRewarded;
        ad.OnAdClosed += OnAdClosed;
        ad.OnAdLeavingApplication += OnAdLeavingApplication;

        LoadAd();
        LoadFrontADS();
        
        
    }

    void LoadAd()
    {
        AdRequest request = new AdRequest.Builder().Build();

        unitID = "ca-app-pub-0000000000000000/0000000000"; //광고ID
        ad.LoadAd(request, unitID);
    }

    public void OnBtnViewClicked()
    {
        if (ad.IsLoaded())
        {
            ad.Show();
        }
        else
        {
            // Looks up the scene object named ADS_LOADED on every call, so that object must exist
            // in the active scene when no video is ready.
            adsWaitLoaded = GameObject.Find("ADS_LOADED").GetComponent<ADSWaitForLoaded>();
            adsWaitLoaded.AdsWaitForLoadedStart();
            // OnAdLoaded is empty, so the video does not play on its own after this load; the
            // player has to press the button again.
            LoadAd();
        }
    }


    #region reward RewardVideo Event
    void OnAdLoaded(object sender, EventArgs args)
    {
    }

    void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    void OnAdOpening(object sender, EventArgs e)
    {
    }

    void OnAdStarted(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The SDK's Reward amount is ignored; the reward given depends only on ADSRewardType.
    /// </summary>
    void OnAdRewarded(object sender, Reward e)
    {
        isADSSuccess = true;
        //광고 완료 후 시간 차이가 있음. 없으면 팝업이 두번 겹침.
        StartCoroutine(VideoWatchSuccessRewardLoad());
    }

    IEnumerator VideoWatchSuccessRewardLoad()
    {
        yield return new WaitForSeconds(0.1f);
        if (isADSSuccess)
        {
            switch (ADSRewardType)
            {
                case 0:
                    UIManager.instance.OnFreeJewelPopup();
                    DataManager.instance.SaveADSCount(1);
                    isADSSuccess = false;
                    yield break;
                    

                case 1:
                    UIManager.instance.OnFreeRouletteStart();
                    DataManager.instance.SaveADSCount(1);
                    isADSSuccess = false;
                    yield break;

                case 2:
                    UIManager.instance.OnBuffCoinStart();
                    DataManager.instance.SaveADSCount(1);
                    isADSSuccess = false;
                    yield break;
            }

        }
    }

    /// <summary>
    /// Reloads right after closing so the next request can play without waiting.
    /// </summary>
    void OnAdClosed(object sender, EventArgs e)
    {
        LoadAd();
    }

    void OnAdLeavingApplication(object sender, EventArgs e)
    {
    }
    #endregion


    #region front ADS event
    /// <summary>
    /// If no interstitial is ready, this call only starts a load and shows nothing for this game
    /// over.
    /// </summary>
    public void GameOverADSShow()
    {
        if (mInterstitialAd.IsLoaded())
        {
            mInterstitialAd.Show();
        }
        else
        {
            LoadFrontADS();
            return;
        }
    }

    // front ADS callback durding the end  
    private void OnFrontAdClosed(object sender, EventArgs e)
    {
        LoadFrontADS();
    }

    public void LoadFrontADS()
    {
        // Each load creates a new InterstitialAd, and the close handler below is attached to that
        // new object.
        this.mInterstitialAd = new InterstitialAd(frontUnitID);
        AdRequest request = new AdRequest.Builder().Build();
        this.mInterstitialAd.LoadAd(request);

        mInterstitialAd.OnAdClosed += this.OnFrontAdClosed;
    }
    #endregion
}
