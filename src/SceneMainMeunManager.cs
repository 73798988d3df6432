/*
 * Runs the main menu scene. On awake it wakes two singleton managers. On its first start it sets
 * up banner and interstitial ads and keeps the screen awake. Its button handlers load map
 * selection, resume the autosave in the play scene, open the store page, or quit on back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneMainMeunManager : XMonoObject
{
	public static SceneMainMeunManager Current;

	public GameObject fileNamePrefab;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		Current = this;

		XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.WakeUp();

		XSingletonMonoObject<TileControllerGenerator>.Instance.WakeUp();
	}

	/// <summary>
	/// Static, so it survives scene reloads; ad setup and the sleep setting run once per app run,
	/// not every time the menu scene starts.
	/// </summary>
	public static bool initializedAdmob = false;
	
	protected override void OnStart ()
	{
		base.OnStart ();

		if ( initializedAdmob == false ) {

			XSingleton<XAdmobBanner>.Instance.CallAwake ( "YOUR_ADMOB_BANNER_AD_UNIT_ID" );
			XSingleton<XAdmobInterstitial>.Instance.CallAwake ( "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID" );
			initializedAdmob = true;
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}

	void CallAdmob()
	{
	}
	
	protected override void OnUpdate ()
	{
		base.OnUpdate ();
	}

	public void OnButtonNewGameClicked()
	{
		SceneManager.LoadScene ( "SceneSelectMap" );
	}

	public void OnButtonContinueClicked()
	{
		// With no autosave the click does nothing; the play source is set before the load so it is
		// already in place when the play scene starts.
		if ( XSingletonMonoObject<GameSaveDataManager>.Instance.AutoSaveFileExists () == true ) {

			XSingletonMonoObject<MapSettingManager>.Instance.playSource = MapSettingManager.PlaySource.LoadGame;
			
			SceneManager.LoadScene ( "ScenePlay" );	
		}		
	}

	public void OnButtonRateThisAppClicked()
	{
		XOpenMarket.OpenAppPage ( "com.prinoren.EpochOfWar" );
	}

	protected override void OnBackButtonClicked ()
	{
		base.OnBackButtonClicked ();
		
		Application.Quit ();
	}
	
}
