/*
 * Stack.ToArray orders items top first; ToList keeps that order, and Bottom passes it to
 * XArrayExtension.LastItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class XStackExtension
{
    static public List<T> ToList<T>(this Stack<T> thisStack)
    {
        return XArrayExtension.ToList(thisStack.ToArray());
    }

    static public T Bottom<T>(this Stack<T> thisStack)
    {
        return XArrayExtension.LastItem(thisStack.ToArray());
    }
}
