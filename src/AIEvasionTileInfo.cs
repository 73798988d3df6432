/*
 * Records a path to a destination tile, so callers can test whether a tile lies on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIEvasionTileInfo {

	public TileController destination;
	public List<TileController> pathToDestination; //pathToDestination에 도착점 포함.

	public AIEvasionTileInfo () {
		
	}

	public bool Contains(TileController tile) {
		return pathToDestination.Contains (tile);
	}	
}
