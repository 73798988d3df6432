using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AIBattleUnitController : XMonoObject, IBattleUnitController ,IBattleUnitPathFinder ,ICaptureInfoCardManager ,IXAStar ,IXEventListener {

	#region inner enum

	//해당 BattleUnit이 할 행동들 정리,이 행동 끝낸후 넘겨줌
	public enum Goal {
		None,
		MoveToTarget,
		MoveAwayFromTarget,
		BlockingBuilding,
	}

	private enum State {
		Idle,
		Move,
		Attack,
	}

	#endregion
	
	public BattleUnitController battleUnitController;
	public TileController targetTile;
	public TileController targetCaptureBuilding;
	public List<TileController> evasionTileList;

	private bool waitingEvent;
	private TileController aStarBeginTile;	//MovePossible에서 beginTile점의 적아군정보는 무시

	private bool ignoreSameNationBattleUnit;
	private bool ignoreEnemyNationBattleUnit;

	private AIBattleUnitAttackEvaluation attackEvaluationInfo;
	private bool reserveCallEventMoveFinished;

	private List<TileController> enemyBuildingsSortedByMobilityIncludeEmptyBuildings;
	private List<TileController> enemyBuildingsSortedByMobilityExcludeEmptyBuildings;

	private BattleUnitAttributeConsumeMobility consumeMobility;


	public AIBattleUnitController.Goal goal { get; private set;}

	public bool MoveAwayRequested() {
		if(evasionTileList.Count > 0) {
			return true;
		}
		return false;
	}

	protected override void OnAwake () {
		base.OnAwake ();
		evasionTileList = new List<TileController>();
	}
	
	protected override void OnUpdate () {
		base.OnUpdate ();
		
		if(reserveCallEventMoveFinished) {
			reserveCallEventMoveFinished = false;
			IBattleUnitController_MoveFinished(battleUnitController);
		}
	}

	public IEnumerator Prepare() {
		evasionTileList.Clear();
		attackEvaluationInfo = null;
		reserveCallEventMoveFinished = false;
		consumeMobility = battleUnitController.attribute.consumeMobility;

		// Both building lists must be built before EnemyBuildingsSortedByMobility is called, since
		// that method reads them without checking for null.
		yield return StartCoroutine(EnemyBuildingsSortedByMobilityInitialize());
	}

	private IEnumerator EnemyBuildingsSortedByMobilityInitialize() {
		
		yield return StartCoroutine(EnemyBuildingsSortedByMobilityCoroutine(true,true,true,(List<TileController> value) => {
			enemyBuildingsSortedByMobilityIncludeEmptyBuildings = value;
		}));

		//비점령지 배제 리스트 생성
		enemyBuildingsSortedByMobilityExcludeEmptyBuildings = enemyBuildingsSortedByMobilityIncludeEmptyBuildings.Clone();
		
		int indexBuildingExcludeEmptyBuildings = 0;
		while(indexBuildingExcludeEmptyBuildings < enemyBuildingsSortedByMobilityExcludeEmptyBuildings.Count) {
			if(enemyBuildingsSortedByMobilityExcludeEmptyBuildings[indexBuildingExcludeEmptyBuildings].GetNationController() == null) {
				enemyBuildingsSortedByMobilityExcludeEmptyBuildings.RemoveAt(indexBuildingExcludeEmptyBuildings);
				// Step the index back after RemoveAt so the element that shifted into this slot is
				// checked on the next pass.
				indexBuildingExcludeEmptyBuildings--;
			}
			indexBuildingExcludeEmptyBuildings++;
		}
	}

	/// <summary>
	/// 현재 유닛 기준 적의 점령지리스트를 거리순으로 소팅
	/// sorting value= Cost
	/// </summary>
	public List<TileController> EnemyBuildingsSortedByMobility(bool includeEmptyBuildings) {
		
		List<TileController> list;	
		List<TileController> result = new List<TileController>();
		NationController userNation = battleUnitController.GetNationController();
		
		if(includeEmptyBuildings) {
			list = enemyBuildingsSortedByMobilityIncludeEmptyBuildings;
		}else {
			list = enemyBuildingsSortedByMobilityExcludeEmptyBuildings;
		}

		// Buildings captured by this unit's own nation after Prepare are filtered out here,
		// because the cached lists are not rebuilt during the turn.
		foreach(TileController building in list) {
			if(building.GetNationController() != userNation) {
				result.Add(building);
			}
		}

		return result;
	}

	/// <summary>
	/// 회피 타일 추가
	/// </summary>
	public void AddEvasionTile(TileController tileToEvasion) {
		evasionTileList.AddIfDoesNotContain(tileToEvasion);
	}

	/// <summary>
	/// 회피 타일 추가
	/// </summary>
	public void AddEvasionTile(List<TileController> tileListToEvasion) {
		evasionTileList.AddIfDoesNotContain(tileListToEvasion);	
	}

	/// <summary>
	/// 회피 타일 초기화
	/// </summary>
	public void ResetEvasionTile() {
		evasionTileList.Clear();
	}

	/// <summary>
	/// 현재 행동 설정
	/// </summary>
	private void SetGoal(AIBattleUnitController.Goal newGoal) {
		this.goal = newGoal;
	}

	/// <summary>
	/// 이동한 후 finalTarget에 도달 가능한 타일중에 가장 Cost가 낮은 타일 탐색.
	/// 현재 타일도 포함함.
	/// </summary>
	public TileController GetBestMoveTargetToReach(TileController finalTarget) {
		List<TileController> tileListMovePossible = battleUnitController.GetTileMovePossible();
		if(!tileListMovePossible.Contains(finalTarget)) {

			SortedList<int,TileController> sortedTileListToFinalTarget = new SortedList<int,TileController>(new XComparerInt());
			foreach(TileController tile in tileListMovePossible) {
				// SortedList throws on a duplicate key, so two tiles with equal cost to the target
				// will fail here unless XComparerInt never reports equality.
				sortedTileListToFinalTarget.Add(MobilityToReach(tile,finalTarget,true,true),tile);
			}
			// The current tile is added as well, so staying put wins when no reachable tile is
			// closer.
			sortedTileListToFinalTarget.Add(MobilityToReach(battleUnitController.TileController(),finalTarget,true,true),battleUnitController.TileController());

			// sortedCosts and sortedTiles are not read anywhere below.
			List<int> sortedCosts = sortedTileListToFinalTarget.KeysToList();
			List<TileController> sortedTiles = sortedTileListToFinalTarget.ValuesToList();

			// Index 0 holds the lowest cost, meaning the tile nearest the final target.
			return sortedTileListToFinalTarget.ValuesToList()[0];
		}else {
			return finalTarget;
		}
	}

	/// <summary>
	/// 이동 가능한 범위안 아무 타일로 이동
	/// </summary>
	public IEnumerator MoveRandom(bool withEvasionTile,System.Action<bool> callback) {
		List<TileController> movePossibleTileList = battleUnitController.GetTileMovePossible();
		if(withEvasionTile) {
			// Tiles marked for evasion are dropped, and if nothing is left the callback reports
			// false without moving.
			movePossibleTileList.Remove(evasionTileList);
		}
		if(movePossibleTileList.Count == 0) {
			callback.Invoke(false);
			yield break;
		}
		
		yield return StartCoroutine(MoveToTargetCoroutine(movePossibleTileList.GetRandomItem()));
		callback.Invoke(true);
	}

	/// <summary>
	/// 해당 적 공격
	/// </summary>
	public IEnumerator AttackEnemyCoroutine(AIBattleUnitAttackEvaluation evaluationInfo) {
		attackEvaluationInfo = evaluationInfo;
		// When already on the attack tile, attack straight away; otherwise the attack starts from
		// IBattleUnitController_MoveFinished once the move ends.
		if(battleUnitController.TileController() != evaluationInfo.attackTile) {
			yield return StartCoroutine(MoveToTargetCoroutine(evaluationInfo.attackTile));
		}else {
			// Clearing every listener before registering this one stops a previous listener from
			// also receiving AttackFinished.
			battleUnitController.RemoveEventListener();
			battleUnitController.RegisterEventListener(this);
			battleUnitController.Attack(evaluationInfo.defender);
		}
	}

	/// <summary>
	/// 현재 턴에 적 공격이 가능한 적의 타일로 이동
	/// </summary>
	private IEnumerator AttackEnemyAttackPossbleInCurrentTurn(bool withEvasionTile,System.Action<bool> callback) {
		List<TileController> movePossibleTileList = battleUnitController.GetTileAttackPossibleAfterMoveSource(true);
		if(withEvasionTile) {
			movePossibleTileList.Remove(evasionTileList);
		}
		if(movePossibleTileList.Count == 0) {
			callback.Invoke(false);
			yield break;
		}

		yield return StartCoroutine(MoveToTargetCoroutine(movePossibleTileList.GetRandomItem()));
		callback.Invoke(true);
	}
	
	/// <summary>
	/// 해당 타일 리스트를 유닛으로부터 가까운순으로 소팅
	/// </summary>
	public List<TileController> TileListSortedByDistance(List<TileController> tileList) {
		SortedList<int,TileController> sortedList = new SortedList<int,TileController>(new XComparerInt());
		foreach(TileController tile in tileList) {
			int mobilityToReach = MobilityToReach(tile,true,true);
			// Same duplicate-key rule as above: two tiles with equal travel cost collide in the
			// SortedList.
			sortedList.Add(mobilityToReach,tile);
		}

		return sortedList.ValuesToList();
	}

	/// <summary>
	/// 적부대 리스트를 이동순으로 소팅
	/// </summary>		
	public List<BattleUnitController> EnemyBattleUnitListSortedByDistance() {
		List<BattleUnitController> enemyBattleUnitList = battleUnitController.GetNationController().EnemyBattleUnitList();

		List<TileController> battleUnitMobilitySorted = TileListSortedByDistance(BattleUnitManager.BattleUnitsTileList(enemyBattleUnitList));
		return BattleUnitManager.BattleUnitListOfTiles(battleUnitMobilitySorted);
	}

	/// <summary>
	/// 대상까지 도달 하기 위한 이동력을 Cost로 계산한다.
	/// </summary>
	/// <returns>Cost</returns>
	public int MobilityToReach(TileController beginTile,TileController targetTile,bool ignoreSameNationBattleUnit,bool ignoreEnemyNationBattleUnit) {
		// These fields are read by MovePossible during FindPath, so they must be set before the
		// search; every later call overwrites them.
		this.ignoreSameNationBattleUnit = ignoreSameNationBattleUnit;
		this.ignoreEnemyNationBattleUnit = ignoreEnemyNationBattleUnit;

		this.aStarBeginTile = beginTile;
		// A limit of -1 appears to remove the mobility cap, unlike the path search below, which
		// passes the unit's mobility.
		XAStarPath path = XAStar.Instance.FindPath(this,beginTile,targetTile,-1);
		if(path == null) {
			// An unreachable target gets a large fixed cost so it sorts after every reachable one
			// instead of failing.
			return 100000;
		}
		return (int)path.cost;
	}


	/// <summary>
	/// 대상까지 도달 하기 위한 이동력을 Cost로 계산한다.
	/// </summary>
	/// <returns>Cost</returns>
	public int MobilityToReach(TileController targetTile,bool ignoreSameNationBattleUnit,bool ignoreEnemyNationBattleUnit) {
		return MobilityToReach(battleUnitController.TileController(),targetTile,ignoreSameNationBattleUnit,ignoreEnemyNationBattleUnit);
	}

	/// <summary>
	/// 대상의 target에 도달하기 위해 걸리는 턴 계산
	/// </summary>
	public int TurnCountToReach(TileController targetTile,bool ignoreSameNationBattleUnit,bool ignoreEnemyNationBattleUnit) {
		int mobilityToReach = MobilityToReach(targetTile,ignoreSameNationBattleUnit,ignoreEnemyNationBattleUnit);
		// Ceiling division: cost 7 with mobility 3 gives 2 full turns plus a remainder of 1, so 3
		// turns. Mobility 0 would divide by zero.
		int result = mobilityToReach / battleUnitController.attribute.mobility;
		//나머지있으면 +1
		if(mobilityToReach - result * battleUnitController.attribute.mobility > 0) {
			result += 1;
		}
		return result;
	}

	/// <summary>
	/// 대상타일까지 도달하는 경로를 agent의 mobility값에 맞춰 반영해 리턴한다.
	/// </summary>
	/// <returns>The path.</returns>
	public List<TileController> FindPathIgnoringSameNationsBattleUnit(TileController targetTile) {
		this.ignoreSameNationBattleUnit = true;
		this.ignoreEnemyNationBattleUnit = false;
		this.aStarBeginTile = battleUnitController.TileController();
		XAStarPath path = XAStar.Instance.FindPath(this,battleUnitController.TileController(),targetTile, battleUnitController.attribute.mobility);
		if(path == null) {
			return new List<TileController>();
		}
		return path.GetPathList<TileController>();
	}

	/// <summary>
	/// 대상 타일로 이동. The path search reports to FindPathFinished or FindPathFailed, and this ends
	/// once it has; IBattleUnitController_MoveFinished then runs once, after the walk, or at once
	/// when target is the unit's own tile or no path exists. Other units block the path.
	/// </summary>
	public IEnumerator MoveToTargetCoroutine(TileController target) {
		if(target == battleUnitController.TileController()) {
			IBattleUnitController_MoveFinished(battleUnitController);
			yield break;
		}

		waitingEvent = true;
		XSingleton<BattleUnitPathFinder>.Instance.FindPath(this,battleUnitController,target,false,false);
		while(waitingEvent) {
			yield return null;
		}
	}

	/// <summary>
	/// 적 건물 리스트를 이동력순으로 소팅해 callback에 넘긴다.
	/// The nation's EnemyBuildingList(includeEmptyBuildings), ordered by MobilityToReach from the
	/// unit's tile, nearest first. The whole list is sorted in one frame.
	/// </summary>
	public IEnumerator EnemyBuildingsSortedByMobilityCoroutine(bool includeEmptyBuildings,bool ignoreSameNationBattleUnit,bool ignoreEnemyNationBattleUnit,System.Action<List<TileController>> callback) {
		List<TileController> enemyBuildingList = battleUnitController.GetNationController().EnemyBuildingList(includeEmptyBuildings);

		// XComparerInt never reports equality, so equal costs do not collide in the SortedList; of
		// two buildings with equal cost, the later one in enemyBuildingList comes first.
		SortedList<int,TileController> sortedList = new SortedList<int,TileController>(new XComparerInt());
		foreach(TileController building in enemyBuildingList) {
			sortedList.Add(MobilityToReach(building,ignoreSameNationBattleUnit,ignoreEnemyNationBattleUnit),building);
		}

		callback.Invoke(sortedList.ValuesToList());
		yield break;
	}

	#region override

	public override string ToString() {
		return this.battleUnitController.ToString();
	}

	#endregion

	#region ICalculatedPathProcessor

	public void FindNodeListMovePossibleFinished(List<TileController> nodeList) {
		//do nothing
	}

	public void IBattleUnitController_MoveFinished(BattleUnitController battleUnitController) {
		this.battleUnitController.RemoveEventListener(this);

		#region 건설물 점령 처리
	
		// Capture takes priority: a unit that ends on a capturable tile captures it, and any
		// pending attack is skipped.
		if(this.battleUnitController.CapturePossibleCurrentTile()) {
			bool userLose = false;
			bool userBuilding = false;
			bool enemyHeadQuartersDestroyed = false;
			NationAttibute destroyedNationAttribute = null;
			
			//현 타일이 이동전 타일에 점령이 가능한 건물이 있고 다른유저 소유일떄 처리
			if(this.battleUnitController.TileController().GetNationController() != null) {
				if(this.battleUnitController.TileController().IsHeadQuarters()) {
					//본진이면 progressing 해야됨.
					if(this.battleUnitController.TileController().GetNationController().IsPlayerHuman()) {
						//유저 본진 점령
						userLose = true;
					}else {
						//적 본진 점령
						enemyHeadQuartersDestroyed = true;
						destroyedNationAttribute = this.battleUnitController.TileController().GetNationController().nationAttribute;
					}
				}else {
					//본진 아니면 모듈이므로 유닛 삭제 프로세싱
					if(this.battleUnitController.TileController().GetNationController().IsPlayerHuman()) {
						userBuilding = true;
					}
				}
			}
			
			//본진일수도 모듈일수도
			this.battleUnitController.GetNationController().CaptureBuilding(this.battleUnitController.TileController());
			
			targetCaptureBuilding = null;
			//유저 소유 본진,모델이 점령당하는경우 FieldTileState 변경 이후 연출 처리.
			if(userLose) {
				//유저가 본진을 적에게 점령당함. 카드 보여준다음 게임 끝낸다.
				CaptureInfoCardManager.Current.OpenLoseCard();
				// The early returns leave the unit's finish signal to
				// ICaptureInfoCardManager_Closed, so the turn only continues after the card is
				// closed.
				return;
			}else if (userBuilding) {
				//본진은 아니고
				//모듈(유닛생산건물)이 적에게 점령당함.
				CaptureInfoCardManager.Current.Open(this.battleUnitController.GetNationController().nationAttribute,"Enemy has captured your building!",this);
				return;
			}else if (enemyHeadQuartersDestroyed) {
				//적 본진 점령 당함.
				CaptureInfoCardManager.Current.Open(this.battleUnitController.GetNationController().nationAttribute,destroyedNationAttribute.nationName + " has been destoryed by enemy!",this);
				return;
			}
		
		}else {
			if(attackEvaluationInfo != null) {
				this.battleUnitController.RemoveEventListener();
				this.battleUnitController.RegisterEventListener(this);
				this.battleUnitController.Attack(attackEvaluationInfo.defender);
				return;
			}
		}

		#endregion
		
		// Reached when nothing was captured and no attack is pending, or when a capture involved
		// no human-owned tile.
		AIManager.Current.nationControllerProcessing.aiController.AIBattleUnitControllerFinished(this);
	}
	
	public void IBattleUnitController_AttackFinished(BattleUnitController battleUnitController) {
		battleUnitController.RemoveEventListener(this);

		// The defender counterattacks only if it is still alive, has units left, and can reach the
		// attacker. Its AttackFinished event returns here, and because the defender is not
		// this.battleUnitController, that second call ends the unit's turn instead of chaining
		// further counterattacks.
		if(battleUnitController == this.battleUnitController
		&& attackEvaluationInfo.defender.state != BattleUnitController.State.Dead
		&& attackEvaluationInfo.defender.amount > 0
		&& attackEvaluationInfo.defender.GetBattleUnitAttackPossible().Contains(battleUnitController)) {
			// Attack is called before the listener is re-registered, so the defender's finish
			// event must not fire synchronously inside Attack or it would be lost.
			attackEvaluationInfo.defender.Attack(this.battleUnitController);
			attackEvaluationInfo.defender.RemoveEventListener();
			attackEvaluationInfo.defender.RegisterEventListener(this);
		}else{
			AIManager.Current.nationControllerProcessing.aiController.AIBattleUnitControllerFinished(this);
		}
	}
	
	#endregion

	#region IAStarPathFindProcessor

	public void FindPathFinished(List<TileController> pathList) {
		waitingEvent = false;
		battleUnitController.RemoveEventListener();
		battleUnitController.RegisterEventListener(this);
		battleUnitController.Move (pathList);
	}
	
	public void FindPathFailed() {
		// With no path the unit stays where it is, and the move-finished handling runs once, at
		// once.
		waitingEvent = false;
		IBattleUnitController_MoveFinished(battleUnitController);
	}
	
	public bool MovePossible(IXAStarNode nodeFrom, IXAStarNode nodeTo){
		TileController tileFrom = (TileController)nodeFrom;
		TileController tileTo = (TileController)nodeTo;

		//canMove에서 유닛의 지형타입에 지형비용이 마이너스 값이면 이동을 불가 처리 시킨다.
		if(this.battleUnitController.attribute.consumeMobility.GetValue(BattleFieldTile.BattleFieldTileType(tileTo)) < 0){
			return false;
		}

		BattleUnitController battleUnitControllerOnTile = tileTo.GetBattleUnitController();
		if(battleUnitControllerOnTile != null) {
			//AI가 무시해야 되는 유닛 종류에 따른 예외처리
			if((!ignoreSameNationBattleUnit && battleUnitControllerOnTile.nationIdentifier == this.battleUnitController.nationIdentifier)
			|| (!ignoreEnemyNationBattleUnit && battleUnitControllerOnTile.nationIdentifier != this.battleUnitController.nationIdentifier) ) {
				return false;
			}
		}

		
		// Units stop next to an enemy: no path may continue out of a tile adjacent to an enemy,
		// except the start tile, which the unit may already be standing on.
		if(!ignoreEnemyNationBattleUnit && tileFrom != aStarBeginTile && tileFrom.LinkedEnemyNationsBattleUnitExists(this.battleUnitController.nationIdentifier)) {
			return false;
		}
		
		return true;
	}
	
	public float HeuristicValue(IXAStarNode nodeFrom, IXAStarNode nodeTo){
		TileController tileFrom = (TileController)nodeFrom;
		TileController tileTo = (TileController)nodeTo;
		
		// The Manhattan distance never overestimates the cost as long as every enterable tile
		// costs at least 1.
		double dist = System.Math.Abs (tileTo.tilePosition.x - tileFrom.tilePosition.x) + System.Math.Abs (tileTo.tilePosition.y - tileFrom.tilePosition.y);
		
		return (float)dist;
	}
	
	public float Cost(IXAStarNode nodeFrom, IXAStarNode nodeTo) {
		TileController tileTo = (TileController)nodeTo;
		//지형에 따른 mobility요구조건이 다르다면 적용
		return consumeMobility.GetValue(BattleFieldTile.BattleFieldTileType(tileTo));
	}
	
	#endregion	
	
	#region ICaptureInfoCardManager
	
	public void ICaptureInfoCardManager_Closed () {
		AIManager.Current.nationControllerProcessing.aiController.AIBattleUnitControllerFinished(this);
	}
	
	#endregion
}
