/*
 * A panel that shows a nation's unit kinds as a horizontal row of buttons. The selected kind is
 * detailed in a BattleUnitInfoCardController placed just below. Open positions the panel, stores
 * the list and redraws it. Close moves the panel far off-screen instead of disabling it. Buttons
 * are made from a prefab when needed, reused, and hidden when extra. Clicks come back through
 * NationInfocardButtonController, whose identifier carries the button index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NationInfocardController : XMonoObject
{
    public GameObject   buttonPrefab;
    /// <summary>
    /// Set in OnAwake; the buttons reach the panel through it.
    /// </summary>
    public static NationInfocardController Current;

    public RectTransform  rectTransform;


    int                     nationColorIdentifier;
    public NationAttibute   nationAttribute               { get; private set; }
    Image                   nationFlag;
    Text                    nationName;

    List<RectTransform>     battleUnitButtonRectTransformList;
    int                     buttonSelectedIndex;

    ScrollRect              scrollRect;

    List<BattleUnitAttribute>   nationBattleUnitList;
    bool                    opened = false;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;

        rectTransform = GetComponent<RectTransform>();
        nationFlag = transform.FindChild("Flag").GetComponent<Image>();
        nationName = transform.FindChild("Name").GetComponent<Text>();

        battleUnitButtonRectTransformList = new List<RectTransform>();

        scrollRect = GetComponentInChildren<ScrollRect>();

        nationBattleUnitList = new List<BattleUnitAttribute>();

        Close();
    }

    protected override void OnStart()
    {
        base.OnStart();

    }

    /// <summary>
    /// Lists every unit kind of the nation.
    /// </summary>
    public void Open(Vector2 position, NationAttibute nationAttribute, int nationColorIdentifier)
    {
        Open(position, nationAttribute, nationColorIdentifier, nationAttribute.battleUnitAttrubutes.ToList());
    }

    /// <summary>
    /// Lists only the kinds the attribute reports as producible at building.
    /// </summary>
    public void Open(Vector2 position, NationAttibute nationAttribute, int nationColorIdentifier, TileController building)
    {
        Open(position, nationAttribute, nationColorIdentifier, nationAttribute.GetBattleUnitAttributeProducePossible(building));
    }

    /// <summary>
    /// Resets the selection to the first unit and the scroll to the left before redrawing. The list
    /// must not be empty, because UpdateData reads its element at buttonSelectedIndex.
    /// </summary>
    public void Open(Vector2 position, NationAttibute nationAttribute, int nationColorIdentifier, List<BattleUnitAttribute> battleUnitAttributeList)
    {
        rectTransform.anchoredPosition = position;
        this.nationAttribute = nationAttribute;
        this.nationColorIdentifier = nationColorIdentifier;
        buttonSelectedIndex = 0;
        scrollRect.horizontalNormalizedPosition = 0.0f;

        nationBattleUnitList = battleUnitAttributeList;
        UpdateData();

        opened = true;
    }

    public bool Opened()
    {
        return opened;
    }


    public void Close()
    {
        // Parks the panel 100 screen widths to the left and closes the unit card too.
        rectTransform.anchoredPosition = XVector2Helper.Create(-XDeviceInfo.ScreenSizeScreenCoordinate().x * 100.0f, 0.0f);
        opened = false;

        BattleUnitInfoCardController.Current.Close();
    }

    void UpdateData()
    {
        nationFlag.sprite = nationAttribute.flag;
        nationName.text = nationAttribute.nationName;

        RectTransform contentRectTransform = FindChild("Content").GetComponent<RectTransform>();

        // Adds buttons until there is one for each unit and never removes any. The button count is
        // therefore the largest list shown so far.
        while (battleUnitButtonRectTransformList.Count < nationBattleUnitList.Count)
        {
            var newButton = Instantiate(buttonPrefab).GetComponent<RectTransform>();
            newButton.AttachTo(contentRectTransform);
            newButton.localScale = XVector2Helper.Create(1.0f);

            battleUnitButtonRectTransformList.Add(newButton);
        }

        int divider = battleUnitButtonRectTransformList.Count / 2;
        if (battleUnitButtonRectTransformList.Count % 2 == 1)
        {
            ++divider;
        }

        // Content width is the first button's width times the unit count times 1.1, to match the
        // 10% gap used below. For example, 100-wide buttons and 4 units give 440.
        contentRectTransform.sizeDelta = XVector2Helper.Create(battleUnitButtonRectTransformList[0].sizeDelta.x * nationBattleUnitList.Count * 1.1f, battleUnitButtonRectTransformList[0].sizeDelta.y);
        contentRectTransform.anchoredPosition = XVector2Helper.Create(contentRectTransform.anchoredPosition.x, 0.0f);

        for (int i = 0; i < battleUnitButtonRectTransformList.Count; ++i)
        {
            RectTransform buttonRectTransform = battleUnitButtonRectTransformList[i];
            // Button i gets the identifier BattleUnitBegin + i, so OnButtonClicked recovers i by
            // subtraction.
            buttonRectTransform.GetComponent<NationInfocardButtonController>().buttonIdentifier = NationInfocardButtonController.Identifier.BattleUnitBegin + i;

            Vector2 position = XVector2Helper.Create(buttonRectTransform.sizeDelta.x * 1.1f * i, 0.0f);

            buttonRectTransform.anchoredPosition = position;
            if (i < nationBattleUnitList.Count)
            {
                buttonRectTransform.gameObject.SetActive(true);
                buttonRectTransform.FindChild("BattleUnit").GetComponent<Image>().sprite = BattleUnitResourceManager.Current.GetSprite(nationColorIdentifier, nationBattleUnitList[i].graphicIdentifier, 0);

                // The selected button is drawn at full white. The others are dimmed to 0.8 grey at
                // half alpha.
                if (i == buttonSelectedIndex)
                {
                    buttonRectTransform.FindChild("BattleUnit").GetComponent<Image>().color = XColorHelper.Create(1.0f, 1.0f, 1.0f, 1.0f);
                }
                else
                {
                    buttonRectTransform.FindChild("BattleUnit").GetComponent<Image>().color = XColorHelper.Create(0.8f, 0.8f, 0.8f, 0.5f);
                }

            }
            else
            {
                buttonRectTransform.gameObject.SetActive(false);
            }
        }

        // Opens the detail card at this panel's x, one panel height lower, for the selected unit.
        BattleUnitInfoCardController.Current.Open(XVector2Helper.Create(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - rectTransform.sizeDelta.y), nationBattleUnitList[buttonSelectedIndex]);
    }

    /// <summary>
    /// Turns the clicked identifier back into a list index, selects it and redraws.
    /// </summary>
    public void OnButtonClicked(NationInfocardButtonController.Identifier identifier)
    {
        if (identifier >= NationInfocardButtonController.Identifier.BattleUnitBegin)
        {
            buttonSelectedIndex = identifier - NationInfocardButtonController.Identifier.BattleUnitBegin;
            UpdateData();
        }
    }

    public BattleUnitAttribute SelectedBattleUnitAttribute()
    {
        return nationBattleUnitList[buttonSelectedIndex];
    }

    /// <summary>
    /// Finds the nation by the color passed to Open, not by its attribute.
    /// </summary>
    public NationController GetNationController()
    {
        return NationManager.Current.GetNationControllerWithColor(nationColorIdentifier);
    }
}
