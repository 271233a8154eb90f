using UnityEngine;

/// <summary>
/// App-wide constants. AdController.InitOnce reads UnityAdsID_Android.
/// </summary>
public class AppInfo {

	public static string appName = "Rocks Vs Zombies";
    public static string android_name= "com.oblelor.rocksvszombies";


    // NOTE DONT FORGET TO CHANGE THE VERSION INDEX WHEN YOU WANT TO MAKE A NEW RELEASE!!!

    public static int versionIndex = 4;
    
    public static string UnityAnalyticsProjectID = "UNITY_ANALYTICS_PROJECT_ID";
    public static string UnityAdsID_Android = "UNITY_ADS_GAME_ID_ANDROID";
    public static string UnityAdsID_IOS = "UNITY_ADS_GAME_ID_IOS";

    /// <summary>
    /// Kept as text; nothing here parses them.
    /// </summary>
    public static string Android_Bundle_Version = "1.07";
    public static string Android_Version_Code = "7";
    public static string GooglePlay_Ratings_URL = "market://details?id=com.oblelor.rocksvszombies";
    public static string Amazon_Ratings_URL = "amzn://apps/android?asin=AMAZON_ASIN";
}
