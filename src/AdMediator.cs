using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cycles through adOrder once per completed level. With one Unity entry and two None entries, an
/// interstitial is requested every third eligible call.
/// </summary>
public class AdMediator {
    static bool isInitialized = false;

	public enum AdType {
		None = 0,
		Unity = 1,
	}

	static int currentListIndex = 0;
	static int levelIndexBeforeWhichNoAdsAppear = 4; // show the initial 4 levels with out ads
	static List<AdType> adOrder;

    public static void InitOnce() {

        if (isInitialized) {
            return;
        }

        isInitialized = true;
        
        currentListIndex = 0;

        levelIndexBeforeWhichNoAdsAppear = 4;

        adOrder = new List<AdType>();
		adOrder.Add(AdType.Unity);
		adOrder.Add(AdType.None);
        adOrder.Add(AdType.None);
	}

	// Updates the mediator, gets the next one-up advert in line, should be called after completing a level in the level manager
	// returns true if we are showing an ad
	public static bool Update() {

        if (!SKUHelper.HasAds()) { return false; }
        
        if (!isInitialized) {
            Debug.LogError("AdMediator used without being initialized");
        }

        // Early levels return before the index moves, so the cycle starts fresh at the first
        // eligible level.
        if (LevelManager.currentLevelIndex < levelIndexBeforeWhichNoAdsAppear) {
            return false;
        }

		// adOrder is null until InitOnce runs, and the error log above does not stop execution.
		var adType = adOrder[currentListIndex];
		currentListIndex++;
		if (currentListIndex >= adOrder.Count) {
			currentListIndex = 0;
		}

		if (adType == AdType.None) {
			return false;
		}

        if (adType == AdType.Unity) {
            AdController.ShowIntersitial_Unity();
        }

		// true means an interstitial was requested, not that one played.
		return true;
	}

}
