/*
 * Static 2D movement and rotation helpers that either return a new position or write straight to a
 * Transform, each step scaled by the caller's deltaTime. Moves come in three styles: a fixed-speed
 * step that never overshoots, a lerp that closes a share of the remaining gap, and a step measured
 * as a share of the screen size. Rotations turn about the Z axis only, as fits a scene laid out in
 * the XY plane.
 */
using System;
using UnityEngine;

public static class XPhysics2D
{
    /// <summary>
    /// The members keep the values 0 to 3; the explicit 3 on Right matches what it would get
    /// anyway.
    /// </summary>
    public enum Direction { Forward, Back, Left, Right =3}

	#region Static Methods
	/// <summary>
	/// MoveTowards steps at most moveSpeed * deltaTime and stops on the target; speed 5 and
	/// deltaTime 0.1 move at most 0.5 units.
	/// </summary>
	public static Vector3 Move( Vector3 currentPosition, Vector3 targetPosition, float moveSpeed, float deltaTime )
	{
		return Vector3.MoveTowards( currentPosition, targetPosition, moveSpeed * deltaTime );
	}

	public static void Move( Transform objectTransform, Vector3 targetPosition, float moveSpeed, float deltaTime )
	{
		objectTransform.position = Vector3.MoveTowards( objectTransform.position, targetPosition, moveSpeed * deltaTime );
	}

	public static void Move( Transform transform, Direction direction, float distance )
	{
		// Uses the length of the whole Euler-angle vector, which for a transform turned only about
		// Z is just its Z angle, here converted to radians.
		float eulerAngle = transform.eulerAngles.magnitude * Mathf.Deg2Rad;

		Vector3 movePosition = new Vector3 ();
		movePosition = transform.position;

		switch (direction) {
		// Forward subtracts (cos, sin) of the angle, moving against the direction the angle points
		// along; at angle 0 and distance 1, x drops by 1.
		case Direction.Forward:
			movePosition.x -= Mathf.Cos (eulerAngle) * distance;
			movePosition.y -= Mathf.Sin (eulerAngle) * distance;
			break;

		case Direction.Back:
			movePosition.x += Mathf.Cos (eulerAngle) * distance;
			movePosition.y += Mathf.Sin (eulerAngle) * distance;
			break;
			
		// Left is Forward turned 90 degrees counter-clockwise, (sin, -cos), and Right the opposite.
		case Direction.Left:
			movePosition.x += Mathf.Sin (eulerAngle) * distance;
			movePosition.y -= Mathf.Cos (eulerAngle) * distance;
			
			break;
			
		case Direction.Right:
			movePosition.x -= Mathf.Sin (eulerAngle) * distance;
			movePosition.y += Mathf.Cos (eulerAngle) * distance;
			break;
		}

		transform.position = movePosition;
	}

	public static void MoveWithLerp( Transform objectTransform, Vector3 targetPosition, float moveSpeed, float deltaTime )
	{
		var vectorDifference = targetPosition - objectTransform.position;

		float differenceMagnitude = vectorDifference.magnitude;
		
		vectorDifference.Normalize ();
		
		// Rebuilding from the normalised direction times the distance gives the target itself,
		// except when the gap is too small to normalise, where it gives the current position.
		Vector3 vertexPosition = vectorDifference * differenceMagnitude + objectTransform.position;
		
		// Lerp clamps moveSpeed * deltaTime to 0..1 and closes that share of the remaining gap
		// each call: gap 10, speed 2, deltaTime 0.1 moves 2 units, then 1.6 on the next call,
		// slowing as it nears.
		objectTransform.position = Vector3.Lerp( objectTransform.position, vertexPosition, moveSpeed * deltaTime );
	}

	public static void MoveWithRatio( Transform objectTransform, float ratioWidth, float ratioHeight, float deltaTime )
	{
		// The Vector2 result is widened back to a Vector3 with z set to 0, so the object's depth
		// is lost.
		objectTransform.position = MovedPositionWithRatio(objectTransform.position,ratioWidth,ratioHeight,deltaTime);
	}

	public static Vector2 MovedPositionWithRatio( Vector3 position , float ratioWidth, float ratioHeight, float deltaTime  )
	{
		// Works in screen coordinates so the ratios are shares of the screen per second: width
		// 800, ratioWidth 0.5 and deltaTime 0.02 add 8 screen units to x before converting back to
		// world space.
		Vector2 screenPosition = XVector2Extension.ToScreenCoordinatePosition(XVector3Extension.ToVector2(position));
		
		Vector2 screenSizeScreenCoordinate = XDeviceInfo.ScreenSizeScreenCoordinate();
		
		screenPosition.x += screenSizeScreenCoordinate.x * ratioWidth * deltaTime;
		screenPosition.y += screenSizeScreenCoordinate.y * ratioHeight * deltaTime;
		
		return XVector2Extension.ToWorldCoordinatePosition(screenPosition);
	}

	public static void RotateWithSLerp( Transform objectTransform, Vector3 targetPosition, float rotationSpeed, float deltaTime )
	{
		Vector3 differenceVector = targetPosition - objectTransform.position;
		
		// Atan2 gives the angle of the XY gap from the +X axis; a target straight above gives 90
		// degrees, turning the object's +X axis toward it.
		float angle = Mathf.Atan2 (differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
		
		// Slerp's factor is clamped to 0..1, so a large speed times deltaTime snaps straight to
		// the target rotation.
		objectTransform.rotation = Quaternion.Slerp(
			objectTransform.rotation, 
			Quaternion.Euler( 0, 0, angle ),
			rotationSpeed * deltaTime );
	}

	public static void RotateAxisZ( Transform transform, float angleDegree )
	{
		// Pivoting on the transform's own position turns it in place without moving it.
		RotateAxisZ( transform, transform.position, angleDegree );
	}

	/// <summary>
	/// Turns the transform about the Z axis through pivot, moving its position around pivot too.
	/// </summary>
	public static void RotateAxisZ( Transform transform , Vector3 pivot, float angleDegree )
	{
		transform.RotateAround( pivot, Vector3.forward, angleDegree );
	}
	#endregion
}
