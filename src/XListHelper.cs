/*
 * Orders MonoBehaviour lists by distance from a point, either in place or in a sorted copy that
 * leaves the input list untouched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XListHelper
{
    public static void SortByDistance<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour
    {
        // Squared distance gives the same order as distance without taking square roots. List.Sort
        // is not stable, so equally distant items may change places.
        gameObjectList.Sort((T unit1, T unit2) => (targetPosition - unit1.transform.position).sqrMagnitude.CompareTo((targetPosition - unit2.transform.position).sqrMagnitude));
    }

    public static void SortByDistanceOfPositionY<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour
    {
        // Only the vertical gap counts, so items at the same height tie whatever their x and z.
        gameObjectList.Sort((T unit1, T unit2) => Mathf.Abs(targetPosition.y - unit1.transform.position.y).CompareTo(Mathf.Abs(targetPosition.y - unit2.transform.position.y)));
    }

    public static List<T> CreateListSortedByDistance<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour
    {
        List<T> list = new List<T>();

        foreach (T item in gameObjectList)
        {
            list.Add(item);
        }

        SortByDistance<T>(list, targetPosition);

        return list;
    }

    public static List<T> CreateListSortedByDistanceOfPositionY<T>(List<T> gameObjectList, Vector3 targetPosition) where T : MonoBehaviour
    {
        List<T> list = new List<T>();

        foreach (T item in gameObjectList)
        {
            list.Add(item);
        }

        SortByDistanceOfPositionY<T>(list, targetPosition);

        return list;
    }
};
