/*
 * Receives pathfinding results on a map of tiles: the tiles a unit can move to, a found path as a
 * list of tiles, or a failure.
 */
using System.Collections.Generic;
using UnityEngine;

// BattleUnitPathFinder経由でmapで最短経路を探索するにあたり、
// BattleUnitUI側で必要となるIntefaceクラスです

public interface IBattleUnitPathFinder {
		void FindNodeListMovePossibleFinished( List<TileController> nodeList );
		void FindPathFinished( List<TileController> pathList );
		void FindPathFailed();
}
