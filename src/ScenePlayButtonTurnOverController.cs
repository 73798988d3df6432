/*
 * Places the end-turn button above the ad banner. Once the banner reports loaded, Update raises
 * the button to 1.2 times the banner height one time. Open and Close keep that height while moving
 * the button on or off screen.
 */
using UnityEngine;

public class ScenePlayButtonTurnOverController : XMonoObject
{
	bool admobSizeApplied = false;
	/// <summary>
	/// Stays 0 until the banner loads, so Open or Close called before then place the button at y 0.
	/// </summary>
	float positionY;

	protected override void OnUpdate ()
	{
		base.OnUpdate ();

		if ( admobSizeApplied == false && XSingleton< XAdmobBanner >.Instance.loaded == true  ) {
		
			admobSizeApplied = true;
           
			var rect = GetComponent< RectTransform >(); 
           
			positionY = XSingleton< XAdmobBanner >.Instance.BannerSizeHeight( rect ) * 1.2f;
           
			rect.anchoredPosition = XVector2Helper.Create( rect.anchoredPosition.x, positionY );
                       
		}
	}

	public void Open()
	{
		GetComponent< RectTransform >().anchoredPosition = XVector2Helper.Create ( 0, positionY );
	}

	public void Close()
	{
		GetComponent< RectTransform >().anchoredPosition = XVector2Helper.Create ( XDeviceInfo.ScreenSizeScreenCoordinate().x * -100, positionY );
	}
}
