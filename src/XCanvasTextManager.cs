/*
 * Component whose Start and Update are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class XCanvasTextManager : MonoBehaviour {

	// for initialization of execution loop
	void Start () {
	
	}
	
	// execution loop
	void Update () {
	
	}
}
