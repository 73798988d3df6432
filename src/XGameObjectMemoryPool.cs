/*
 * Keeps clones of one template GameObject and reuses any clone that is inactive in the hierarchy
 * instead of instantiating a new one. Request hands out a clone, activates it and calls
 * AwakeFromGameObjectMemoryPool on an IXGameObjectMemoryPoolInterface component if one exists.
 * Return only deactivates, and the clone stays listed so a later Request can pick it again. A
 * locked pool marks new clones DontDestroyOnLoad and refuses DestoryAllObjects unless ignoreLock
 * is passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class XGameObjectMemoryPool
{
	List <GameObject> gameObjectList = new List<GameObject>();

	public XGameObjectMemoryPool(GameObject originalGameObject, string poolName)
	{
		this.originalGameObject = originalGameObject;	
		this.name = poolName;
	}

	public GameObject originalGameObject {get; private set;}
	public string name {get; private set;}
	public bool locked {get; set;}

	public int CloneObjectCount()
	{
		return gameObjectList.Count;
	}

	public bool Exists(GameObject gameObjectToFind)
	{
		foreach (GameObject gameObject in gameObjectList)
		{
			if (gameObject == gameObjectToFind)
			{
				return true;
			}
		}

		return false;
	}

	public GameObject Request()
	{	
		return Request(false);
	}

	/// <summary>
	/// Request the specified forceGenerateNewGameObject.
	/// </summary>
	/// <param name="forceGenerateNewGameObject">If set to <c>true</c> In any case, it will return a new gameobject cloned from the original.</param>
	public GameObject Request(bool forceGenerateNewGameObject)
	{
		GameObject cloneGameObject = null;

		if (!forceGenerateNewGameObject)
		{
			// With forceGenerateNewGameObject true this lookup is skipped, so cloneGameObject
			// stays null and a fresh clone is always made.
			cloneGameObject = InactiveObject();
		}

		if (cloneGameObject == null)
		{
			cloneGameObject = GenerateEmptyObject();
			cloneGameObject.SetActive(true);

			IXGameObjectMemoryPoolInterface memoryPoolInterface = cloneGameObject.GetComponent<IXGameObjectMemoryPoolInterface>();
			if (memoryPoolInterface != null)
			{
				memoryPoolInterface.AwakeFromGameObjectMemoryPool();
			}
		}
		else
		{
			cloneGameObject.SetActive(true);

			IXGameObjectMemoryPoolInterface memoryPoolInterface = cloneGameObject.GetComponent<IXGameObjectMemoryPoolInterface>();
			if (memoryPoolInterface != null)
			{
				memoryPoolInterface.AwakeFromGameObjectMemoryPool();
			}
		}

		cloneGameObject.SetActive(true);
		return cloneGameObject;
	}

	/// <summary>
	/// Only deactivates the object; it is never removed from the list, and an object from another
	/// pool is deactivated just the same.
	/// </summary>
	public void Return(GameObject gameObject)
	{
		gameObject.SetActive(false);
	}

	public void Return()
	{
		foreach (GameObject gameObject in gameObjectList)
		{
			Return(gameObject);	
		}
	}

	public void DestoryAllObjects(bool ignoreLock)
	{
		if (locked && !ignoreLock)
		{	// Cannot Destroy.
			return;
		}

		foreach (GameObject gameObject in gameObjectList)
		{
			GameObject.Destroy(gameObject);
		}

		gameObjectList.Clear();
	}

	private GameObject GenerateEmptyObject()
	{
		// The clone copies the template's active state, so the template is activated for
		// Instantiate and the clone's components wake at creation; afterwards the template is left
		// inactive, whatever its state was before.
		originalGameObject.SetActive(true);
		GameObject newGameObject = GameObject.Instantiate(originalGameObject);
		originalGameObject.SetActive(false);

		if (locked)
		{
			GameObject.DontDestroyOnLoad(newGameObject);
		}

		newGameObject.SetActive(false);
		gameObjectList.Add(newGameObject);
		return newGameObject;
	}

	private GameObject InactiveObject()
	{
		GameObject gameObject = null;
		foreach (GameObject gameObjectIt in gameObjectList)
		{
			// activeInHierarchy is used, so a clone that is active itself but sits under an
			// inactive parent also counts as free.
			if (!gameObjectIt.activeInHierarchy)
			{
                gameObject = gameObjectIt;
				break;
			}
		}

		return gameObject;
	}
}
