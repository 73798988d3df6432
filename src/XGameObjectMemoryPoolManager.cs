/*
 * Holds a list of XGameObjectMemoryPool instances and routes requests to them by pool name, by
 * template reference or by the template's tag. Add does not check for duplicate names; Request and
 * Clear(poolName) act on the first matching pool only, while ReturnWithName and ReturnWithTag act
 * on every match. Requests for an unknown pool return null rather than throwing. Lock flags decide
 * what Clear may destroy: a locked pool's template and clones are kept across scene loads and
 * survive Clear unless ignoreLock is true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 용도
/// 한번 등록한 오브젝트를 미리 만들어 놨다가 언제든 가져갈 수 있도록 Inactive인 오브젝트를 가져간다.
/// </summary>

public class XGameObjectMemoryPoolManager : XSingleton<XGameObjectMemoryPoolManager>
{
    List<XGameObjectMemoryPool> memoryPoolList = new List<XGameObjectMemoryPool>();
    private static bool initialized = false;

    private void Awake()
    {
        if (!initialized)
        {
            initialized = true;
        }
    }

    void OnDestroy()
    {
        
    }

    /// <summary>
    /// Only the pools' clones are compared, so a template passed here is not found unless it was
    /// also listed as a clone.
    /// </summary>
    public bool Exists(GameObject gameObjectToFind)
    {
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            if (memoryPool.Exists(gameObjectToFind))
            {
                return true;
            }
        }

        return false;
    }

	public bool Exists(string poolName)
	{
        bool found = false;
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            if (memoryPool.name.Equals(poolName))
            {
                found = true;
                break;
            }
        }
        return found;
	}

    public void Add(GameObject originalGameObject, string poolName, bool locked)
    {
		XGameObjectMemoryPool newGameObjectMemoryPool = new XGameObjectMemoryPool(originalGameObject, poolName);
        newGameObjectMemoryPool.locked = locked;

        // A locked template has to outlive scene loads, because its clones are marked
        // DontDestroyOnLoad and new clones may still be instantiated from it later.
        if (locked)
        {
            GameObject.DontDestroyOnLoad(originalGameObject);
        }
        memoryPoolList.Add(newGameObjectMemoryPool);
    }

    public void Clear(string poolName, bool ignoreLock)
    {
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            // Only the first pool with this name is considered; the method returns straight after
            // List.Remove, so the foreach never advances over the modified list.
            if (memoryPool.name.Equals(poolName))
            {
                if (!memoryPool.locked || ignoreLock)
                {
                    memoryPool.DestoryAllObjects(ignoreLock);
                    memoryPoolList.Remove(memoryPool);
                }
                return;
            }
        }
    }

    public void Clear(bool ignoreLock)
    {   // Iterator operation 'foreach' is replaced into 'for' operation 
        // because removing list item in  iterator operation is not allowed.
        for (int i = 0; i < memoryPoolList.Count; i++)
        {
            XGameObjectMemoryPool memoryPool = memoryPoolList[i];
            if (!memoryPool.locked || ignoreLock)
            {
                memoryPool.DestoryAllObjects(ignoreLock);
                memoryPoolList.Remove(memoryPool);
                // Removing shifts later pools down one slot, so the index steps back to recheck
                // that slot; for [A locked, B, C] without ignoreLock, B is removed at i=1, i
                // returns to 1 and C is then checked.
                i--;
            }
        }
    }

    XGameObjectMemoryPool GetMemoryPoolWithName(string poolName)
    {
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            if (memoryPool.name == poolName)
            {
                return memoryPool;
            }
        }

        return null;
    }

	public GameObject GetOriginalObject(string poolName)
	{
		XGameObjectMemoryPool memoryPool = GetMemoryPoolWithName(poolName);

		if (memoryPool != null)
			return memoryPool.originalGameObject;

		return null;
	}

    public int GetCloneCount(string poolName)
    {
        XGameObjectMemoryPool memoryPool = GetMemoryPoolWithName(poolName);
        if (memoryPool == null)
        {
            return 0;
        }
        return memoryPool.CloneObjectCount();
    }


    /// <summary>
    /// Return gameobject instance what were setted as false to active state.
    /// </summary>
    /// <param name="poolName"></param>
    /// <returns></returns>
	public GameObject Request(string poolName)
	{
        return Request(poolName, false);
	}

    /// <summary>
    /// Return gameobject instance
    /// </summary>
    /// <param name="poolName"></param>
    /// <param name="forceGenerateNewGameObject">If true, it doesn't pick a deactived object.</param>
    /// <returns></returns>
	public GameObject Request(string poolName, bool forceGenerateNewGameObject)
	{
        GameObject gameObject = null;

		// Stops at the first pool with the name; if none matches, null is returned.
		foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
		{
			if (memoryPool.name.Equals(poolName))
			{
				gameObject = memoryPool.Request(forceGenerateNewGameObject);
				break;
			}
		}

        return gameObject;
	}

	public GameObject Request(GameObject originalGameObject)
	{
		GameObject gameObject = null;

		// Templates are matched by reference, not by name.
		foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
		{
			if (memoryPool.originalGameObject == originalGameObject)
			{
				gameObject = memoryPool.Request();
				break;
			}
		}

		return gameObject;
	}

    public GameObject RequestWithTag(string tag)
    {
        GameObject gameObject = null;

        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            // The first pool whose template tag matches serves the request, so two pools with the
            // same tag never both serve this call.
            if (memoryPool.originalGameObject.tag.Equals(tag))
            {
                gameObject = memoryPool.Request();
                break;
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Only deactivates the object, exactly as XGameObjectMemoryPool.Return does; no pool lookup is
    /// done.
    /// </summary>
    public void Return(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

	public void Return(List<GameObject> gameObjectList)
	{
		if (gameObjectList == null)
		{
			return ;
		}

		foreach (GameObject gameObject in gameObjectList)
		{
			Return(gameObject);
		}
	}

    public void Return()
    {
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            memoryPool.Return();
        }
    }
    
    public void ReturnWithName(string poolName)
    {
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            if (memoryPool.name == poolName)
            {
                memoryPool.Return();
            }
        }
    }

    public void ReturnWithTag(string tag)
    {
        foreach (XGameObjectMemoryPool memoryPool in memoryPoolList)
        {
            if (memoryPool.originalGameObject.tag == tag)
            {
                memoryPool.Return();
            }
        }
    }
}
