/*
 * Wraps Unity's Debug logging with methods marked Conditional on DEBUG_LOG, so calls to them,
 * argument expressions included, are left out of builds where that symbol is not defined.
 */
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public static class Logging
{
    /// <summary>
    /// Overloads taking a context object pass it through so the console can highlight that object.
    /// </summary>
    [Conditional("DEBUG_LOG")]
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    [Conditional("DEBUG_LOG")]
    public static void Log(object message, UnityEngine.Object context)
    {
        Debug.Log(message, context);
    }

    [Conditional("DEBUG_LOG")]
    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    [Conditional("DEBUG_LOG")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        Debug.LogWarning(message, context);
    }

    [Conditional("DEBUG_LOG")]
    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    [Conditional("DEBUG_LOG")]
    public static void LogError(object message, UnityEngine.Object context)
    {
        Debug.LogError(message, context);
    }
}
