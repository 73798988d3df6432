/*
 * Shows a scrolling info card with one battle unit's statistics. OnAwake finds each Text child by
 * its exact name and stores it in a field or array, then hides the card. Open positions the card,
 * stores the attribute, activates the card, fills the texts through UpdateData, and sets the
 * opened flag. While that flag is set, OnUpdate resizes the card and its scroll view every frame
 * to a share of screen height minus the banner height. Close clears the flag and moves the card
 * far off-screen instead of deactivating it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleUnitInfoCardController : XMonoObject
{
    /// <summary>
    /// Set in OnAwake, so it refers to the most recently awakened card.
    /// </summary>
    public static BattleUnitInfoCardController Current;

    public RectTransform rectTransform;
    private BattleUnitAttribute battleUnitAttribute;
    private Text unitNameValue;
    private Text costValue;
    private Text rangeAttackValue;
    private Text mobilityValue;
    private Text typeValue;
    private Text captureBuildingsValue;
    /// <summary>
    /// Slot i shows the attack against (BattleUnitAttribute.Type)i in UpdateData, so the order of
    /// the lookups in OnAwake must match the enum's numeric order.
    /// </summary>
    private Text[] attackStrengthArray;
    private Text defenseValue;
    /// <summary>
    /// Slot i shows whether the unit can be built at (BattleFieldTile.PlantType)i, for i from 0 to
    /// 3.
    /// </summary>
    private Text[] productionArray;
    /// <summary>
    /// Eleven slots: slot i shows the cost of (BattleFieldTile.Type)i, read from children with
    /// suffixes 0 through 10.
    /// </summary>
    private Text[] terrainsValueMobilityArray;
    private Text[] terrainsValueDefenseArray;
    private ScrollRect scrollRect;

    /// <summary>
    /// True between Open and Close, and it gates the per-frame resize in OnUpdate.
    /// </summary>
    private bool opened;

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        rectTransform = GetComponent<RectTransform>();

        scrollRect = GetComponentInChildren<ScrollRect>();

        // Each lookup needs a child with exactly this name. The array sizes 7, 4 and 11 must equal
        // the loop bounds in UpdateData.
        unitNameValue = transform.FindChild("TextName").GetComponent<Text>();
        costValue = FindChild("TextCostValue").GetComponent<Text>();
        rangeAttackValue = FindChild("TextRangeAttackValue").GetComponent<Text>();
        mobilityValue = FindChild("TextMobilityValue").GetComponent<Text>();
        typeValue = FindChild("TextTypeValue").GetComponent<Text>();
        captureBuildingsValue = FindChild("TextCaptureBuildingsValue").GetComponent<Text>();
        attackStrengthArray = new Text[7];
        attackStrengthArray[0] = FindChild("TextAttackStrengthInfantryValue").GetComponent<Text>();
        attackStrengthArray[1] = FindChild("TextAttackStrengthArmoredVehicleValue").GetComponent<Text>();
        attackStrengthArray[2] = FindChild("TextAttackStrengthTankValue").GetComponent<Text>();
        attackStrengthArray[3] = FindChild("TextAttackStrengthAntiAircraftValue").GetComponent<Text>();
        attackStrengthArray[4] = FindChild("TextAttackStrengthArtilleryValue").GetComponent<Text>();
        attackStrengthArray[5] = FindChild("TextAttackStrengthBattleRobotValue").GetComponent<Text>();
        attackStrengthArray[6] = FindChild("TextAttackStrengthAircraftValue").GetComponent<Text>();
        defenseValue = FindChild("TextDefenseStrengthValue").GetComponent<Text>();
        productionArray = new Text[4];
        productionArray[0] = FindChild("TextProductionBaseValue").GetComponent<Text>();
        productionArray[1] = FindChild("TextProductionCityValue").GetComponent<Text>();
        productionArray[2] = FindChild("TextProductionFactoryValue").GetComponent<Text>();
        productionArray[3] = FindChild("TextProductionAirportValue").GetComponent<Text>();
        terrainsValueMobilityArray = new Text[11];
        // The child names carry their index, so slot 3 reads "TextTerrainsValueMobility3".
        for (int i = 0; i < 11; i++)
        {
            terrainsValueMobilityArray[i] = FindChild("TextTerrainsValueMobility" + i).GetComponent<Text>();
        }
        terrainsValueDefenseArray = new Text[11];
        for (int i = 0; i < 11; i++)
        {
            terrainsValueDefenseArray[i] = FindChild("TextTerrainsValueDefense" + i).GetComponent<Text>();
        }

        // Close needs rectTransform, so it must run after rectTransform is assigned above.
        Close();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The layout is recomputed every frame rather than once in Open, so later changes in
        // screen or banner size are picked up.
        if (opened)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            RectTransform scrollRectTransform = transform.FindChild("Scroll View").GetComponent<RectTransform>();

            float heightLimit;
            // The play scene gives the card 60% of the screen height and every other scene 50%,
            // before the banner height is subtracted.
            if (SceneManager.GetActiveScene().name.Equals("ScenePlay"))
            {
                heightLimit = rectTransform.LocalSizeHeight(Screen.height * 0.6f);
            }
            else
            {
                heightLimit = rectTransform.LocalSizeHeight(Screen.height * 0.5f);
            }

            // Adjust size for banner height.
            rectTransform.sizeDelta = XVector2Helper.Create(
                rectTransform.sizeDelta.x, heightLimit - XSingleton<XAdmobBanner>.Instance.BannerSizeHeight(rectTransform));
            // The scroll view stays 100 units shorter than the card; for example, a card height of
            // 700 gives a scroll view height of 600.
            scrollRectTransform.sizeDelta = XVector2Helper.Create(scrollRectTransform.sizeDelta.x, rectTransform.sizeDelta.y - 100.0f);
        }
    }

    /// <summary>
    /// Convenience overload that shows the attribute of a unit on the map.
    /// </summary>
    public void Open(Vector2 position, BattleUnitController battleUnitController)
    {
        Open(position, battleUnitController.attribute);
    }

    public void Open(Vector2 position, BattleUnitAttribute battleUnitAttribute)
    {
        // A value of 1 is the top of a ScrollRect, so each opening starts at the first row.
        scrollRect.verticalNormalizedPosition = 1.0f;
        rectTransform.anchoredPosition = position;
        this.battleUnitAttribute = battleUnitAttribute;
        Active(true);
        UpdateData();
        opened = true;
    }

    public bool Opened()
    {
        return opened;
    }

    public void Close()
    {
        opened = false;
        // The card is moved 100 screen widths to the left instead of being deactivated. Open
        // brings it back by assigning anchoredPosition again.
        rectTransform.anchoredPosition = XVector2Helper.Create(-XDeviceInfo.ScreenSizeScreenCoordinate().x * 100.0f, 0.0f);
    }

    private void UpdateData()
    {
        unitNameValue.text = battleUnitAttribute.unitName;
        costValue.text = battleUnitAttribute.price.ToString();
        rangeAttackValue.text = battleUnitAttribute.attackRange.ToString();
        mobilityValue.text = battleUnitAttribute.mobility.ToString();
        // A type not listed here leaves the text from the previously shown unit.
        switch (battleUnitAttribute.type)
        {
            case BattleUnitAttribute.Type.Infantry:
                typeValue.text = "Infantry";
                break;
            case BattleUnitAttribute.Type.ArmoredVehicle:
                typeValue.text = "ArmoredVehicle";
                break;
            case BattleUnitAttribute.Type.Tank:
                typeValue.text = "Tank";
                break;
            case BattleUnitAttribute.Type.AntiAircraftArtillery:
                typeValue.text = "Antiair";
                break;
            case BattleUnitAttribute.Type.Artillery:
                typeValue.text = "Artillery";
                break;
            case BattleUnitAttribute.Type.BattleRobot:
                typeValue.text = "Battle Robot";
                break;
            case BattleUnitAttribute.Type.Aircraft:
                typeValue.text = "Aircraft";
                break;
        }
        if (battleUnitAttribute.captureBuilding)
        {
            captureBuildingsValue.text = "Yes";
        }
        else
        {
            captureBuildingsValue.text = "No";
        }
        for (int i = 0; i < 7; i++)
        {
            attackStrengthArray[i].text = battleUnitAttribute.attack.GetValue((BattleUnitAttribute.Type)i).ToString();
        }
        defenseValue.text = battleUnitAttribute.defense.ToString();
        for (int i = 0; i < 4; i++)
        {
            if (battleUnitAttribute.buildPlant.GetValue((BattleFieldTile.PlantType)i))
            {
                productionArray[i].text = "Yes";
            }
            else
            {
                productionArray[i].text = "No";
            }
        }
        for (int i = 0; i < 11; i++)
        {
            // Only positive costs are shown; a cost of zero or below leaves the cell blank.
            if (battleUnitAttribute.consumeMobility.GetValue((BattleFieldTile.Type)i) > 0)
            {
                terrainsValueMobilityArray[i].text = battleUnitAttribute.consumeMobility.GetValue((BattleFieldTile.Type)i).ToString();
            }
            else
            {
                terrainsValueMobilityArray[i].text = null;
            }
        }
        // Nonzero bonuses are shown with their sign, so 2 becomes "+2" and -1 stays "-1". A zero
        // bonus leaves the cell blank.
        for (int i = 0; i < 11; i++)
        {
            if (battleUnitAttribute.additionalDefense.GetValue((BattleFieldTile.Type)i) != 0)
            {
                if (battleUnitAttribute.additionalDefense.GetValue((BattleFieldTile.Type)i) > 0)
                {
                    terrainsValueDefenseArray[i].text = "+" + battleUnitAttribute.additionalDefense.GetValue((BattleFieldTile.Type)i).ToString();
                }
                else
                {
                    terrainsValueDefenseArray[i].text = battleUnitAttribute.additionalDefense.GetValue((BattleFieldTile.Type)i).ToString();
                }
            }
            else
            {
                terrainsValueDefenseArray[i].text = null;
            }
        }
    }
}
