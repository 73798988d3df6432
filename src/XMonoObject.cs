/*
 * Base component that turns Unity's lifecycle callbacks into virtual On* hooks. The hooks run only
 * while the object is valid and active in the hierarchy, and the update hooks also need the update
 * flag or CallUpdateWhenPaused to be set. Awake registers with XMonoObjectManager, which pushes
 * the global update and touch flags in; each pause or resume change is forwarded to an
 * XGameObjectPauseProcessor and to OnUpdatePause or OnUpdateResume. GameObjectValid is cleared on
 * Destroy or OnDestroy, so later calls become no-ops while Unity's deferred destruction is
 * pending. The class also holds a list of event listeners with no duplicates and offers child
 * search and parenting helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMonoObject : MonoBehaviour
{
	private XGameObjectPauseProcessor pauseProcessor;
	private bool updateValid = true;
	private bool touchValid = true;
	private List<IXEventListener> eventListenerList = new List<IXEventListener>();
    [HideInInspector]
    public bool ProcessTouchesThroughUI = false;

	protected virtual void OnAwake()
    {
    }

    protected virtual void OnRelease()
    {
    }

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnFixedUpdate()
	{
	}

	protected virtual void OnLateUpdate()
	{
	}

    protected virtual void OnBackButtonClicked()
    {
    }

    protected virtual void OnUpdatePause()
    {
    }
    
    protected virtual void OnUpdateResume()
    {
    }


	private void Awake()
	{	
		this.GameObjectValid = true;
		// The pause processor must exist before Register, because Register calls UpdateValid,
		// which uses it when the manager's flag is false.
		this.pauseProcessor = new XGameObjectPauseProcessor(this.gameObject);
        this.CallUpdateWhenPaused = false;

        // The manager's Valid flag is checked first because it turns false once the manager is
        // destroyed, for example during teardown.
        if (XMonoObjectManager.Valid())
        {
            XMonoObjectManager.Instance.Register(this);
        }

        OnAwake();
	}

    private void OnDestroy()
    {
        // OnRelease runs while GameObjectValid is still true, so Active, Active(bool) and
        // DetachFromParent still work inside it.
        OnRelease();
		this.GameObjectValid = false;

        if (XMonoObjectManager.Valid())
        {
            XMonoObjectManager.Instance.Unregister(this);
        }
    }

    private void Start()
	{
        if (this.Active())
        {
            OnStart();
        }
	}

	private void Update()
	{
		if (this.Active())
		{
            if (this.CallUpdateWhenPaused || this.UpdateValid())
            {
                OnUpdate();
            }

            // The back-button hook is checked every active frame, even while updates are paused.
            if (Input.GetKeyDown (KeyCode.Escape))
            {
                OnBackButtonClicked();
            }
		}
	}

	private void FixedUpdate()
	{
		if (this.Active())
		{
            if (this.CallUpdateWhenPaused || this.UpdateValid())
            {
                OnFixedUpdate();
            }
		}
	}

	private void LateUpdate()
	{
		if (this.Active())
		{
            if (this.CallUpdateWhenPaused || this.UpdateValid())
            {
                OnLateUpdate();
            }
		}
	}

    public bool GameObjectValid {get; private set;}
    public bool CallUpdateWhenPaused {get; set;}

    public bool Active()
    {
        if (!this.GameObjectValid)
        {
            return false;
        }

        return this.gameObject.activeInHierarchy;
    }

    public void Active(bool active)
    {
        if (!this.GameObjectValid)
        {
            return ;
        }

        this.gameObject.SetActive(active);
    }
	
    public bool UpdateValid()
    {
        return this.updateValid;
    }
    
    public void UpdateValid(bool updateValid)
    {
        // Hooks fire only on a real change, so setting the same value twice triggers no extra
        // pause or resume calls.
        if (!updateValid && this.updateValid)
        {
            this.pauseProcessor.OnUpdatePause();
            this.OnUpdatePause();
        }
        else if (updateValid && !this.updateValid)
        {
            this.pauseProcessor.OnUpdateResume();
            this.OnUpdateResume();
        }

        this.updateValid = updateValid;
    }
    
    public bool TouchValid()
    {
        return this.touchValid;
    }
    
    public void TouchValid(bool touchValid)
    {
        this.touchValid = touchValid;
    }


    public void Destroy()
    {
        // Clearing the flag before Unity's end-of-frame destruction makes Active false, so no hook
        // runs again this frame and a second Destroy call does nothing.
        if (this.GameObjectValid)
        {
            this.GameObjectValid = false;
            GameObject.Destroy(this.gameObject);
        }
    }

	public void AttachTo(MonoBehaviour mono)
	{
        AttachTo(mono.transform);
	}

    public void AttachTo(Transform transform)
    {
        // SetParent keeps the world transform by default, which can change localScale under a
        // scaled parent, so the old local scale is put back.
        var scaleValue = this.transform.localScale;       
        this.transform.SetParent(transform);
        this.transform.localScale = scaleValue;
    }

	public void DetachFromParent()
	{
        if (this.GameObjectValid)
        {
            this.transform.SetParent(null);      
        }
	}

    public GameObject FindChild(string childName)
    {
        // Breadth-first search: the list is used as a queue of descendants, so the match closest
        // to the root wins, and this object's own name is never compared.
        List<Transform> transformList = this.transform.GetChildren();
        Transform findTransform = null;

        while (transformList.Count > 0)
        {
            Transform transform = transformList.FirstItem();
            transformList.RemoveFirstItem();
            if (transform.name == childName)
            {
                findTransform = transform;
                break;
            }

            transformList.Add(transform.GetChildren());
        }

        if (findTransform == null)
        {
            return null;
        }

        return findTransform.gameObject;
    }

	public void RegisterEventListener(IXEventListener listener)
	{
		// A listener already in the list is not added twice.
		this.eventListenerList.AddIfDoesNotContain(listener);
	}

	public void RemoveEventListener()
	{
		this.eventListenerList.Clear();
	}

	public void RemoveEventListener(IXEventListener listener)
	{
		this.eventListenerList.Remove(listener);
	}	

	public List<T> GetEventListener<T>() where T : IXEventListener
	{
		List<T> eventListenerList = new List<T>();
		// Returns a new list holding the listeners that are of type T, in registration order.
		foreach(IXEventListener it in this.eventListenerList)
		{
			if (it is T)
			{
				eventListenerList.Add((T)it);
			}
		}

		return eventListenerList;
	}
}
