/*
 * One command card button: it caches its child label and its rect, holds the action identifier the
 * card assigns, and on click passes that identifier to ScenePlayManager.Current.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenePlayButtonController : XMonoObject
{
	public enum Identifier
	{
		Back,
		Produce,
		Move,
		Attack,
		BattleUnitInfo,
		Stay,
		Capture,
	}
	
	public Text text
	{
		get; private set;
	}

	public RectTransform rectTransform
	{
		get; private set;
	}

	public Identifier identifier;

	protected override void OnAwake ()
	{
		base.OnAwake ();

		text = GetComponentInChildren< Text > ();

		rectTransform = GetComponent< RectTransform > ();
	}

	public void OnClicked()
	{
		ScenePlayManager.Current.OnButtonClicked ( identifier );
	}

}
