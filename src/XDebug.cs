/*
 * Static logging helpers; LogError passes its message to Unity's Debug.LogError.
 */
using UnityEngine;

public class XDebug
{
    static public void Log(System.Object message)
    {
    }

    static public void LogError(System.Object message)
    {
        Debug.LogError(message);
    }
}
