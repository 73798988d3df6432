/*
 * Shows the current nation's flag and its funds with per-turn income. It checks each frame so the
 * text is redrawn when either value changes. It also moves the panel once, after the ad banner has
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class NationInfoUIController : XMonoObject
{
    // Cached data
    NationController    currentNationController;
    /// <summary>
    /// Values last shown; OnUpdate compares them with the live ones to detect a change.
    /// </summary>
    int                 oldFund;
    int                 oldIncome;
    bool                admobSizeApplied;


    protected override void OnAwake()
    {
        base.OnAwake();
        oldFund = 0;
        currentNationController = null;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (currentNationController != null)
        {
            if ((oldFund != currentNationController.funds) || (oldIncome != currentNationController.IncomePerTurn()))
            {
                UpdateFund();
            }
        }

        // Runs once after the banner loads. It keeps x and sets y to 1.2 times the banner height,
        // measured against the parent's RectTransform.
        if (admobSizeApplied == false && XSingleton<XAdmobBanner>.Instance.loaded)
        {
            admobSizeApplied = true;
            RectTransform rectTransform = GetComponent<RectTransform>();
            rectTransform.anchoredPosition = XVector2Helper.Create(rectTransform.anchoredPosition.x, XSingleton<XAdmobBanner>.Instance.BannerSizeHeight(transform.parent.GetComponent<RectTransform>())  * 1.2f );
        }
    }

    public void SetNationController(NationController nationController)
    {
        currentNationController = nationController;
        gameObject.transform.FindChild("Flag").GetComponent<Image>().sprite = nationController.nationAttribute.flag;
        UpdateFund();
    }

    /// <summary>
    /// Caches funds and income, then shows them as funds(+income), for example 1500(+600).
    /// </summary>
    void UpdateFund()
    {
        oldFund = currentNationController.funds;
        oldIncome = currentNationController.IncomePerTurn();
        gameObject.transform.FindChild("Fund").GetComponent<Text>().text = oldFund.ToString() + "(+" + oldIncome + ")";
    }
}
