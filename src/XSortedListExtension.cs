/*
 * Copies a SortedList's keys or values, in ascending key order, into new arrays or lists that
 * later changes to the SortedList do not affect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class XSortedListExtension
{
    static public U[] ValuesToArray<T,U>(this SortedList<T, U> thisSortedList)
    {
        U [] array = new U[thisSortedList.Values.Count];
        thisSortedList.Values.CopyTo(array, 0);
        return array;
    }

    static public List<U> ValuesToList<T, U>(this SortedList<T, U> thisSortedList)
    {
        // The list is built by XArrayExtension.ToList from the array copy.
        return XArrayExtension.ToList(thisSortedList.ValuesToArray());
    }

    static public T[] KeysToArray<T, U>(this SortedList<T, U> thisSortedList)
    {
        T[] array = new T[thisSortedList.Keys.Count];
        thisSortedList.Keys.CopyTo(array, 0);
        return array;
    }

    static public List<T> KeysToList<T, U>(this SortedList<T, U> thisSortedList)
    {
        return XArrayExtension.ToList(thisSortedList.KeysToArray());
    }

}
