/*
 * Extension methods on Transform for parenting, resetting, finding direct children by name,
 * shifting position and destroying children. The AttachTo overloads all end in SetParent, and the
 * name lookups search only immediate children, in child order.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XTransformExtension
{
		public static void AttachToMainCamera (this Transform thisTransform)
		{
				thisTransform.AttachTo (XCameraHelper.MainCamera ().transform);
		}

		public static void AttachTo (this Transform thisTransform, Camera camera)
		{
				thisTransform.AttachTo (camera.transform);
		}

		public static void AttachTo (this Transform thisTransform, Transform parent)
		{
				// SetParent with one argument keeps the world position, rotation and scale and
				// adjusts the local values to match.
				thisTransform.SetParent (parent);
		}

		public static void AttachTo (this Transform thisTransform, GameObject parent)
		{
				thisTransform.AttachTo (parent.GetComponent<Transform> ());
		}

		public static void DetachFromParent (this Transform thisTransform)
		{
				thisTransform.parent = null;
		}

		public static void Initialize (this Transform thisTransform)
		{
				// World values are set before local ones. Under a parent, the later local
				// assignments decide the result, leaving the object at the parent's origin.
				thisTransform.position = XVector3Helper.Create (0, 0, 0);
				thisTransform.localPosition = XVector3Helper.Create (0, 0, 0);
				thisTransform.localScale = XVector3Helper.Create (1, 1, 1);
				thisTransform.rotation = Quaternion.identity;
				thisTransform.localRotation = Quaternion.identity;
		}

		public static List<GameObject> GetChildrenWithName (this Transform thisTransform, string name)
		{
				List<GameObject> childList = new List<GameObject> ();
				// Iterating a Transform visits its direct children only, so deeper descendants
				// with the name are not returned.
				foreach (Transform child in thisTransform) {
						if (child.name == name) {
								childList.Add (child.gameObject);
						}
				}
				return childList;
		}

		public static GameObject GetChildWithName (this Transform thisTransform, string name, int order)
		{
				List<GameObject> childList = thisTransform.GetChildrenWithName (name);
				if (childList.Count == 0) {
						return null;
				}
				// No match gives null, but an order beyond the number of matches throws
				// ArgumentOutOfRangeException.
				return childList [order];
		}

		public static GameObject GetChildWithName (this Transform thisTransform, string name)
		{
				return thisTransform.GetChildWithName (name, 0);
		}

		public static void SetPositionX (this Transform thisTransform, float positionX)
		{
				thisTransform.position = XVector3Helper.Create (positionX, thisTransform.position.y, thisTransform.position.z);
		}

		public static void SetPositionY (this Transform thisTransform, float positionY)
		{
				thisTransform.position = XVector3Helper.Create (thisTransform.position.x, positionY, thisTransform.position.z);
		}

		public static void MovePosition (this Transform thisTransform, float deltaX, float deltaY)
		{
				thisTransform.position = XVector3Helper.Create (thisTransform.position.x + deltaX, thisTransform.position.y + deltaY, thisTransform.position.z);
		}

		public static List<Transform> GetChildren (this Transform thisTransform)
		{
				int childCount = thisTransform.childCount;
				List<Transform> childList = new List<Transform> ();
				for (int i = 0; i < childCount; i++) {
						childList.Add (thisTransform.GetChild (i));
				}
				return childList;
		}
	
		public static void DestroyChildren (this Transform thisTransform)
		{
				List<Transform> childList = thisTransform.GetChildren ();
				// Destroy takes effect at the end of the frame, so detaching first sets childCount
				// to zero at once and keeps the children out of later lookups this frame.
				thisTransform.DetachChildren ();
				foreach (Transform child in childList) {
						GameObject.Destroy (child.gameObject);
				}
		}
	
		public static void DestroyChild (this Transform thisTransform, string childName)
		{
				// Only the first child with that name is destroyed.
				GameObject child = thisTransform.GetChildWithName (childName);
				if (child != null) {
						child.transform.DetachFromParent ();
						GameObject.Destroy (child.gameObject);
				}
		}
}
