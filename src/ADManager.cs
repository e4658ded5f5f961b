/*
 * Chooses between Unity Ads and Vungle for plain and rewarded video ads, and falls back to the
 * other network when the first pick has nothing ready. Awake starts Vungle and hooks its start and
 * finish events to pause and resume both SoundManager audio sources. Each public show method picks
 * a first network with a coin flip, and the private per-network helpers report whether that
 * network had an ad ready. Rewarded outcomes reach the caller through per-network callbacks, and
 * Vungle finish handlers detach themselves after one ad.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;

public class ADManager : Singleton<ADManager>
{
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString vungleAndroidID = "YOUR_VUNGLE_ANDROID_APP_ID";
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString vungleIOSID = "YOUR_VUNGLE_IOS_APP_ID";

    private Action<string> test;

    void Awake()
    {
        // Keeps this object alive across scene loads, so the Vungle event handlers added below
        // stay tied to a living object.
        DontDestroyOnLoad(this);
        Vungle.init(vungleAndroidID, vungleIOSID, "");

        initializeEventHandlers();
    }

    private void initializeEventHandlers()
    {
        Vungle.onAdStartedEvent += () =>
        {
            SoundManager.Instance.bgmAudio.Pause();
            SoundManager.Instance.fxAudio.Pause();
        };
        Vungle.onAdFinishedEvent += (args) =>
        {
            SoundManager.Instance.bgmAudio.UnPause();
            SoundManager.Instance.fxAudio.UnPause();
        };
    }

    public void ShowSimpleAD(float rate = 1)
    {
        // Integer Range excludes the upper bound, so index is 1 or 2 with equal odds: 1 tries
        // Unity first and 2 tries Vungle first.
        float index = UnityEngine.Random.Range(1, 3);

        if (index == 1)
        {
            if (!ShowUnitySimpleAD(rate))
            {
                ShowVungleSimpleAD(rate);
            }
        }
        else
        {
            if (!ShowVungleSimpleAD(rate))
            {
                ShowUnitySimpleAD(rate);
            }
        }
    }

    bool ShowUnitySimpleAD(float rate = 1)
    {
        if (Advertisement.IsReady("video"))
        {
            // rate is the chance of actually showing. With rate 0.3, a roll of 0.5 shows nothing,
            // yet the method still returns true because an ad was ready, so ShowSimpleAD does not
            // fall back to Vungle.
            float value = UnityEngine.Random.Range(0f, 1f);

            if (value <= rate)
            {
                Advertisement.Show("video");
            }

            return true;
        }

        return false;
    }

    bool ShowVungleSimpleAD(float rate = 1)
    {
        if (Vungle.isAdvertAvailable())
        {
            float value = UnityEngine.Random.Range(0f, 1f);

            if (value <= rate)
            {
                Dictionary<string, System.Object> options = new Dictionary<string, System.Object>();
                options["incentivized"] = false;

                Vungle.playAdWithOptions(options);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false only when neither network has an ad ready. The outcome arrives later through
    /// the callback of whichever network played.
    /// </summary>
    public bool ShowRewardedAD(Action<ShowResult> unityResult, Action<AdFinishedEventArgs> vungleResult)
    {
        float index = UnityEngine.Random.Range(1, 3);

        if (index == 1)
        {
            if (!ShowUnityRewardedAD(unityResult))
            {
                if (!ShowVungleRewardedAD(vungleResult)) return false;
                else return true;
            }
            else return true;
        }
        else
        {
            if (!ShowVungleRewardedAD(vungleResult))
            {
                if (!ShowUnityRewardedAD(unityResult)) return false;
                else return true;
            }
            else return true;
        }
    }

    bool ShowUnityRewardedAD(Action<ShowResult> Result = null)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options;

            if (Result != null)
            {
                options = new ShowOptions { resultCallback = Result };
            }
            else
            {
                // Without a caller callback, the result is only logged by UnityHandleResult.
                options = new ShowOptions { resultCallback = UnityHandleResult };
            }

            Advertisement.Show("rewardedVideo", options);

            return true;
        }
        else
        {
            return false;
        }
    }

    bool ShowVungleRewardedAD(Action<AdFinishedEventArgs> Result = null)
    {
        if (Vungle.isAdvertAvailable())
        {
            // The handler goes onto the shared finish event, which also carries the audio-resume
            // handler from Awake, and removes itself so it runs for this ad only.
            if (Result != null)
            {
                Action<AdFinishedEventArgs> once = null;
                once = (args) => { Vungle.onAdFinishedEvent -= once; Result(args); };
                Vungle.onAdFinishedEvent += once;
            }
            else
            {
                // The fallback logger is added on each call and removes itself in
                // VungleHandleResult once an ad finishes.
                Vungle.onAdFinishedEvent += VungleHandleResult;
            }

            Dictionary<string, System.Object> options = new Dictionary<string, System.Object>();
            // incentivized true marks this as a rewarded Vungle play, unlike the false used for
            // simple ads.
            options["incentivized"] = true;

            Vungle.playAdWithOptions(options);

            return true;
        }
        else
        {
            return false;
        }
    }

    void UnityHandleResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void VungleHandleResult(AdFinishedEventArgs result)
    {
        if (result.WasCallToActionClicked)
        {
            Debug.Log("Action Clicked");
        }
        else
        {
            Debug.Log("Not Clicked");
        }

        if (result.IsCompletedView)
        {
            Debug.Log("Is Completed");
        }
        else
        {
            Debug.Log("Is Not Completed");
        }

        Debug.Log(result.TimeWatched + " / " + result.TotalDuration);

        // Unsubscribing keeps the logger to one run per ad. Without it, later finishes would log
        // again and each new += would stack another copy.
        Vungle.onAdFinishedEvent -= VungleHandleResult;
    }
}
