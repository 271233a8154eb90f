/*
 * Wraps Unity Ads behind static helpers. InitOnce sets a flag once and initializes the service
 * only where the platform supports ads, and every readiness check or show call returns early until
 * that flag is set. Interstitials play from one zone and only log their result. Rewarded videos
 * play from another zone and pass their result on to the caller through a static callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdController {

    public delegate void AdCompleteCallback(ShowResult result);
    /// <summary>
    /// Holds only the most recent caller's callback, and RewardAdShown invokes whatever is stored
    /// here when a rewarded video finishes.
    /// </summary>
    static AdCompleteCallback rewardAdCallback;

    static bool isInitialized = false;

	static string videoAdZone = "defaultVideoAndPictureZone";

    static string rewardedVideoAdZone = "rewardedVideoZone";


    public static void InitOnce() {

        if (isInitialized) {
            return;
        }

        isInitialized = true;

        if (Advertisement.isSupported) {

            Advertisement.allowPrecache = true;

            Advertisement.Initialize(AppInfo.UnityAdsID_Android, false);
        }
    }

	// ================================================================================================
	// Intersitials
	public static bool IsIntersitialReady_Unity() {

		if (!isInitialized) {
            return false;
        }

		if (!Advertisement.isReady(videoAdZone)) {
			return false;
		}

        return true;
	}
    public static void ShowIntersitial_Unity()
    {
        if (!isInitialized)
        {
            return;
        }
        
        Advertisement.Show(videoAdZone, new ShowOptions(){ pause = true, resultCallback = result => {
             Debug.Log(result.ToString());
         }});
	}

	// ================================================================================================
	// Rewards

	
	public static bool IsRewardAdReady_Unity() {

		if (!isInitialized) {
            return false;
        }

		if (!Advertisement.isReady(rewardedVideoAdZone)) {
			return false;
		}

        return true;
	}

	public static void ShowRewardAd_Unity(AdCompleteCallback cb)
	{
        // Stored before the guard, so the slot is replaced even when nothing is shown; a second
        // request before the first result arrives redirects that result to the newer callback.
        rewardAdCallback = cb;

        if (!isInitialized) {
            return;
        }

        Advertisement.Show(rewardedVideoAdZone, new ShowOptions(){ pause = true, resultCallback = RewardAdShown});
    }

    static void RewardAdShown(ShowResult result) {
        Debug.LogError(" RewardAdShown " + result );
        rewardAdCallback(result);
    }
 
}
