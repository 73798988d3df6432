/*
 * Tracks the drags in progress, one TileInputUnit per tile, for single-touch movement and
 * two-touch zoom. TileController's drag handlers feed it. The getters index the list directly, so
 * TouchValid or ZoomValid must be true before calling them.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TileInputUnit {
	public TileController tileController;
	public Vector2 dragBeginPosition;
	public Vector2 dragCurrentPosition;
}

public class TileInputManager : XMonoObject {
	[HideInInspector]
	public static TileInputManager Current;
	/// <summary>
	/// Entries are kept in the order drags were first reported, so entry 0 is the oldest active
	/// drag.
	/// </summary>
	private List<TileInputUnit> tileInputUnitList = new List<TileInputUnit>();

	#region XMonoBehaviour implementation
	protected override void OnAwake() {
		base.OnAwake();
		Current = this;
		TileInputUnitList_Reset();
	}

	protected override void OnUpdate() {
		base.OnUpdate();
	}
	#endregion

	public void TileInputUnitList_Reset() {
		tileInputUnitList = new List<TileInputUnit>();
	}

	//プレイヤーのドラックの始点にあるタイルか、配列にあるタイルを指定すると、対応配列を返す。
	TileInputUnit TileInputUnitList_Get(TileController tileController) {
		// When no unit exists for the tile, a new one with zero positions is appended, so this
		// lookup also registers the tile.
		foreach(TileInputUnit tileInputUnit in tileInputUnitList) {
			if(tileInputUnit.tileController == tileController) {
				return tileInputUnit;
			}
		}
		TileInputUnit unit = new TileInputUnit();
		unit.tileController = tileController;
		tileInputUnitList.Add(unit);
		return unit;
	}

	bool TileInputUnitList_Exists(TileController tileController) {
		foreach(TileInputUnit tileInputUnit in tileInputUnitList) {
			if(tileInputUnit.tileController == tileController) {
				return true;
			}
		}
		return false;
	}

	public void TileInputUnitList_Update(TileController tileController, Vector2 currentPosition) {
		TileInputUnit tileInputUnit;
		//タイルが配列に登録されていない場合、ドラッグの始点を記録する
		if(TileInputUnitList_Exists(tileController) == false) {
			// The existence check must come first because the Get call creates the entry; only a
			// new entry gets its start position set.
			tileInputUnit = TileInputUnitList_Get(tileController);
			tileInputUnit.dragBeginPosition = currentPosition;
		} else {
			tileInputUnit = TileInputUnitList_Get(tileController);
		}
		tileInputUnit.dragCurrentPosition = currentPosition;
	}

	public void TileInputUnitList_End(TileController tileController) {
		// Removes only the first match and returns immediately, so the foreach never continues
		// over the changed list.
		foreach(TileInputUnit tileInputUnit in tileInputUnitList) {
			if(tileInputUnit.tileController == tileController) {
				tileInputUnitList.Remove(tileInputUnit);
				return;
			}
		}
	}

	public bool TouchValid() {
		if(tileInputUnitList.Count >= 1) {
			return true;
		}
		return false;
	}

	public bool ZoomValid() {
		if(tileInputUnitList.Count >= 2) {
			return true;
		}
		return false;
	}

	public TileInputUnit TileInputUnitList_GetTouchUnit() {
		return tileInputUnitList[0];
	}

	public Vector2 TileInputUnitList_GetSingleTouchMovedDistance() {
		return tileInputUnitList[0].dragCurrentPosition - tileInputUnitList[0].dragBeginPosition;
	}

	public List<TileInputUnit> TileInputUnitList_GetZoomUnit() {
		return tileInputUnitList.Subset(0, 2);
	}

	public float TileInputUnitList_GetZoomBeginDistance() {
		List<TileInputUnit> tileInputUnitList = TileInputUnitList_GetZoomUnit();
		// sqrMagnitude gives a squared distance: offsets of 30 and 40 give 2500 rather than 50.
		// Compare it only with the other squared value.
		return (tileInputUnitList[1].dragBeginPosition - tileInputUnitList[0].dragBeginPosition).sqrMagnitude;
	}

	public float TileInputUnitList_GetZoomCurrentDistance() {
		List<TileInputUnit> tileInputUnitList = TileInputUnitList_GetZoomUnit();
		return (tileInputUnitList[1].dragCurrentPosition - tileInputUnitList[0].dragCurrentPosition).sqrMagnitude;
	}

	public int TileInputUnitList_Count() {
		return tileInputUnitList.Count;
	}
}
