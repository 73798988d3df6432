/*
 * Central registry that holds every XMonoObject and global update and touch flags. Objects
 * registering late get the current flags, and each change to a flag is pushed to every registered
 * object. The static valid flag is turned off in OnDestroy so objects can skip the manager during
 * teardown. CheckValid then only logs an error, and does not stop the call.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMonoObjectManager : XSingleton<XMonoObjectManager>
{
    List<XMonoObject> objectList = new List<XMonoObject>();
    bool updateValid = true;
    bool touchValid = true;
    static bool valid = true;
    public static bool Valid()
    {
        return valid;
    }

    private void OnDestroy()
    {
        valid = false;
    }

    public void Register(XMonoObject monoObject)
    {
       CheckValid();
       objectList.AddIfDoesNotContain(monoObject);
       // The object's UpdateValid fires its pause hooks at once if the global flag is already
       // false.
       monoObject.UpdateValid(updateValid);
       monoObject.TouchValid(touchValid);
    }

    public void Unregister(XMonoObject monoObject)
    {
        CheckValid();
        objectList.Remove(monoObject);
    }

    public void UpdateValid(bool updateValid)
    {
        CheckValid();
        foreach (XMonoObject monoObject in objectList)
        {
            monoObject.UpdateValid(updateValid);
        }

        // The stored flag changes only after all objects are updated, and it sets what objects
        // that register later receive.
        this.updateValid = updateValid;
    }
    
    public bool UpdateValid()
    {
        CheckValid();
        return this.updateValid;
    }
    
    public void TouchValid(bool touchValid)
    {
        CheckValid();
        foreach (XMonoObject monoObject in objectList)
        {
            monoObject.TouchValid(touchValid);
        }
        
        this.touchValid = touchValid;
    }
    
    /// <summary>
    /// This getter skips CheckValid, unlike UpdateValid().
    /// </summary>
    public bool TouchValid()
    {
        return this.touchValid;
    }

    void CheckValid()
    {
        if (!Valid())
        {
            Debug.LogError("XMonoObjectManager's instance has already been destroyed. " +
                           "Check XMonoObjectManager.Valid() before call any other methods!");
        }
    }
}
