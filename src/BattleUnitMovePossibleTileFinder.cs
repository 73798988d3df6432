/*
 * Works out which tiles a battle unit can reach by supplying the passability and cost callbacks
 * for the shared XAStar reach search. FindTileMovePossible stores the unit, its start tile and the
 * two ignore flags in fields, then asks XAStar for the nodes reachable from the unit's tile within
 * its mobility. MovePossible and Cost read those fields while that search runs, so the fields must
 * be set before it starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitMovePossibleTileFinder : XSingleton<BattleUnitMovePossibleTileFinder>, IXAStar
{
    private BattleUnitController battleUnitController;
    private TileController beginTile;

    private bool ignoreSameNationBattleUnit;
    private bool ignoreEnemyNationBattleUnit;

    public List<TileController> FindTileMovePossible(
        BattleUnitController battleUnitController,
        bool ignoreSameNationBattleUnit,
        bool ignoreEnemyNationBattleUnit)
    {
        this.battleUnitController = battleUnitController;
        this.beginTile = battleUnitController.TileController();
        this.ignoreSameNationBattleUnit = ignoreSameNationBattleUnit;
        this.ignoreEnemyNationBattleUnit = ignoreEnemyNationBattleUnit;

        return XSingletonMonoObject<XAStar>.Instance.FindNodeListMovePossible<TileController>(
            this,
            MapController.Current.GetTile(battleUnitController.tilePosition),
            battleUnitController.attribute.mobility
        );
    }

    /// <summary>
    /// Refuses a step in three cases: the destination terrain costs less than 0, the destination
    /// holds a unit the flags do not ignore, or the step leaves a tile next to an enemy that is not
    /// the start tile. As a result, a unit may leave its start tile beside an enemy, but stops at
    /// the first such tile it enters unless enemies are ignored.
    /// </summary>
    public bool MovePossible(IXAStarNode nodeFrom, IXAStarNode nodeTo)
    {
        TileController tileFrom = (TileController)nodeFrom;
        TileController tileTo = (TileController)nodeTo;

        if (battleUnitController.attribute.consumeMobility.GetValue(
            BattleFieldTile.BattleFieldTileType(tileTo)) < 0)
        {
            return false;
        }

        var battleUnitControllerOnTile = tileTo.GetBattleUnitController();
        if (battleUnitControllerOnTile != null)
        {
            if (!ignoreSameNationBattleUnit &&
                battleUnitControllerOnTile.nationIdentifier == this.battleUnitController.nationIdentifier)
            {
                return false;
            }

            if (!ignoreEnemyNationBattleUnit &&
                battleUnitControllerOnTile.nationIdentifier != this.battleUnitController.nationIdentifier)
            {
                return false;
            }
        }

        if (tileFrom.LinkedEnemyNationsBattleUnitExists(battleUnitController.nationIdentifier) &&
            tileFrom != this.beginTile &&
            !ignoreEnemyNationBattleUnit)
        {
            return false;
        }

        return true;

    }

    /// <summary>
    /// A zero heuristic fits here: reachable tiles have no single goal to aim at.
    /// </summary>
    public float HeuristicValue(IXAStarNode nodeFrom, IXAStarNode nodeTo)
    {
        return 0.0f;
    }

    /// <summary>
    /// The step cost is the mobility used to enter the destination's terrain type, the same value
    /// MovePossible checks for a negative result.
    /// </summary>
    public float Cost(IXAStarNode nodeFrom, IXAStarNode nodeTo)
    {
        TileController tileTo = (TileController)nodeTo;

        return battleUnitController.attribute.consumeMobility.GetValue(
            BattleFieldTile.BattleFieldTileType(tileTo)
        );
    }
}
