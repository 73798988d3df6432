/*
 * Same lazy, lock-guarded singleton pattern as XSingleton but built on XMonoObject: Instance
 * creates T on a persistent GameObject, and OnRelease clears it and sets destroyed, after which
 * Instance returns null rather than creating a new one.
 */
using System;
using UnityEngine;

public abstract class XSingletonMonoObject<T> : XMonoObject where T : XSingletonMonoObject<T>
{
	// static variables
	private static T s_instance;
	
	// constructor
	protected XSingletonMonoObject()
	{
	}

	private static object s_lock = new System.Object();
	private static bool destroyed = false;
	
	public static bool InstanceValid = false;
	
	// static properties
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
	protected override void OnRelease()
	{
		base.OnRelease();
		
		destroyed = true;
		s_instance = null;
		InstanceValid = false;
	}
}
