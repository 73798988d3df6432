using System;
using System.Diagnostics;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Axis-aligned 3D bounds grown point by point: Apply widens min and max per axis to take in each
/// value, and Middle gives the centre.
/// </summary>
public struct XRange : IXLogger
{
    public Vector3 min;
    public Vector3 max;

    /// <summary>
    /// A default XRange starts with min and max at the origin, so the origin stays inside: applying
    /// (5,5,5) gives min (0,0,0) and max (5,5,5) unless both were first set to a real point.
    /// </summary>
    public void Apply(Vector3 newValue)
    {
        if (newValue.x < min.x) {
            min.x = newValue.x;
        }

        if (newValue.x > max.x) {
            max.x = newValue.x;
        }
        
        
        if (newValue.y < min.y) {
            min.y = newValue.y;
        }
        
        if (newValue.y > max.y) {
            max.y = newValue.y;
        }
        
        if (newValue.z < min.z) {
            min.z = newValue.z;
        }
        
        if (newValue.z > max.z) {
            max.z = newValue.z;
        }

    }

    public void ApplyObjectPositionList<T>(List<T> objectList) where T : MonoBehaviour
    {
        foreach (var obj in objectList) {
            Apply(obj.transform.position);
        }
    }

    public Vector3 Middle()
    {
        // Example: min (0,0,0) and max (4,2,6) give (2,1,3).
        return (min + max) / 2.0f;
    }

    public void Log()
    {
        UnityEngine.Debug.Log("Range( min" + min.ToString() + " ) , max" + max.ToString() + " )");
    }
}
