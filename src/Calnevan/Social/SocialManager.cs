/*
 * Shares a screenshot to LINE, WhatsApp, WeChat or WeChat Moments by calling methods on the
 * current Android activity through Unity's Java bridge, and checks whether those apps are
 * installed. Each share deletes the previous screenshot and asks Unity to capture a new one. A
 * coroutine on a SocialManager object, created on first use and kept across scene loads, then
 * checks each frame until the file exists before calling the activity. Bridge exceptions make the
 * installed checks give false and make a share do nothing.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Calnevan.Social
{

    public class SocialManager : MonoBehaviour
    {
        /// <summary>
        /// These package names are passed to the activity's isAppInstalled and shareImage methods.
        /// </summary>
        private const string PACKAGE_LINE = "jp.naver.line.android";
        private const string PACKAGE_WECHAT = "com.tencent.mm";
        private const string PACKAGE_WHATSAPP = "com.whatsapp";

        private const string SCREENSHOT_FILE_NAME = "screenshot.png";

        private static SocialManager s_Instance;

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
            // Unlike the other shares, no package is passed: the activity method gets the
            // screenshot path and then the message.
            CallActivity("shareImageToMoments", CaptureScreenshot(), message);
        }

        /* Takes a screenshot; on the phone it is written under the persistent data path at the end of the frame. */
        private static string CaptureScreenshot()
        {
            // This must be the path Unity writes the capture to, because the coroutine waits for a
            // file at exactly this path.
            string path = Path.Combine(Application.persistentDataPath, SCREENSHOT_FILE_NAME);
            // Deleting first is what makes the wait work: otherwise a file from an earlier share
            // would already exist and the activity would get the old image.
            File.Delete(path);
            Application.CaptureScreenshot(SCREENSHOT_FILE_NAME);

            return path;
        }

        private static bool IsAppInstalled(string packageName)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Any exception from the Java bridge counts as not installed.
                    return activity.Call<bool>("isAppInstalled", new object[] { packageName });
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /* The phone gets the screenshot's path once the file is written. */
        private static void CallActivity(string methodName, params object[] args)
        {
            // The static field keeps one shared object. DontDestroyOnLoad keeps it, and its
            // running coroutines, alive across scene changes.
            if (s_Instance == null)
            {
                s_Instance = new GameObject("SocialManager").AddComponent<SocialManager>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            s_Instance.StartCoroutine(CallActivityOnceScreenshotIsWritten(methodName, args));
        }

        private static IEnumerator CallActivityOnceScreenshotIsWritten(string methodName, object[] args)
        {
            // Checks once per frame.
            while (!File.Exists(Path.Combine(Application.persistentDataPath, SCREENSHOT_FILE_NAME)))
            {
                yield return null;
            }

            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The args array becomes the Java method's arguments. Exceptions are
                    // swallowed, so a failed share is silent.
                    activity.Call(methodName, args);
                }
            }
            catch (Exception) {}
        }
    }
}
