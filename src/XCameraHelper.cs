/*
 * Finds the first GameObject tagged MainCamera and returns its Camera component.
 */
using UnityEngine;

public class XCameraHelper {
    public static Camera    MainCamera() {
                                return GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
                            }
}
