// Stand-in for the Android phone behind Unity's Android bridge (UnityEngine): prints each call; billing answers unpaid, GCM registers.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Only a test sets it: the next buyItem answers paid (returnCode "0"), then it is cleared.
        public static bool NextPurchasePaid;

        protected readonly string m_ClassName;

        public AndroidJavaObject(string className) { m_ClassName = className; }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);

            if (methodName == "buyItem" && args.Length >= 4)
            {
                string returnCode = NextPurchasePaid ? "0" : "1";
                NextPurchasePaid = false;
                Answer(args[2], args[3], "{\"method\":\"buyItem\",\"params\":{\"returnCode\":\"" + returnCode + "\",\"returnMessage\":\"" + args[0] + "\"}}");
            }
            else if (methodName == "registerGCMForPushingNotification" && args.Length >= 2)
            {
                Answer(args[0], args[1], "true");
            }
        }

        // The questions asked of the phone (is an app installed?) answer yes.
        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return typeof(T) == typeof(bool) ? (T) (object) true : default(T);
        }

        public void Dispose() {}

        private static void Print(string methodName, object[] args)
        {
            Console.WriteLine("Phone: " + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        // The phone answers on the next frame, by a message to the named GameObject.
        private static void Answer(object objectName, object methodName, string message)
        {
            Engine.Later(() => GameObject.Find(objectName.ToString()).SendMessage(methodName.ToString(), message));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) {}

        public T GetStatic<T>(string fieldName)
        {
            object value = m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? new AndroidJavaObject("currentActivity") : null;
            return value is T result ? result : default(T);
        }
    }
}
