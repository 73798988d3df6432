/*
 * Represents one map tile as a UI Image, holding its grid position, tile type, road flag and
 * nation, and keeping its sprites and child overlays in step with those values. Tiles come from
 * the TileControllerGenerator pool. OnAwake finds the child images, and SetData or ReadFrom then
 * places the tile under the map's tile container. Neighbour lookups go through
 * MapController.Current on a six-neighbour grid whose rows alternate offsets, while the road
 * counts read linkedTileControllerList. SetTile, BuildRoad and RemoveRoad redraw this tile and
 * then each linked tile, because the linked tiles' sprites depend on this one.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//UI上に描かれるタイルの情報を管理するコンポーネント。必須コンポーネント＝UIのImage
public class TileController : XMonoObject, IXAStarNode, IBeginDragHandler, IDragHandler, IEndDragHandler, IXMemoryStream {

	//-----Version Update Text-----
	private int Version = 1;
	//-----Version Update Text-----

	//tileIdentifierは、mapTileControllerArray上でのインデックスと等しいという前提がある。圧縮・解凍時にも、この値は活用される。
	public int tileIdentifier;
	//tilePositionは、ワールド座標上でのX,Yの格子位置
	public XVector2Int tilePosition;
	//tileTypeは、どのタイルであるか。
	public TileResourceManager.TileType tileType;
	//roadは、この上に道があるかどうか
	public bool road;
	//nationIdentifierは国籍。国籍コントローラーが使うことになるはず
	public int nationIdentifier;
	//道を表示するためのイメージ
	public Image roadImage;
	//陸地越しを表現するためのイメージ
	public Image landBoundaryImageLeft;
	public Image landBoundaryImageRight;
	//linkedTileControllerはMapController.UpdateTileColorAndState()でデータが登録される。
	public List<TileController> linkedTileControllerList;
	//rectTransformはImageコンポーネントと同じGameObjectに乗っているRectTransformへの参照、Get専用プロパティ
	public RectTransform rectTransform {get; private set;}

	/// <summary>
	/// The ground or building sprite goes on this Image on the tile's own GameObject; the road and
	/// land-boundary overlays are separate child Images.
	/// </summary>
	public Image tileImage {get; private set;}

	//速度の問題でインスペクターではタイルを作らなくした
	public static TileController GenerateEmptyTileController() {
		// The caller still has to call SetData or ReadFrom to give the pooled tile a position and
		// sprite.
		return XSingletonMonoObject<TileControllerGenerator>.Instance.RequestEmptyTileController();
	}

	#region IXMemoryStream implementation
	/// <summary>
	/// Fields are written in a fixed order: version, identifier, position, type as int, road,
	/// nation. ReadFrom must read them back in exactly this order. linkedTileControllerList and
	/// image state are not written.
	/// </summary>
	public void WriteTo(XMemoryStream memoryStream) {
		//-----Writing Version-----
		memoryStream.Write(this.Version);
		//-----Writing Version-----

		memoryStream.Write(tileIdentifier);
		// The cast selects the IXMemoryStream overload so the position writes itself; ReadFrom
		// reads it back with ReadIXMemoryStreamInterface<XVector2Int>.
		memoryStream.Write((IXMemoryStream)tilePosition);
		// The enum is stored as its int value, so reordering TileType members changes what saved
		// data loads as.
		memoryStream.Write((int)tileType);
		memoryStream.Write(road);
		memoryStream.Write(nationIdentifier);
	}

	/// <summary>
	/// The version has to be consumed first so that the later reads line up with what WriteTo
	/// emitted.
	/// </summary>
	public void ReadFrom(XMemoryStream memoryStream) {
		//-----Reading Version-----
		int version = memoryStream.ReadInt();
		//-----Reading Version-----

		this.tileIdentifier = memoryStream.ReadInt();
		this.tilePosition = memoryStream.ReadIXMemoryStreamInterface<XVector2Int>();
		this.tileType = (TileResourceManager.TileType)memoryStream.ReadInt();
		this.road = memoryStream.ReadBool();
		this.nationIdentifier = memoryStream.ReadInt();

		// SetData uses tileImage and MapController.Current, so ReadFrom needs OnAwake to have run
		// and a map to be present.
		this.SetData(
			this.tilePosition,
			this.tileType,
			this.road,
			this.nationIdentifier
		);
	}
	#endregion
	#region XMonoBehaviour implementation
	/// <summary>
	/// Caches the RectTransform and Image and finds the three overlay children by the names
	/// TileControllerGenerator gives them. Renaming a child there breaks these lookups. The
	/// overlays start hidden.
	/// </summary>
	protected override void OnAwake() {
		base.OnAwake();
		/////Change form here.

		//DefineSceneAsDontDestroyOnLoad();とかすると、Map画面から自動で削除されないから注意

		rectTransform = GetComponent<RectTransform>();
		this.rectTransform.localScale = XVector2Helper.Create(1f);

		tileImage = GetComponent<Image>();
		roadImage = this.transform.FindChild ("Road").GetComponent<Image>();
		this.roadImage.enabled = false;

		landBoundaryImageLeft = this.transform.FindChild ("LandBoundaryLeft").GetComponent<Image>();
		this.landBoundaryImageLeft.enabled = false;
		landBoundaryImageRight = this.transform.FindChild ("LandBoundaryRight").GetComponent<Image>();
		this.landBoundaryImageRight.enabled = false;

		//Data Reset
		this.road = false;
		// Creating the list here means the loops over linkedTileControllerList never meet a null
		// list on a fresh tile.
		this.LinkedTileControllerList_Reset();

		/////To here.
	}
	#endregion

	/// <summary>
	/// Sets the sprite from tileSpriteArray indexed by the enum's int value. It then reparents the
	/// tile under the map's tile container and converts the grid position with
	/// MapController.TileWorldPosition.
	/// </summary>
	public void SetData(XVector2Int tilePosition, TileResourceManager.TileType tileType, bool road, int nationIdentifier) {

		this.tilePosition = tilePosition;
		this.tileType = tileType;
		this.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)tileType];
		//親子関係の設定はWorld Positionの設定より先にしなきゃだめなのか、anchoredPosition...
		this.AttachTo(MapController.Current.tileRectTransform);
		this.rectTransform.anchoredPosition = MapController.TileWorldPosition(this.tilePosition);
		// Scale is forced back to 1 after reparenting, so the tile keeps unit scale under the
		// container.
		this.rectTransform.localScale = XVector2Helper.Create(1f);
	}



	//////▼道路描写に関する諸要素▼//////
	public void LinkedTileControllerList_Reset() {
		// The list is replaced rather than cleared, so a reference taken earlier keeps its old
		// contents.
		linkedTileControllerList = new List<TileController>();
	}

	/// <summary>
	/// Null arguments are ignored, so the list never holds null and the loops over it need no null
	/// checks. A tile added twice is kept twice and counted twice.
	/// </summary>
	public void LinkedTileControllerList_Add(TileController tileController) {
		if(tileController == null) {
			return;
		}
		linkedTileControllerList.Add(tileController);
	}

	/// <summary>
	/// On an even row the upper-left neighbour is one column left; on an odd row it is in the same
	/// column. Example: (3,2) gives (2,3) and (3,3) gives (3,4). Callers here check the result for
	/// null.
	/// </summary>
	public TileController LinkedTileLeftTop() {
		if(tilePosition.y % 2 == 0) {
			return MapController.Current.GetTile(tilePosition.x - 1, tilePosition.y + 1);
		} else {
			return MapController.Current.GetTile(tilePosition.x, tilePosition.y + 1);
		}
	}

	/// <summary>
	/// Example: (3,2) gives (3,3) and (3,3) gives (4,4). Together with LinkedTileLeftTop, this puts
	/// each odd row half a tile to the right of the even rows.
	/// </summary>
	public TileController LinkedTileRightTop() {
		if(tilePosition.y % 2 == 0) {
			return MapController.Current.GetTile(tilePosition.x, tilePosition.y + 1);
		} else {
			return MapController.Current.GetTile(tilePosition.x + 1, tilePosition.y + 1);
		}
	}

	/// <summary>
	/// Same column rule as LinkedTileLeftTop, one row down: (3,2) gives (2,1) and (3,3) gives
	/// (3,2).
	/// </summary>
	public TileController LinkedTileLeftBottom() {
		if(tilePosition.y % 2 == 0) {
			return MapController.Current.GetTile(tilePosition.x - 1, tilePosition.y - 1);
		} else {
			return MapController.Current.GetTile(tilePosition.x, tilePosition.y - 1);
		}
	}

	/// <summary>
	/// Example: (3,2) gives (3,1) and (3,3) gives (4,2).
	/// </summary>
	public TileController LinkedTileRightBottom() {
		if(tilePosition.y % 2 == 0) {
			return MapController.Current.GetTile(tilePosition.x, tilePosition.y - 1);
		} else {
			return MapController.Current.GetTile(tilePosition.x + 1, tilePosition.y - 1);
		}
	}

	/// <summary>
	/// Neighbours in the same row need no parity adjustment.
	/// </summary>
	public TileController LinkedTileLeft() {
		return MapController.Current.GetTile(tilePosition.x - 1, tilePosition.y);
	}

	public TileController LinkedTileRight() {
		return MapController.Current.GetTile(tilePosition.x + 1, tilePosition.y);
	}

	/// <summary>
	/// A touch during which MapCamera recorded movement is treated as a camera drag, so only a
	/// still tap reaches MapController.OnTileClicked.
	/// </summary>
	public void OnClicked() {
		if(MapCamera.Current.movedInThisTouchProcess == false) {
			MapController.Current.OnTileClicked(this);
		}
	}

	//自分と、周囲のタイルの画像を更新する
	void UpdateRoadImage() {
		//道路ならば、敷いてあることを調査
		if(this.road) {
			//自分はonにする
			this.roadImage.enabled = true;
			//下敷きになるものが判定結果に寄与するべきであるが、ただマップの端の判定がめんどくさかったからこうした
			TileController left = this.LinkedTileLeft();
			// The positional neighbours pick the road's direction, while the counts below come
			// from linkedTileControllerList instead.
			TileController right = this.LinkedTileRight();
			TileController leftbottom = this.LinkedTileLeftBottom();
			TileController lefttop = this.LinkedTileLeftTop();
			TileController rightbottom = this.LinkedTileRightBottom();
			TileController righttop = this.LinkedTileRightTop();
			//接敵建物が過剰
			if(LinkedBuildingCount() + LinkedRoadCount() > 2) {
				roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Raod01Transparent];
			//接敵建物なし
			} else if(LinkedBuildingCount() + LinkedRoadCount() == 0) {
				// With no linked roads or buildings, the road defaults to the left-right piece.
				roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01LeftRightTransparent];
			//接敵建物1つ
			} else if(LinkedBuildingCount() + LinkedRoadCount() == 1) {
				// With one link, the pairs are tested in a fixed order: left/right, then
				// lower-left/upper-right, then upper-left/lower-right. The first pair containing a
				// connectable tile picks the sprite. IsRoadConnectable also accepts connectable
				// tile types, so such a tile can steer this choice.
				if((left != null && left.IsRoadConnectable()) || (right != null && right.IsRoadConnectable())) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01LeftRightTransparent];
				} else if(((leftbottom != null && leftbottom.IsRoadConnectable()) || (righttop != null && righttop.IsRoadConnectable()))) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01RightUpTransparent];
				} else if(((lefttop != null && lefttop.IsRoadConnectable()) || (rightbottom != null && rightbottom.IsRoadConnectable()))) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01UpLeftTransparent];
				} else {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Raod01Transparent];
				}
			//接敵建物2つ
			} else if(LinkedBuildingCount() + LinkedRoadCount() == 2) {
				// With two links, both tiles of a pair must connect. Upper-left plus lower-left
				// gives Raod02NarrowTransparent, and upper-right plus lower-right gives
				// Raod02WideTransparent. Any other pair, such as left plus upper-right, falls to
				// Raod01Transparent.
				if((left != null && left.IsRoadConnectable()) && (right != null && right.IsRoadConnectable())) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01LeftRightTransparent];
				} else if((leftbottom != null && leftbottom.IsRoadConnectable()) && (righttop != null && righttop.IsRoadConnectable())) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01RightUpTransparent];
				} else if((lefttop != null && lefttop.IsRoadConnectable()) && (rightbottom != null && rightbottom.IsRoadConnectable())) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Road01UpLeftTransparent];
				} else if((lefttop != null && lefttop.IsRoadConnectable()) && (leftbottom != null && leftbottom.IsRoadConnectable())) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Raod02NarrowTransparent];
				} else if((righttop != null && righttop.IsRoadConnectable()) && (rightbottom != null && rightbottom.IsRoadConnectable())) {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Raod02WideTransparent];
				} else {
					roadImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Raod01Transparent];
				}
			}
		//道路がないタイルであれば、
		}else{
			//卸した道路画像を消す
			this.roadImage.sprite = null;
			//自分はoffにする
			this.roadImage.enabled = false;
		}
	}

	//道の表示
	public void BuildRoad() {
		//roadを作る
		this.road = true;
		//道路の画像を変更する
		this.UpdateRoadImage();
		// The flag is set before redrawing because UpdateRoadImage and the neighbours'
		// LinkedRoadCount read it. Linked tiles are redrawn afterwards because this road changes
		// their counts.
		this.UpdateLinkedTileRoadImage();
	}

	/// <summary>
	/// Only tiles in linkedTileControllerList are redrawn; any other tile keeps its current road
	/// sprite.
	/// </summary>
	public void UpdateLinkedTileRoadImage() {
		foreach(TileController linkedTileController in this.linkedTileControllerList) {
			linkedTileController.UpdateRoadImage();
		}
	}

	public void UpdateBuildingSprite() {
		// The index TileResourceManager picks becomes the new tileType, so the stored type and the
		// shown sprite stay equal.
		this.tileType = (TileResourceManager.TileType)TileResourceManager.GetBuildingSpriteIndex(this);
		this.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)this.tileType];
	}

	public void UpdateBuildingSprite(int nationColorIdentifier) {
		this.tileType = (TileResourceManager.TileType)TileResourceManager.GetBuildingSpriteIndex(this, nationColorIdentifier);
		this.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)this.tileType];
	}

	//道の表示を消す
	public void RemoveRoad() {
		//道路がないようにする
		this.road = false;
		//道路の画像を変更する
		this.UpdateRoadImage();
		// As in BuildRoad, the flag changes first so that neighbours stop counting this tile as
		// road.
		this.UpdateLinkedTileRoadImage();
	}

	//接敵要素に道がある数 - World座標上で
	public int LinkedRoadCount() {
		int roadCount = 0;
		foreach(TileController linkedTileController in this.linkedTileControllerList) {
			if(linkedTileController.road) {
				roadCount++;
			}
		}
		return roadCount;
	}

	//接敵要素にある建物の一覧 - World座標上で
	public List<TileController> LinkedBuildingList() {
		// A new list is returned, so callers can change it without touching
		// linkedTileControllerList.
		List<TileController> buildingList = new List<TileController>();
		foreach(TileController linkedTileController in this.linkedTileControllerList) {
			if(linkedTileController.IsBuilding()) {
				buildingList.Add(linkedTileController);
			}
		}
		return buildingList;
	}

	//接敵要素に建物がある数 - World座標上で
	public int LinkedBuildingCount() {
		int buildingCount = 0;
		foreach(TileController linkedTileController in this.linkedTileControllerList) {
			if(linkedTileController.IsBuilding()) {
				buildingCount++;
			}
		}
		return buildingCount;
	}
	//////▲道路描写に関する諸要素▲//////

	public bool IsBuilding() {
		return TileResourceManager.IsBuilding(this.tileType);
	}

	public bool IsRoadConnectable() {
		// True for a tile carrying a road, or for a type TileResourceManager marks as connectable,
		// whatever the road flag.
		return this.road || TileResourceManager.IsRoadConnectable(this.tileType);
	}

	public bool IsWater() {
		return TileResourceManager.IsWater(this.tileType);
	}

	//選択中のタイルを選択中のTileTypeに変更したりする
	public void SetTile(TileResourceManager.TileType tileType) {
		//道路を建てるタイルならば
		if(TileResourceManager.IsRoad(tileType)) {
			//道路を建てている
			if(this.road) {
				// A road type toggles the road instead of changing tileType, so choosing road on a
				// road tile removes it.
				this.RemoveRoad();
			//道路を建てていない
			} else {
				this.BuildRoad();
			}
		} else {
			//変更データを自分と隣接タイルにセットしたら
			this.tileType = tileType;
			//タイルの更新
			this.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)this.tileType];
			//建物を直置きした場合は、その上にある道路を撤去
			if(TileResourceManager.IsBuilding(this.tileType)) {
				// Removing the road also redraws the linked tiles' roads.
				this.RemoveRoad();
			}
			// This runs even when RemoveRoad already ran, because the new type alone can change
			// whether neighbours count this tile as a building.
			this.UpdateLinkedTileRoadImage();

			//陸地境界線の表示
			this.ResetLandBoundary();
			// This tile's water sprite depends on its upper neighbours, and the linked tiles'
			// sprites may depend on this one, so both are redrawn.
			this.UpdateWaterWithLand();
			this.UpdateLinkedTileWiterWithLand();
		}
	}

	public void UpdateLinkedTileWiterWithLand() {
		foreach(TileController linkedTileController in this.linkedTileControllerList) {
			linkedTileController.UpdateWaterWithLand();
		}
	}

	/// <summary>
	/// Only water tiles are changed, and only the two upper neighbours are examined. Example: land
	/// above-left and water above-right gives LeftWaterWithRightWater.
	/// </summary>
	public void UpdateWaterWithLand(){
		if(IsWater()) {
			TileController lefttop, righttop;
			bool leftLand = false, rightLand = false;

			lefttop = this.LinkedTileLeftTop();
			righttop = this.LinkedTileRightTop();
			
			// leftLand and rightLand are true when the neighbour above on that side is land. A
			// missing neighbour at the map edge counts as water.
			if(lefttop != null && !lefttop.IsWater()) {
				leftLand = true;
			}
			if(righttop != null && !righttop.IsWater()) {
				rightLand = true;
			}
			if(leftLand && rightLand) {
				tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.LeftRightWaterWithLandRightWater];
			} else if (leftLand) {
				tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.LeftWaterWithRightWater];
			} else if (rightLand) {
				tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.RightWaterWithLeftWater];
			} else {
				tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.Water];
			}
		}
	}

	//陸地境界線を削除
	public void ResetLandBoundary() {

		// Both overlays are hidden first, so only the edge case matched below is shown.
		this.landBoundaryImageLeft.enabled = false;
		this.landBoundaryImageRight.enabled = false;

		if(tilePosition.y == 0) {
			//両方表示する
			this.landBoundaryImageLeft.enabled = true;
			// The bottom row shows both edges and takes precedence, so (0,0) gets both and not
			// only the left one.
			this.landBoundaryImageLeft.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.WaterWithLandBoundarySide];
			this.landBoundaryImageRight.enabled = true;
			this.landBoundaryImageRight.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.WaterWithLandBoundaryFront];
		} else if (tilePosition.x == 0 && tilePosition.y % 2 == 0) {
			//左表示
			this.landBoundaryImageLeft.enabled = true;
			// The left edge applies only to even rows and the right edge only to odd rows,
			// matching the odd-row shift. Example with width 10: (0,4) shows left, (9,5) shows
			// right, and (0,5) and (9,4) show none.
			this.landBoundaryImageLeft.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.WaterWithLandBoundarySide];
		} else if (tilePosition.x == MapController.Current.header.mapSize.width - 1 && tilePosition.y % 2 == 1) {
			//右表示
			this.landBoundaryImageRight.enabled = true;
			this.landBoundaryImageRight.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.WaterWithLandBoundaryFront];
		}
	}





	
	/// <summary>
	/// Callers must treat -1 as meaning no nation colour, since every non-building type returns it.
	/// </summary>
	public int GetNationColorIndex() {
		if(TileResourceManager.IsBuilding(this.tileType)) {
			return TileResourceManager.GetBuildingColorIndex(this);
		} else {
			return -1;
		}
	}

	//////▼敵の移動に関わる要素▼//////
	public List<IXAStarNode> LinkedNodeList() {
		// The A* edges are exactly the links MapController registered, exposed in a new list.
		List<IXAStarNode> linkedNodeList = new List<IXAStarNode>();
		foreach(TileController linkedTileController in this.linkedTileControllerList) {
			linkedNodeList.Add(linkedTileController);
		}
		return linkedNodeList;
	}

	//接敵要素にユニットがあったらそれをリスト化する
	public List<BattleUnitController> LinkedBattleUnitList() {
		// Units are found by tile; linked tiles without a unit are skipped, and the result follows
		// link order.
		List<BattleUnitController> battleUnitControllerList = new List<BattleUnitController>();
		foreach(TileController targetTileController in linkedTileControllerList) {
			BattleUnitController battleUnitController = BattleUnitManager.Current.GetBattleUnit(targetTileController);
			if(battleUnitController != null) {
				battleUnitControllerList.Add(battleUnitController);
			}
		}
		return battleUnitControllerList;
	}

	//繋がっているタイルの中で、敵国のBattleUnitの一覧
	public List<BattleUnitController> LinkedEnemyNationsBattleUnitList(int currentNationIdentifier) {
		List<BattleUnitController> battleUnitControllerList = LinkedBattleUnitList();
		List<BattleUnitController> enemyNationsBattleUnitControllerList = new List<BattleUnitController>();
		foreach(BattleUnitController battleUnitController in battleUnitControllerList) {
			// Each unit is compared with the argument, not with this tile's nationIdentifier.
			if(battleUnitController.nationIdentifier != currentNationIdentifier) {
				enemyNationsBattleUnitControllerList.Add(battleUnitController);
			}
		}
		return enemyNationsBattleUnitControllerList;
	}

	//繋がっているタイルの中で、敵国のBattleUnitが存在するか。
	public bool LinkedEnemyNationsBattleUnitExists(int currentNationIdentifier) {
		if(LinkedEnemyNationsBattleUnitList(currentNationIdentifier).Count > 0) {
			return true;
		} else {
			return false;
		}
	}

	public BattleUnitController GetBattleUnitController() {
		// Looks the unit up by grid position, whereas LinkedBattleUnitList looks units up by tile.
		return BattleUnitManager.Current.GetBattleUnit(this.tilePosition);
	}

	public void OnBeginDrag(PointerEventData eventData) {
		// Begin and move both forward the pointer keyed by this tile; TileInputManager treats the
		// first report as the drag start.
		TileInputManager.Current.TileInputUnitList_Update(this, eventData.position);
	}

	public void OnDrag(PointerEventData eventData) {
		TileInputManager.Current.TileInputUnitList_Update(this, eventData.position);
	}

	public void OnEndDrag(PointerEventData eventData) {
		// Dropping this tile's entry lowers the count that TouchValid and ZoomValid check.
		TileInputManager.Current.TileInputUnitList_End(this);
	}
	//////▲敵の移動に関わる要素▲//////

	public NationController GetNationController() {
		return NationManager.Current.GetNationController(this);
	}

	public bool IsHeadQuarters() {
		return TileResourceManager.IsHeadQuarters(this, true);
	}

	public override string ToString() {
		return string.Format ("[TileController at{0}]", tilePosition.ToString());
	}
}
