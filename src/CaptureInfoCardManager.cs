/*
 * Shows a single message card (a capture notice, a victory or a defeat) by moving it on-screen,
 * and hides it by moving it far to the left. Cards opened through Open close themselves after 2
 * seconds. Victory and lose cards stay until clicked, and the click loads the main menu scene.
 * Every Close notifies the registered ICaptureInfoCardManager listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptureInfoCardManager : XMonoObject
{
    public static CaptureInfoCardManager Current;

    private bool opened;
    private float runningTime;
    /// <summary>
    /// True only for cards from Open. It enables the 2-second auto-close and stops OnClicked from
    /// loading the main menu.
    /// </summary>
    private bool applyRunningTime;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        Close();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (opened)
        {
            runningTime += Time.deltaTime;
            // The timer only starts once the card is open, and Open, OpenVictoryCard and
            // OpenLoseCard each reset it to 0.
            if (runningTime >= 2.0f && applyRunningTime)
            {
                Close();
            }
        }
    }

    public bool Opened()
    {
        return opened;
    }
    public void OnClicked()
    {
        if (!applyRunningTime)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
        }
        Close();
    }
    public void OpenVictoryCard()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f);
        GetComponentInChildren<Text>().text = "Congratulations!\nYou Win!";
        opened = true;
        runningTime = 0.0f;
        applyRunningTime = false;
    }

    public void OpenLoseCard()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f);
        GetComponentInChildren<Text>().text = "You lose!";
        opened = true;
        runningTime = 0.0f;
        applyRunningTime = false;
    }

    public void Open(NationAttibute nationAttribute, string text, ICaptureInfoCardManager eventListener)
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f);
        GetComponentInChildren<Text>().text = text;
        opened = true;
        runningTime = 0.0f;

        RemoveEventListener();
        RegisterEventListener(eventListener);
        applyRunningTime = true;
    }

    public void Close()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper
            .Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * -100.0f, 0.0f);

        opened = false;
        // Listeners are told on every Close, including the auto-close, a click, and the Close
        // called from OnAwake.
        foreach (ICaptureInfoCardManager listener in this.GetEventListener<ICaptureInfoCardManager>())
        {
            listener.ICaptureInfoCardManager_Closed();
        }
    }
}
