/*
 * Shows a vertical card of unit action buttons beside a selected tile. Awake gathers child buttons
 * named Button0, Button1 and so on, then hides the card. Open moves the card, remembers the tile,
 * deactivates every button and fills them in order from the given identifiers. Add labels a button
 * and resizes the card to fit the active ones. Close moves the card off screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScenePlayBuildingCommandCardController : XMonoObject
{
	public static ScenePlayBuildingCommandCardController Current;

	bool opened = false;
	public TileController selectedTile
	{
		get; private set;
	}

	List< ScenePlayButtonController > buttonList;

	public RectTransform rectTransform
	{
		get; private set;
	}

	protected override void OnAwake ()
	{
		base.OnAwake ();
		Current = this;

		rectTransform = GetComponent< RectTransform >();

		buttonList = new List< ScenePlayButtonController > ();

		// Stops at the first missing index, so children named Button0 and Button2 yield only one
		// button.
		while ( true ) {

			string name = "Button" + buttonList.Count;

			var button = FindChild ( name );

			if ( button == null ){
			
				break;
			}

			buttonList.Add ( button.transform.GetComponent< ScenePlayButtonController > () );
		}

		Close ();

	}

	public void Close()
	{
		// Hides by shifting the card two screen widths to the right rather than deactivating it,
		// so the buttons keep their state.
		rectTransform.anchoredPosition = XVector2Helper.Create ( XDeviceInfo.ScreenSizeScreenCoordinate().x * 2.0f, 0 );
		opened = false;
	}

	public int ValidButtonCount()
	{
		int ret = 0;

		foreach ( var button in buttonList ) {
		
			if ( button.Active () == true ) {
				ret++;
			}
		}

		return ret;
	}

	/// <summary>
	/// Width of the first button and one button height per active button; e.g. three active 40-unit
	/// buttons give 120. At least one button child is required, since buttonList[0] is read.
	/// </summary>
	void UpdateRectTransformSize()
	{
		rectTransform.sizeDelta = XVector2Helper.Create ( buttonList[ 0 ].rectTransform.sizeDelta.x, ValidButtonCount () * buttonList[0].rectTransform.sizeDelta.y );
	}

	public void Open( Vector2 positionRightTop, TileController tileController,  params ScenePlayButtonController.Identifier[] identifiers )
	{
		rectTransform.anchoredPosition = positionRightTop;
		selectedTile = tileController;
		opened = true;

		foreach ( var button in buttonList ) {
		
			button.Active ( false );
		}

		// Identifiers beyond the number of buttons are dropped; with no identifiers the card keeps
		// its previous size, because only Add resizes it.
		for ( int i = 0; i < buttonList.Count; i++ ) {
			var button = buttonList[ i ];

			if ( i < identifiers.Length ) {

				Add ( button, identifiers[ i ] );
			}
		}
	}

	public bool Opened()
	{
		return opened;
	}

	void Add( ScenePlayButtonController button, ScenePlayButtonController.Identifier identifier )
	{
		button.Active ( true );
		button.identifier = identifier;
		
		// An identifier without a case keeps the button's previous label.
		switch ( identifier ) {

		
		case ScenePlayButtonController.Identifier.Back:

			button.text.text = "Back";
			
			break;
		case ScenePlayButtonController.Identifier.Move:
		
			button.text.text = "Move";
		
			break;
		case ScenePlayButtonController.Identifier.Attack:
			
			button.text.text = "Attack";
			
			break;
		case ScenePlayButtonController.Identifier.Produce:
		
			button.text.text = "Produce";
		
			break;
		case ScenePlayButtonController.Identifier.BattleUnitInfo:
		
			button.text.text = "Info";
		
			break;
		case ScenePlayButtonController.Identifier.Stay:
			
			button.text.text = "Stay";
			
			break;
		case ScenePlayButtonController.Identifier.Capture:
			
			button.text.text = "Capture";
			
			break;
		}

		UpdateRectTransformSize ();
	}

	/// <summary>
	/// Fills the first inactive button; when all buttons are active the identifier is ignored.
	/// </summary>
	public void Add( ScenePlayButtonController.Identifier identifier )
	{
		foreach ( var button in buttonList ) { 


			if ( button.Active () == false ) {
			
				Add ( button, identifier );
				break;
			}
		
		}

	}

}
