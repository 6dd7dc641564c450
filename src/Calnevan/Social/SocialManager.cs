using System;
using System.IO;
using UnityEngine;

namespace Calnevan.Social
{

    // not a static class: ShareDialog keeps a field of this type
    public class SocialManager
    {
        private const string PACKAGE_LINE = "jp.naver.line.android";
        private const string PACKAGE_WECHAT = "com.tencent.mm";
        private const string PACKAGE_WHATSAPP = "com.whatsapp";

        private const string SCREENSHOT_FILE_NAME = "screenshot.png";

        public static bool HasLine()
        {
            return IsAppInstalled(PACKAGE_LINE);
        }

        public static bool HasWeChat()
        {
            return IsAppInstalled(PACKAGE_WECHAT);
        }

        public static bool HasWhatsapp()
        {
            return IsAppInstalled(PACKAGE_WHATSAPP);
        }

        public static void ShareScreenInLINE()
        {
            CallActivity("shareImage", PACKAGE_LINE, CaptureScreenshot());
        }

        public static void ShareScreenInWhatsapp()
        {
            CallActivity("shareImage", PACKAGE_WHATSAPP, CaptureScreenshot());
        }

        public static void ShareScreenInWeChat()
        {
            CallActivity("shareImage", PACKAGE_WECHAT, CaptureScreenshot());
        }

        public static void ShareScreenshotInMoments(string message)
        {
            CallActivity("shareImageToMoments", CaptureScreenshot(), message);
        }

        /* Takes a screenshot; on the phone it is written under the persistent data path. */
        private static string CaptureScreenshot()
        {
            Application.CaptureScreenshot(SCREENSHOT_FILE_NAME);

            return Path.Combine(Application.persistentDataPath, SCREENSHOT_FILE_NAME);
        }

        private static bool IsAppInstalled(string packageName)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    return activity.Call<bool>("isAppInstalled", new object[] { packageName });
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void CallActivity(string methodName, params object[] args)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    activity.Call(methodName, args);
                }
            }
            catch (Exception) {}
        }
    }
}
