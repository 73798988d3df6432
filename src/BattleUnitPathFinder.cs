/*
 * Finds a path for a battle unit to a destination tile through XAStarCoroutine and reports the
 * result to an IBattleUnitPathFinder delegate. FindPath stores the delegate, unit, start tile and
 * ignore flags in fields, then starts the search. The search calls MovePossible, HeuristicValue
 * and Cost as it runs, and FindPathFinished when it ends. All of these read the same singleton
 * fields, so a later FindPath call replaces the unit and delegate that any earlier search uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitPathFinder :
    XSingleton<BattleUnitPathFinder>, IXAStar, IXAStarCoroutine
{
    private BattleUnitController battleUnitController;
    private TileController beginTile;

    private bool ignoreSameNationBattleUnit;
    private bool ignoreEnemyNationBattleUnit;

    private IBattleUnitPathFinder delegator;

    #region IXAStarCoroutine implement

    public void FindNodeListMovePossibleFinished(List<IXAStarNode> nodeList)
    {
    }

    /// <summary>
    /// A null path means no route was found, and the delegate gets FindPathFailed. Otherwise the
    /// node path is converted to tile controllers and passed on.
    /// </summary>
    public void FindPathFinished(XAStarPath path)
    {
        if (path == null)
        {
            delegator.FindPathFailed();
            return;
        }
        List<TileController> tileControllerPath = path.GetPathList<TileController>();

        delegator.FindPathFinished(tileControllerPath);
    }

    public void FindPath(
        IBattleUnitPathFinder delegator,
        BattleUnitController battleUnitController,
        TileController tileDestination,
        bool ignoreSameNationBattleUnit,
        bool ignoreEnemyNationBattleUnit)
    {
        this.delegator = delegator;
        this.battleUnitController = battleUnitController;
        this.beginTile = battleUnitController.TileController();
        this.ignoreSameNationBattleUnit = ignoreSameNationBattleUnit;
        this.ignoreEnemyNationBattleUnit = ignoreEnemyNationBattleUnit;

        XSingletonMonoObject<XAStarCoroutine>.Instance.FindPath(
            this,
            MapController.Current.GetTile(battleUnitController.tilePosition),
            tileDestination,
            0.1f);
    }

    /// <summary>
    /// Applies the same passability rules as the reach search: no terrain with a negative cost, no
    /// tile holding a unit the flags do not ignore, and no moving on from a tile next to an enemy
    /// other than the start tile.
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
    /// The heuristic is the distance between the two tile positions, which draws the search toward
    /// the destination.
    /// </summary>
    public float HeuristicValue(IXAStarNode nodeFrom, IXAStarNode nodeTo)
    {
        TileController tileFrom = (TileController)nodeFrom;
        TileController tileTo = (TileController)nodeTo;

        double distance =
            tileFrom.tilePosition.Distance(tileTo.tilePosition);

        return (float)distance;
    }

    /// <summary>
    /// The step cost is the mobility used to enter the destination's terrain type.
    /// </summary>
    public float Cost(IXAStarNode nodeFrom, IXAStarNode nodeTo)
    {
        TileController tileTo = (TileController)nodeTo;

        return battleUnitController.attribute.consumeMobility.GetValue(
            BattleFieldTile.BattleFieldTileType(tileTo)
        );
    }
    #endregion
}
