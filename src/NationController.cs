/*
 * Holds one nation's state in a match: whether AI or a human plays it, its funds, owned buildings,
 * headquarters and battle units, and saves and loads that state. Owned buildings are kept twice,
 * as tile controllers and as tile ids. AddBuilding and RemoveBuilding update both lists, so only
 * the ids are saved, and ReadFrom rebuilds the tiles through MapController. OnAwake must run
 * before anything is added, because it creates the lists and attaches the AI controller. Capturing
 * another nation's headquarters hands all of that nation's buildings to the capturer and removes
 * its units.
 */
using UnityEngine;
using System.Collections.Generic;

public class NationController : XMonoObject, IXMemoryStream
{
    public enum Player
    {
        AI,
        Human
    }

    /// <summary>
    /// Index given by NationManager. It is written onto owned tiles and compared with a unit's
    /// nationIdentifier to tell enemies apart.
    /// </summary>
    public int nationIdentifier;
    /// <summary>
    /// Set only by ReadFrom. NationManager then uses it to look up nationAttribute after loading.
    /// </summary>
    public int nationAttributeIdentifier;
    public Player player;
    public int funds;
    public bool destroyed;

    //  저장되는 정보.
    public int headQuarterTileIdentifier;
    /// <summary>
    /// Tile ids of owned buildings, kept in step with buildingList. This list is the one written to
    /// the save.
    /// </summary>
    public List<int> buildingTileIdentifierList;

    //  저장되지 않는 정보.
    public TileController headQuarters;
    public List<TileController> buildingList;
    public List<BattleUnitController> battleUnitList;

    /// <summary>
    /// Not saved as a whole. WriteTo stores only its nationIdentifier, and loading resolves that id
    /// back through NationManager.
    /// </summary>
    public NationAttibute nationAttribute;
    /// <summary>
    /// Color index of this nation. It picks building sprite colors and lets NationManager find the
    /// nation by color.
    /// </summary>
    public int colorIdentifier;
    /// <summary>
    /// The AI controller.
    /// </summary>
    public AINationController    aiController { get; private set; }

    /// <summary>
    /// Written first in every save. ReadFrom reads it before the other fields.
    /// </summary>
    int Version = 1;
    /// <summary>
    /// The write order here is the order ReadFrom expects: version, nation id, attribute id,
    /// player, color, destroyed flag, funds, headquarters tile id, then the building id list.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(nationIdentifier);
        memoryStream.Write(nationAttribute.nationIdentifier);
        memoryStream.Write((int)player);
        memoryStream.Write(colorIdentifier);
        memoryStream.Write(destroyed);
        memoryStream.Write(funds);
        memoryStream.Write(headQuarterTileIdentifier);
        memoryStream.Write(buildingTileIdentifierList);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        nationIdentifier = memoryStream.ReadInt();
        nationAttributeIdentifier = memoryStream.ReadInt();
        player = (Player)memoryStream.ReadInt();
        colorIdentifier = memoryStream.ReadInt();
        destroyed = memoryStream.ReadBool();

