using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject 扩展
/// </summary>
public static class XGameObjectExtension
{
    /// <summary>
    /// 获取物体及，物体子物体所有类型为 T 的组件
    /// </summary>
    /// <typeparam name="T">指定类型</typeparam>
    /// <returns></returns>
    public static List<T> GetAllComponentsInHierarchy<T>(this GameObject thisGameObject)
    {
        // GetComponentsInChildren already includes the object itself. AddIfDoesNotContain keeps
        // each component only once in the result.
        List<T> componentList = new List<T>();

        // 获取组件
        componentList.AddIfDoesNotContain(thisGameObject.GetComponents<T>());

        // 获取子物体组件
        componentList.AddIfDoesNotContain(thisGameObject.GetComponentsInChildren<T>());

        return componentList;
    }
}
