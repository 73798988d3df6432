/*
 * Singleton through XSingleton whose Log method takes a message string.
 */
using UnityEngine;

public class XUILogManager : XSingleton<XUILogManager>
{
    public void Log(string msg)
    {
    }
}
