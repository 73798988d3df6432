/*
 * Keeps the list of all battle units, parents them under its own RectTransform, and exposes itself
 * through the static Current. Units are created from the prefab and added to the list, destroyed
 * and removed, and found by nation or tile with linear scans. Saving writes a version and the unit
 * list. Loading recreates each unit with Generate, lets it read its own fields, then registers it
 * with its nation.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleUnitManager : XMonoObject, IXMemoryStream
{
    /// <summary>
    /// Set in OnAwake, so it is only valid after this object has awakened.
    /// </summary>
    public static BattleUnitManager Current;
    private static int Version = 1;

    public GameObject battleUnitPrefab;
	public List<BattleUnitController> battleUnitControllerList;

    private RectTransform rectTransform;

    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(BattleUnitManager.Version);
        // ReadFrom expects a count followed by each unit's WriteTo data.
        memoryStream.Write<BattleUnitController>(battleUnitControllerList);
    }

    /// <summary>
    /// Units that are read are added to whatever the list already holds.
    /// </summary>
    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();

        int battleUnitNumber = memoryStream.ReadInt();
        
        for( int i = 0; i < battleUnitNumber; ++i )
        {
            // Generate registers the unit and its OnAwake has run, so ReadFrom can use the unit's
            // rectTransform.
            BattleUnitController battleUnitController = Generate();
            battleUnitController.ReadFrom(memoryStream);
            NationManager.Current.GetNationController(battleUnitController.nationIdentifier).AddBattleUnit(battleUnitController);
        }
    }

	protected override void OnAwake()
	{
        base.OnAwake();
        BattleUnitManager.Current = this;
        rectTransform = GetComponent<RectTransform>();
		battleUnitControllerList = new List<BattleUnitController>();
	}

    protected override void OnStart()
    {
        base.OnStart();

        // Placed under the map in OnStart, after every object's OnAwake has run.
        AttachTo(MapController.Current);
    }

    /// <summary>
    /// Instantiates, parents and registers a unit but does not set it up; the caller must call
    /// Initialize or ReadFrom.
    /// </summary>
    public BattleUnitController Generate()
	{
        BattleUnitController unitController = GameObject.Instantiate(battleUnitPrefab).GetComponent<BattleUnitController>();
        unitController.AttachTo(rectTransform);

        battleUnitControllerList.Add( unitController );

        return unitController;
    }

	public BattleUnitController Generate( TileController tileController, BattleUnitAttribute battleUnitAttribute, int nationIdentifier )
	{
		BattleUnitController unitController = Generate();
        unitController.Initialize( tileController, battleUnitAttribute, nationIdentifier );

        return unitController;
	}

    public BattleUnitController Generate(TileController tileController, NationController nationController, BattleUnitAttribute battleUnitAttribute)
    {
        return Generate(tileController, battleUnitAttribute, nationController.nationIdentifier);
    }

    /// <summary>
    /// The unit is destroyed first and then removed, so later lookups no longer find it.
    /// </summary>
    public void DestroyBattleUnit(BattleUnitController battleUnitController)
    {
        battleUnitController.Destroy();
        battleUnitControllerList.Remove(battleUnitController);
    }

    /// <summary>
    /// Matches units by nation identifier and returns them in list order.
    /// </summary>
    public List<BattleUnitController> GetBattleUnitList( NationController nationController )
	{
		List<BattleUnitController> list = new List<BattleUnitController>();

		foreach( var controller in battleUnitControllerList )
		{
			if( controller.nationIdentifier == nationController.nationIdentifier )
			{
				list.Add( controller );
			}
		}

		return list;
	}

    public BattleUnitController GetBattleUnit(TileController tileController)
    {
        return GetBattleUnit(tileController.tilePosition);
    }

    /// <summary>
    /// Linear scan that returns the first unit on that tile, or null if none is there.
    /// </summary>
    public BattleUnitController GetBattleUnit(XVector2Int tilePosition)
    {
        foreach (BattleUnitController battleUnitController in battleUnitControllerList)
        {
            if (battleUnitController.tilePosition == tilePosition)
            {
                return battleUnitController;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns one entry per tile, in tile order.
    /// </summary>
    public static List<BattleUnitController> BattleUnitListOfTiles(List<TileController> tileList)
    {
        List<BattleUnitController> list = new List<BattleUnitController>();

        foreach (var tile in tileList)
        {
            list.Add(tile.GetBattleUnitController());
        }

        return list;
    }

    public static List<TileController> BattleUnitsTileList(List<BattleUnitController> battleUnitList)
    {
        List<TileController> list = new List<TileController>();

        foreach (var battleUnit in battleUnitList)
        {
            list.Add(battleUnit.TileController());
        }

        return list;
    }
}
