/*
 * Shows a back-to-main-menu confirmation by moving its panel on or off screen.
 * XMonoObjectManager's UpdateValid is turned off while the panel is shown and back on when it
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class ScenePlayPopupBackToMainMenuController : XMonoObject
{
    public static ScenePlayPopupBackToMainMenuController Current;
    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        // The popup starts hidden.
        Close();
    }
    void Close()
    {
        // Hiding moves the panel a hundred screen widths to the left instead of deactivating it.
        this.GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * -100, 0);
        XSingleton<XMonoObjectManager>.Instance.UpdateValid(true);
    }
    public void Open()
    {
        this.GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0);
        XSingleton<XMonoObjectManager>.Instance.UpdateValid(false);
    }
    public void OnButtonNoClicked()
    {
        Close();
        XSingleton<XMonoObjectManager>.Instance.UpdateValid(true);
    }
    public void OnButtonYesClicked()
    {
        // Yes loads the main menu scene without moving the panel off screen first.
        SceneManager.LoadScene("SceneMainMenu");
        XSingleton<XMonoObjectManager>.Instance.UpdateValid(true);
    }
}
