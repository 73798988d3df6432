/*
 * Thin wrappers over UnityEngine.Random for dice rolls, random points inside a box from the
 * origin, and float ranges given in either order.
 */
using System;
using UnityEngine;

public static class XRandomHelper
{
    public static int RollDice(int maxValue)
    {
        // The int overload excludes the maximum, so RollDice(6) returns 0 to 5.
        return UnityEngine.Random.Range(0, maxValue);
    }

    public static Vector2 Random(Vector2 vector)
    {
        return XVector2Helper.Create(UnityEngine.Random.Range(0f, vector.x), UnityEngine.Random.Range(0f, vector.y));
    }

    public static float Random(float value1, float value2)
    {
        // Bounds are put in order for the float overload, whose ends are both inclusive; equal
        // bounds return that value.
        if (value1 > value2)
        {
            return UnityEngine.Random.Range(value2, value1);
        }
        else if (value1 < value2)
        {
            return UnityEngine.Random.Range(value1, value2);
        }

        return value1;
    }
}
