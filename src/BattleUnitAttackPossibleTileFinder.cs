using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the tiles a unit can attack: every tile 1 to attribute.attackRange steps away over the
/// tiles' links, without the tile the unit attacks from. Terrain and units do not block an attack.
/// </summary>
public class BattleUnitAttackPossibleTileFinder : XSingleton<BattleUnitAttackPossibleTileFinder>
{
    public List<TileController> FindTileAttackPossible(BattleUnitController battleUnitController)
    {
        return FindTileAttackPossible(battleUnitController, battleUnitController.TileController());
    }

    /// <summary>
    /// As if the unit stood on fromTile. Returns a new list on every call, nearest tiles first.
    /// </summary>
    public List<TileController> FindTileAttackPossible(BattleUnitController battleUnitController, TileController fromTile)
    {
        List<TileController> resultList = new List<TileController>();
        if (fromTile == null)
        {
            return resultList;
        }

        // Breadth-first over linkedTileControllerList, one ring of tiles per step.
        HashSet<TileController> visited = new HashSet<TileController>();
        visited.Add(fromTile);

        List<TileController> ring = new List<TileController>();
        ring.Add(fromTile);

        for (int step = 1; step <= battleUnitController.attribute.attackRange; step++)
        {
            List<TileController> nextRing = new List<TileController>();
            foreach (TileController tile in ring)
            {
                foreach (TileController linkedTile in tile.linkedTileControllerList)
                {
                    if (visited.Add(linkedTile))
                    {
                        nextRing.Add(linkedTile);
                        resultList.Add(linkedTile);
                    }
                }
            }

            ring = nextRing;
        }

        return resultList;
    }
}
