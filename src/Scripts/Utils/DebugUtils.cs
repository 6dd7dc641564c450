/*
 * Gates Unity's Debug logging behind one static flag: each Log, LogError and LogWarning overload
 * forwards its message, and context if given, to the matching Debug method only while the flag is
 * true.
 */
using System;
using UnityEngine;
namespace Calnevan.Utils;

public static class DebugUtils
{
    /// <summary>
    /// Set false here, so every method below returns without logging.
    /// </summary>
    private static bool IS_DEBUG = false;

    public static void Log(object message)
    {
        if (IS_DEBUG)
        {
            Debug.Log(message);
        }        
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (IS_DEBUG)
        {
            Debug.Log(message, context);
        }        
    }

    public static void LogError(object message)
    {
        if (IS_DEBUG)
        {
            Debug.LogError(message);
        }       
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (IS_DEBUG)
        {
            Debug.LogError(message, context);
        }        
    }

    public static void LogWarning(object message)
    {
        if (IS_DEBUG)
        {
            // ToString runs before forwarding, so a null message throws here when logging is on.
            Debug.LogWarning(message.ToString());
        }       
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (IS_DEBUG)
        {
            Debug.LogWarning(message.ToString(), context);
        }        
    }
}
