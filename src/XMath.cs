/*
 * Converts between 2D direction vectors and degree angles in the XY plane, measured
 * counter-clockwise from +X. It also has degree-based sine and cosine helpers and turns
 * quaternions into direction vectors.
 */
using System;
using UnityEngine;

public static class XMath
{
	
	public static float AngleDegreeWithPosition(Vector2 from, Vector2 to)
	{
		// If from equals to, the normalized zero vector gives Atan2(0,0), which is 0; from (0,0)
		// to (0,1) gives 90.
		Vector2 directionVector = (to - from).normalized;
		return Mathf.Atan2(directionVector.y, directionVector.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Angle to 2D direction where axis X is right.
	/// <para/> 
	/// Return -180 to 180
	/// </summary>
	public static float AngleDegree(Vector2 directionVector)
	{
		return AngleDegreeWithPosition(Vector2.zero, directionVector);
	}

	/// <summary>
	/// Rotates Vector3.right about +Z, so 90 gives (0,1) and the z component is dropped by the
	/// cast.
	/// </summary>
	public static Vector2 DirectionVector(float angleDegreeAxisZ)
	{
		// Transform right vector.
		return (Vector2) (Quaternion.AngleAxis(angleDegreeAxisZ, Vector3.forward) * Vector3.right);
	}

	public static Vector2 RotatedDirectionVector(Vector2 directionVector, float rotationAngleDegreeAxisZ)
	{
		// The input length is discarded: (2,0) rotated by 90 gives angle 0+90 and the unit vector
		// (0,1).
		float angleDegree = XMath.AngleDegree(directionVector) + rotationAngleDegreeAxisZ;
		return DirectionVector(angleDegree);
	}

    public static double Pow(double f, double p)
    {
        return Math.Pow(f, p);
    }

	public static float CosWithDegree(float angleDegree)
	{
		return Mathf.Cos(Mathf.Deg2Rad * angleDegree);
	}

	public static float SinWithDegree(float angleDegree)
	{
		return Mathf.Sin(Mathf.Deg2Rad * angleDegree);
	}

	/// <summary>
	/// Progress from 0 to 1. 
	/// </summary>
	public static float ProgressWithSin(float maxAngleDegree, float progress)
	{
		return Mathf.Sin(Mathf.Deg2Rad * (progress * maxAngleDegree));
	}

    /// <summary>
    /// Progress from 0 to 1. 
    /// </summary>
    public static float ProgressWithCos(float maxAngleDegree, float progress)
    {
        return Mathf.Cos(Mathf.Deg2Rad * (progress * maxAngleDegree));
    }

	public static Vector2 DirectionVector2D(Quaternion quaternion)
	{
		return (quaternion * Vector3.up).normalized;
	}

	/// <summary>
	/// Adds the rotated forward vector to the rotated up vector with its z dropped, and the sum is
	/// not renormalized; the identity rotation gives (0,0,1)+(0,1,0) = (0,1,1).
	/// </summary>
	public static Vector3 DirectionVector3D(Quaternion quaternion)
	{
		return (quaternion * Vector3.forward).normalized + (Vector3)DirectionVector2D(quaternion);
	}
}
