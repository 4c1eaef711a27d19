/*
 * Static bridge to native features used by the menu. Most methods have empty bodies and do
 * nothing. ShowForParents puts a parental lock in front of a browser page and records analytics
 * events, and CanPresentRatingRequestToUser passes two configuration values to a native rating
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TBNativeBinding 
{
	public static void LoadViews() {
	
	}
	public static void UnloadViews() {
		
	}

	public static void ShowTelvelixNews() {
		
	}
	public static void ShowTelvelixNewsWithCallback(string gameObjectName) 
	{
		
	}
	public static void HideTelvelixNews() {

	}
	public static void ShowForParents(string url) 
	{
        Debug.Log("for parents native binding");
        TBGrowTool.TrackEvent("For Parents - Clicked on Home Screen");

        // The callback reports whether the lock was passed; "Lock Screen - Impression" is tracked
        // either way, with unlocks set to yes or no, and the page opens only on success.
        ParentalLock.Show(delegate(bool success)
        {
            if (success)
            {
                AndroidBrowser.OpenURL(url);

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("unlocks", "yes");
                parameters.Add("context", "for parents");
                TBGrowTool.TrackEvent("Lock Screen - Impression", parameters);
                TBGrowTool.TrackEvent("For Parents - Impression");
            }
            else
            {
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("unlocks", "no");
                parameters.Add("context", "for parents");
                TBGrowTool.TrackEvent("Lock Screen - Impression", parameters);
            }
        });
	}
	public static void CanPresentRatingRequestToUser() 
	{
        // Both values are parsed as whole numbers of days and passed, with the current activity,
        // to the plugin's ShowDialog.
        int days = int.Parse(AndroidConfiguration.GetString("app_rating_first_prompt_days", string.Empty));
        int reminddays = int.Parse(AndroidConfiguration.GetString("app_rating_remind_me_days", string.Empty));

        Debug.Log("XXX Can present rating call firstPromptDay = " + days + ", remind me days " + reminddays);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject viewActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass appRater = new AndroidJavaClass("com.draletra.plugin.AppRater");
        appRater.CallStatic("ShowDialog", viewActivity,days,reminddays);

	}
	
	public static void LogEvent(string eventName) {
		
	}

	public static void LogEventWithParameters(string eventName, string keyName, string keyValue) {
		
	}

	public static void LogEventWithTwoParameters(string eventName, string keyName1, string keyValue1, string keyName2, string keyValue2) {
	}

}