        funds = memoryStream.ReadInt();
        // For a live nation, ids become tiles on the current map, so the map must be loaded first.
        // AddBuilding then re-adds and recolors each tile.
        if (destroyed == false)
        {
            int headQuarterTileId = memoryStream.ReadInt();
            Prepare(MapController.Current.GetTile(headQuarterTileId));

            List<int> buildingTileIdList = memoryStream.ReadIntList();
            foreach (int tileId in buildingTileIdList)
            {
                AddBuilding(MapController.Current.GetTile(tileId));
            }
        }
        else
        {
            // A destroyed nation still reads both values so the stream stays aligned for the next
            // record. It ends with no headquarters tile and no buildings.
            int headQuarterTileId = memoryStream.ReadInt();
            Prepare(null);

            List<int> buildingTileIdList = memoryStream.ReadIntList();
        }
    }


	/// <summary>
	/// Creates the three lists and adds an AINationController to the same GameObject, linking it
	/// back to this nation.
	/// </summary>
	protected override void OnAwake()
    {
        base.OnAwake();
        buildingList = new List<TileController>();
        buildingTileIdentifierList = new List<int>();
        battleUnitList = new List<BattleUnitController>();
        aiController = gameObject.AddComponent<AINationController>();
        aiController.nationController = this;

        destroyed = false;
    }


    /// <summary>
    /// The result depends on the tile's current owner. An unowned tile is added. An owned
    /// headquarters destroys its nation, which hands over all of its buildings, this tile included.
    /// Any other owned tile is removed from the old owner and added here. Funds do not change.
    /// </summary>
    public void CaptureBuilding(TileController tileController)
    {
        NationController nationController = tileController.GetNationController();
        if (nationController == null)
        {
            AddBuilding(tileController);
            tileController.UpdateBuildingSprite();
        }
        else if (tileController.IsHeadQuarters())
        {
            nationController.DestroyedBy(this);
        }
        else
        {
            nationController.RemoveBuilding(tileController);
            AddBuilding(tileController);
            tileController.UpdateBuildingSprite();
        }
    }

    /// <summary>
    /// Returns the first owned tile whose type, as reported by
    /// TileResourceManager.GetBuildingTileType, equals buildingType. Returns null when no tile
    /// matches.
    /// </summary>
    public TileController   GetBuilding(TileResourceManager.TileType buildingType)
    {
        foreach (TileController tile in buildingList)
        {
            if (TileResourceManager.GetBuildingTileType(tile) == (int)buildingType)
            {
                return tile;
            }
        }

        return null;
    }

    public List<TileController> GetBuildings(TileResourceManager.TileType buildingType)
    {
        List<TileController> resultList = new List<TileController>();

        foreach (TileController tile in buildingList)
        {
            if (TileResourceManager.GetBuildingTileType(tile) == (int)buildingType)
            {
                resultList.Add(tile);
            }
        }

        return resultList;
    }

    /// <summary>
    /// The headquarters is first turned into a city in this nation's color, so the capturer gains a
    /// city instead of a second headquarters. This must happen before the building list is cleared
    /// below.
    /// </summary>
    public void DestroyedBy(NationController destroyerNation)
    {
        //  도시로 대체.
        TileController headQuarters = GetBuilding(TileResourceManager.TileType.TileBuildingHeadQuarters);
        headQuarters.tileType = TileResourceManager.GetBuildingTileType(TileResourceManager.TileType.TileBuildingCity, this.colorIdentifier);
        headQuarters.UpdateBuildingSprite();

        foreach(TileController tile in buildingList)
        {
            // AddBuilding also sets the tile's nationIdentifier and sprite color to the
            // destroyer's.
            destroyerNation.AddBuilding(tile);
            tile.UpdateBuildingSprite();
        }

        buildingList.Clear();

        DestroyBattleUnits();

        destroyed = true;
    }

    /// <summary>
    /// Asks BattleUnitManager to destroy each unit, then empties the list.
    /// </summary>
    public void DestroyBattleUnits()
    {
        foreach (BattleUnitController battleUnit in battleUnitList)
        {
            BattleUnitManager.Current.DestroyBattleUnit(battleUnit);
        }

        battleUnitList.Clear();
    }



    /// <summary>
    /// Adds the tile to both lists, marks it with this nation's id and recolors its sprite.
    /// </summary>
    public void AddBuilding(TileController tileController)
    {

        buildingList.Add(tileController);
        buildingTileIdentifierList.Add(tileController.tileIdentifier);
        tileController.nationIdentifier = nationIdentifier;

        tileController.UpdateBuildingSprite(colorIdentifier);
    }

    public void AddBuilding(List<TileController> tileControllerList)
    {
        foreach (TileController tile in tileControllerList)
        {
            AddBuilding(tile);
        }
    }

    /// <summary>
    /// Removes the tile from both lists but does not change the tile's own nationIdentifier.
    /// CaptureBuilding reassigns it right after through AddBuilding.
    /// </summary>
    public void RemoveBuilding(TileController tileController)
    {
        buildingList.Remove(tileController);
        buildingTileIdentifierList.Remove(tileController.tileIdentifier);
    }


    /// <summary>
    /// Sets the headquarters tile, then resets the building lists.
    /// </summary>
    /// <param name="headQuarters">Headquarters tile.</param>
    public void Prepare(TileController headQuarters)
    {
        // Both building lists are replaced with new empty ones, so Prepare must come before any
        // AddBuilding call. When passed null, as for a destroyed nation, headQuarterTileIdentifier
        // keeps its earlier value.
        this.headQuarters = headQuarters;

        buildingList = new List<TileController>();
        if (headQuarters != null)
        {
            headQuarterTileIdentifier = headQuarters.tileIdentifier;
        }

        buildingTileIdentifierList = new List<int>();
    }

    /// <summary>
    /// A nation counts as alive while it owns at least one building. Units alone do not keep it
    /// alive.
    /// </summary>
    public bool IsAlive()
    {
        if (buildingList.Count > 0)
        {
            return true;
        }

        return false;
    }

    public void AddBattleUnit(BattleUnitController battleUnitController)
    {
        battleUnitList.Add(battleUnitController);
    }

    /// <summary>
    /// BattleUnitManager creates the unit at building, and this nation tracks it. The price is
    /// deducted only when payCost is true.
    /// </summary>
    public BattleUnitController ProduceBattleUnit(TileController building, BattleUnitAttribute battleUnitAttribute, bool payCost)
    {
        BattleUnitController newUnit = BattleUnitManager.Current.Generate(building, this, battleUnitAttribute);
        battleUnitList.Add(newUnit);

        if (payCost)
        {
            funds -= battleUnitAttribute.price;
        }

        return newUnit;
    }

    public bool IsPlayerHuman()
    {
        return (player == Player.Human);
    }

    public bool IsPlayerAI()
    {
        return (player == Player.AI);
    }

    /// <summary>
    /// Marks every unit as done for this turn.
    /// </summary>
    public void FinishTurn()
    {
        foreach (BattleUnitController unit in battleUnitList)
        {
            unit.SetTurnOverState(true);
        }
    }


    /// <summary>
    /// The first building earns 300 and each further building 100. For example, 4 buildings give
    /// (4-1)*100+300 = 600, and 0 buildings give 200.
    /// </summary>
    public int IncomePerTurn()
    {
        return (buildingList.Count - 1) * 100 + 300;
    }



    /// <summary>
    /// Optionally adds this turn's income and readies all units. It then points the NationInfoUI
    /// panel, found by name, at this nation, which also redraws the fund display.
    /// </summary>
    public void PrepareTurn(bool increaseFunds, bool setAllBattleUnitsReady)
    {
        if (increaseFunds)
        {
            funds += IncomePerTurn();
        }

        if (setAllBattleUnitsReady)
        {
            foreach (BattleUnitController unit in battleUnitList)
            {
                unit.SetTurnOverState(false);
            }
        }

        GameObject.Find("NationInfoUI").GetComponent<NationInfoUIController>().SetNationController(this);
    }

    /// <summary>
    /// Returns a list copy of every unit kind in this nation's attribute.
    /// </summary>
    public List<BattleUnitAttribute> BattleUnitAttrobutesProducePossible()
    {
        return nationAttribute.battleUnitAttrubutes.ToList();
    }

    /// <summary>
    /// If withBudget is false, every unit kind passes. Otherwise a kind passes when price &lt;=
    /// budget: with a budget of 1000, a unit priced 1000 is kept and one priced 1001 is dropped.
    /// </summary>
    public List<BattleUnitAttribute> BattleUnitAttrobutesProducePossible(bool withBudget, int budget)
    {
        List<BattleUnitAttribute> availableList = new List<BattleUnitAttribute>();

        foreach (BattleUnitAttribute attribute in BattleUnitAttrobutesProducePossible())
        {
            if ((withBudget == false) || (attribute.price <= budget))
            {
                availableList.Add(attribute);
            }
        }

        return availableList;
    }

    /// <summary>
    /// Applies the same budget filter, then keeps only kinds whose buildPlant can produce at
    /// buildingType.
    /// </summary>
    public List<BattleUnitAttribute> BattleUnitAttrobutesProducePossible(TileResourceManager.TileType buildingType, bool withBudget, int budget)
    {
        List<BattleUnitAttribute> availableList = new List<BattleUnitAttribute>();

        foreach (BattleUnitAttribute attribute in BattleUnitAttrobutesProducePossible())
        {
            if ((withBudget == false) || (attribute.price <= budget))
            {
                if (attribute.buildPlant.ProducePossible(buildingType))
                {
                    availableList.Add(attribute);
                }
            }
        }

        return availableList;
    }


    /// <summary>
    /// Works on a clone, so the map's own building list is left unchanged, and drops this nation's
    /// buildings. Unowned buildings stay unless includeEmptyBuildings is false.
    /// </summary>
    public List<TileController> EnemyBuildingList(bool includeEmptyBuildings)
    {
        List<TileController> enemyBuildingList = MapController.Current.buildingList.Clone();
        enemyBuildingList.Remove(buildingList);

        if (!includeEmptyBuildings)
        {
            List<TileController> removeList = new List<TileController>();
            foreach (TileController building in enemyBuildingList)
            {
                if (building.GetNationController() == null)
                {
                    removeList.Add(building);
                }
            }

            enemyBuildingList.Remove(removeList);
        }

        return enemyBuildingList;
    }

    /// <summary>
    /// Collects the units of every other nation registered in NationManager.
    /// </summary>
    public List<BattleUnitController> EnemyBattleUnitList()
    {
        List<BattleUnitController> resultList = new List<BattleUnitController>();

        List<NationController> enemyNationList = EnemyNationList();
        foreach (NationController enemyNation in enemyNationList)
        {
            resultList.Add(enemyNation.battleUnitList);
        }

        return resultList;
    }

    /// <summary>
    /// Every nation in NationManager except this one, destroyed nations included.
    /// </summary>
    public List<NationController> EnemyNationList()
    {
        List<NationController> enemyNationControllerList = new List<NationController>();

        foreach (NationController nationController in NationManager.Current.nationControllerList)
        {
            if (nationController != this)
            {
                enemyNationControllerList.Add(nationController);
            }
        }

        return enemyNationControllerList;
    }

    /// <summary>
    /// Unit kinds of this nation's attribute that can capture buildings.
    /// </summary>
    public List<BattleUnitAttribute> CaptureBuildingPossibleBattleUnitAttributesList()
    {
        List<BattleUnitAttribute> resultList = new List<BattleUnitAttribute>();

        foreach (BattleUnitAttribute attribute in nationAttribute.battleUnitAttrubutes)
        {
            if (attribute.captureBuilding)
            {
                resultList.Add(attribute);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Only checks whether the unit's kind can capture; turn state is not checked.
    /// </summary>
    public List<BattleUnitController> CaptureBuildingPossibleBattleUnitList()
    {
        List<BattleUnitController> resultList = new List<BattleUnitController>();
        
        foreach (BattleUnitController battleUnit in battleUnitList)
        {
            //  행동 가능 조건
            if (battleUnit.attribute.captureBuilding)
            {
                resultList.Add(battleUnit);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Keeps the tiles that hold a unit of another nation. Empty tiles and tiles with this nation's
    /// units are skipped.
    /// </summary>
    public List<TileController> GetTilesWithEnemyBattleUnit(List<TileController> checkTileList)
    {
        List<TileController> resultList = new List<TileController>();

        foreach (TileController tile in checkTileList)
        {
            BattleUnitController battleUnit = tile.GetBattleUnitController();
            if (battleUnit != null)
            {
                if (battleUnit.nationIdentifier != nationIdentifier)
                {
                    resultList.Add(tile);
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// Applies the same filter as GetTilesWithEnemyBattleUnit but returns the units on those tiles.
    /// </summary>
    public List<BattleUnitController> GetEnemyBattleUnits(List<TileController> checkTileList)
    {
        List<TileController> tileList = GetTilesWithEnemyBattleUnit(checkTileList);

        List<BattleUnitController> result = new List<BattleUnitController>();
        foreach (TileController tile in tileList)
        {
            result.Add(tile.GetBattleUnitController());
        }

        return result;
    }

    /// <summary>
    /// Only drops the unit from this nation's list. BattleUnitManager is not called here.
    /// </summary>
    public void Destoyed(BattleUnitController battleUnitController)
    {
        battleUnitList.Remove(battleUnitController);
    }
}
