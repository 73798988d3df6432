/*
 * Blinks the computer-turn notice while it is open. Update adds up frame time, keeping the notice
 * visible for one second and then hidden for half a second in turn. Showing and hiding move it on
 * and off screen. Open restarts the cycle in the visible state, and Close hides the notice and
 * stops the blinking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScenePlayDisplayAIProcessing : XMonoObject
{
	public static ScenePlayDisplayAIProcessing Current;

	Text text;
	List< Outline > outlineList;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		Current = this;

		text = GetComponent< Text >();
		outlineList = GetComponents< Outline > ().ToList ();

		Close ();
	}

	bool opened = false;

	float runTime;
	bool show = false;

	// Update is called once per frame
	protected override void OnUpdate ()
	{
		base.OnUpdate ();

		if ( opened == false ) {

			return;
		}

		runTime += Time.deltaTime;

		if ( show == true && runTime >= 1.0f ) {
		
			Hide ();
			// Subtracting instead of resetting carries the overshoot, e.g. 1.03 leaves 0.03, so
			// the cycle does not drift with frame length.
			runTime -= 1.0f;
		} else if ( show == false && runTime >= 0.5f ) {
		
			Show ();
			runTime -= 0.5f;
		}

	}

	void Show()
	{
		GetComponent< RectTransform > ().anchoredPosition = XVector2Helper.Create ( 0 );
		show = true;
	}

	void Hide()
	{
		GetComponent< RectTransform > ().anchoredPosition = XVector2Helper.Create ( XDeviceInfo.ScreenSizeScreenCoordinate().x * -100, 0 );
		show = false;
	}

	public void Open()
	{
		runTime = 0;
		
		opened = true;

		Show ();
	}

	public void Close()
	{
		opened = false;

		Hide ();
	}
}
