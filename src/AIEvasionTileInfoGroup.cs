/*
 * Keeps a list of paths, each keyed by its last tile; Contains reports whether a tile lies on any
 * stored path, and paths can be dropped by their destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIEvasionTileInfoGroup {

	private List<AIEvasionTileInfo> evasionTileInfoList;

	public AIEvasionTileInfoGroup () {
		evasionTileInfoList = new List<AIEvasionTileInfo>();
	}

	public void Reset() {
		evasionTileInfoList.Clear();
	}

	/// <summary>
	/// pathToDestination에 목적지를 포함한다.
	/// </summary>
	public void Add(List<TileController> pathToDestination) {
		AIEvasionTileInfo info = new AIEvasionTileInfo();
		info.destination = pathToDestination.LastItem();
		info.pathToDestination = pathToDestination;
		evasionTileInfoList.Add(info);
	}

	public void RemoveInfoWithDestination(TileController tileDestination) {
		for(int i=0;i<evasionTileInfoList.Count;i++) {
			if(evasionTileInfoList[i].destination == tileDestination) {
				evasionTileInfoList.RemoveAt(i);
				// Stepping back after RemoveAt stops the next entry from being skipped when
				// several paths share one destination.
				i--;
			}
		}
	}

	public bool Contains(TileController tile) {
	
		foreach(AIEvasionTileInfo info in evasionTileInfoList) {
			if(info.Contains(tile)) {
				return true;	
			}
		}

		return false;
	}
}
