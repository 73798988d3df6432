/*
 * Lazily creates one component of type T on a new GameObject that survives scene loads, and hands
 * it out through Instance. Creation runs under a lock. Once the instance is destroyed, destroyed
 * stays set, so Instance returns null from then on instead of making another.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 기본 싱글톤 기능을 구현한다.
/// 멀티 쓰레드 환경을 고려하였다.
/// </summary>
/// <typeparam name="T">싱글톤 기능을 가질 클래스</typeparam>
public abstract class XSingleton<T> : MonoBehaviour where T : XSingleton<T>
{
    /// <summary>
    /// Static fields are separate for each T, so every singleton type keeps its own instance, lock
    /// and flags.
    /// </summary>
    private static T s_instance;

    protected XSingleton()
    {
    }

    private static object s_lock = new System.Object();
    private static bool destroyed = false;

    public static bool InstanceValid = false;

    public static T Instance
    {
        get
        {
            lock (s_lock)
            {
                if (s_instance == null && !destroyed)
                {
                    GameObject gameObject = new GameObject();
                    s_instance = gameObject.AddComponent<T>();
                    s_instance.name = typeof(T).Name;
                    DontDestroyOnLoad(gameObject);
                    InstanceValid = true;
                }

                return s_instance;
            }
        }
    }

    public void WakeUp()
    {
    }

    void OnDestroy()
    {
        destroyed = true;
        s_instance = null;
        InstanceValid = false;
    }
}
