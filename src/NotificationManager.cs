/*
 * Passes fixed notification texts to the current Android activity to start a notification timer, a
 * notification service with an interval, or GCM registration, and keeps a registered flag in
 * PlayerPrefs. Each Java call looks up UnityPlayer.currentActivity and calls a method by name. Any
 * exception is swallowed, so callers get no sign of failure.
 */
using System;
using UnityEngine;
using Calnevan.HoroSchool;
using Calnevan.HoroSchool.Statisitc;

namespace Calnevan.Notification {
	public class NotificationManager {

		private static string s_TickerText = "又到新一日啦, 快D黎玩啦。";
		private static string s_Title = "星座學園";
		private static string s_Content = "又到新一日啦, 快D黎玩啦。";
		private static int s_Interval = 86400;

		private static string KEY_HAS_REGISTERED_GCM = "hasRegisteredGCM";

		public static void StartNotificationTimerTask() {
			try {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
					// Unlike StartNotificationService, the timer task gets only the three texts
					// and not s_Interval.
					activity.Call("startNotificationTimerTask", new object[] {s_TickerText, s_Title, s_Content});
				}

			} catch (Exception) {}
		}

		public static void RegisterGCMForPushingNotification(string callBackObjectName, string callBackFunctionName) {
			try {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
					// The callback object and function names are passed through unchanged to the
					// Java method.
					activity.Call("registerGCMForPushingNotification", new object[] {callBackObjectName, callBackFunctionName});
				}

			} catch (Exception) {}
		}

		public static void StartNotificationService() {
			try {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");	
					activity.Call("startNotificationService", new object[] {s_TickerText, s_Title, s_Content, s_Interval});
				}

			} catch (Exception) {}
		}

		public static void SetHasRegisteredGCM(bool hasRegistered) {
			// Stored as 1 or 0 under KEY_HAS_REGISTERED_GCM.
			PlayerPrefs.SetInt(KEY_HAS_REGISTERED_GCM, hasRegistered ? 1 : 0);
		}

		public static bool HasRegisteredGCM() {
			// A missing key reads as 0, and any stored value other than 1 reads as false.
			int returnValue = PlayerPrefs.GetInt(KEY_HAS_REGISTERED_GCM, 0);

			return returnValue == 1;
		}
	}
}
