/*
 * Lets any MonoBehaviour call the GameObject extension GetAllComponentsInHierarchy directly on
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Extensions.
/// </summary>
public static class XMonoBehaviourExtension
{
	public static List<T> GetAllComponentsInHierarchy<T> (this MonoBehaviour thisMonoBehaviour)
	{
		return thisMonoBehaviour.gameObject.GetAllComponentsInHierarchy<T>();
	}
}
