/*
 * Pools tile GameObjects so the map takes ready-built tiles instead of building a UI hierarchy for
 * each one. While the empty and used lists together hold fewer than 900 tiles, each frame builds
 * four more and parks them as empty. RequestEmptyTileController hands out an empty tile, or builds
 * one immediately when none is left. ReturnUsedTileController parks a tile back under the
 * generator with its road and overlay state cleared.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TileControllerGenerator : XSingletonMonoObject<TileControllerGenerator> {

	private List<TileController> tileControllerListEmpty;
	private List<TileController> tileControllerListUsed;

	protected override void OnAwake() {
		base.OnAwake();
		tileControllerListEmpty = new List<TileController>();
		tileControllerListUsed = new List<TileController>();
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		// At four per frame, growing from zero to 900 takes 225 frames.
		if(tileControllerListEmpty.Count + tileControllerListUsed.Count < 900) {
			for(int i = 0; i < 4; i++) {
				// New tiles go through ReturnUsedTileController so they get the same parking and
				// reset as returned tiles.
				this.ReturnUsedTileController(GenerateEmptyTileController());
			}
		}
	}

	public TileController RequestEmptyTileController() {
		TileController tileController = null;
		if(tileControllerListEmpty.Count > 0) {
			// The count check guarantees FirstItem and RemoveFirstItem never see an empty list.
			tileController = tileControllerListEmpty.FirstItem();
			tileControllerListEmpty.RemoveFirstItem();
			tileControllerListUsed.Add(tileController);
		} else {
			tileController = GenerateEmptyTileController();
		}
		return tileController;
	}

	/// <summary>
	/// Resets only the road, overlays and links; tileType, sprite and position stay until SetData
	/// or ReadFrom overwrites them.
	/// </summary>
	public void ReturnUsedTileController(TileController tileController) {
		tileControllerListEmpty.Add(tileController);
		tileControllerListUsed.Remove(tileController);
		tileController.AttachTo(this.transform);
		tileController.name = "TileEmpty";
		tileController.roadImage.enabled = false;
		tileController.landBoundaryImageLeft.enabled = false;
		tileController.landBoundaryImageRight.enabled = false;
		tileController.road = false;
		tileController.LinkedTileControllerList_Reset();
	}

	public void ReturnUsedTileController(List<TileController> tileControllerList) {
		foreach(TileController tileController in tileControllerList) {
			this.ReturnUsedTileController(tileController);
		}
	}

	/// <summary>
	/// The children are created and named before TileController is added, so its OnAwake can find
	/// them by name.
	/// </summary>
	private TileController GenerateEmptyTileController() {

		GameObject tileControllerGameObject = new GameObject();
		RectTransform tileControllerRectTransform = tileControllerGameObject.AddComponent<RectTransform>();
		Image tileControllerImage = tileControllerGameObject.AddComponent<Image>();
		
		//tileControllerRectTransformは、セクションの中のタイルを描画するための情報を潜ませる箱。Map全体座標系に対して、左下の座標に設置する。Pivotも左下。
		//子オブジェクトの設置のためには、auto-resize向けの機能を使う必要がある
		tileControllerRectTransform.anchorMin = XVector2Helper.Create(0f);
		tileControllerRectTransform.anchorMax = XVector2Helper.Create(0f);
		tileControllerRectTransform.pivot = XVector2Helper.Create(0f);
		tileControllerRectTransform.sizeDelta = XVector2Helper.Create(52f);
		tileControllerRectTransform.anchoredPosition = XVector2Helper.Create(0f);
	
		//●Road表示用
		GameObject roadGameObject = new GameObject();
		RectTransform roadRectTransform = roadGameObject.AddComponent<RectTransform>();
		Image roadImage = roadGameObject.AddComponent<Image>();
		roadRectTransform.AttachTo(tileControllerRectTransform);
		roadRectTransform.offsetMin = XVector2Helper.Create(0);
		roadRectTransform.offsetMax = XVector2Helper.Create(0);
		roadRectTransform.anchorMin = new Vector2(0f, 0f);
		roadRectTransform.anchorMax = new Vector2(1f, 1f);
		roadRectTransform.pivot = new Vector2(0.5f, 0.5f);
		roadRectTransform.localScale = XVector2Helper.Create(1f);
		roadGameObject.name = "Road";

		//●陸地との境界線表示用 Left
		GameObject landBoundaryLeftGameObject = new GameObject();
		RectTransform landBoundaryLeftRectTransform = landBoundaryLeftGameObject.AddComponent<RectTransform>();
		Image landBoundaryLeftImage = landBoundaryLeftGameObject.AddComponent<Image>();
		landBoundaryLeftRectTransform.AttachTo(tileControllerRectTransform);
		landBoundaryLeftRectTransform.anchorMin = new Vector2(0f, 0f);
		landBoundaryLeftRectTransform.anchorMax = new Vector2(1f, 1f);
		landBoundaryLeftRectTransform.pivot = new Vector2(0.5f, 0.5f);
		// Equal offsetMin and offsetMax keep the parent's size and shift the overlay. -52 / 2 is
		// integer division giving -26, and -52 * 1.5 / 2 is -39, so the overlay sits 26 left of
		// and 39 below the tile.
		landBoundaryLeftRectTransform.offsetMin = XVector2Helper.Create ((float)(- 52 / 2), (float)(- 52 * 1.5 / 2));
		landBoundaryLeftRectTransform.offsetMax = XVector2Helper.Create ((float)(- 52 / 2), (float)(- 52 * 1.5 / 2));
		landBoundaryLeftRectTransform.localScale = XVector2Helper.Create(1f);
		landBoundaryLeftGameObject.name = "LandBoundaryLeft";

		//●陸地との境界線表示用 Right
		GameObject landBoundaryRightGameObject = new GameObject();
		RectTransform landBoundaryRightRectTransform = landBoundaryRightGameObject.AddComponent<RectTransform>();
		Image landBoundaryRightImage = landBoundaryRightGameObject.AddComponent<Image>();
		landBoundaryRightRectTransform.AttachTo(tileControllerRectTransform);
		landBoundaryRightRectTransform.anchorMin = new Vector2(0f, 0f);
		landBoundaryRightRectTransform.anchorMax = new Vector2(1f, 1f);
		landBoundaryRightRectTransform.pivot = new Vector2(0.5f, 0.5f);
		// Same shift as the left overlay but +26 horizontally, so this one sits 26 right of and 39
		// below the tile.
		landBoundaryRightRectTransform.offsetMin = XVector2Helper.Create ((float)(52 / 2), (float)(- 52 * 1.5 / 2));
		landBoundaryRightRectTransform.offsetMax = XVector2Helper.Create ((float)(52 / 2), (float)(- 52 * 1.5 / 2));
		landBoundaryRightRectTransform.localScale = XVector2Helper.Create(1f);
		landBoundaryRightGameObject.name = "LandBoundaryRight";

		//TileControllerは基本データのサンプル
		TileController tileController = tileControllerGameObject.AddComponent<TileController>();
		//GameObject tileControllerGameObject + 付属の基本Componentを配置し終わったら、sizeDalta + Buttonなどの本体の要素を設定

		//●ImageをButtonに差し替え、タッチ判定として使用。
		Button tileControllerButton = tileControllerGameObject.AddComponent<Button>();
		// The tile's own Image serves as the touch target, and a click runs OnClicked on this
		// tile.
		tileControllerButton.targetGraphic = tileControllerImage;
		tileControllerButton.onClick.AddListener(tileController.OnClicked);

		//クリック時の処理はTileController#OnClicked()に記載
		return tileController;
	}


}
