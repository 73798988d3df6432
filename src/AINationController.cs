using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 한 AI nation의 턴 진행. AIManager starts AIBegins; the units act one at a time (the path finders
/// are singletons with per-call state), then the empty buildings produce, and the owner is told
/// once through IAINationControllerFinished.
/// </summary>
public class AINationController : XMonoObject, IAIBattleUnitController {

	public NationController nationController;

	private AIBattleUnitController battleUnitProcessing;
	private bool battleUnitFinished;

	public IEnumerator AIBegins(IAINationController owner) {
		// A destroyed nation, or one without buildings, has no turn.
		if(nationController.destroyed || !nationController.IsAlive()) {
			owner.IAINationControllerFinished(this);
			yield break;
		}

		//수입, 유닛 준비
		nationController.PrepareTurn(true,true);

		// A copy is walked, because a unit killed by a counter-attack leaves battleUnitList.
		List<BattleUnitController> battleUnitList = nationController.battleUnitList.Clone();
		foreach(BattleUnitController battleUnit in battleUnitList) {
			if(!nationController.battleUnitList.Contains(battleUnit) || battleUnit.state == BattleUnitController.State.Dead) {
				continue;
			}
			yield return StartCoroutine(BattleUnitTurn(battleUnit));
		}

		ProduceBattleUnits();

		owner.IAINationControllerFinished(this);
	}

	/// <summary>
	/// One unit's action: the best attack possible this turn, else (for a unit that captures) a move
	/// toward the nearest enemy or neutral building, else a move toward the nearest enemy unit, else
	/// it stays. Ends when the unit has reported through AIBattleUnitControllerFinished.
	/// </summary>
	private IEnumerator BattleUnitTurn(BattleUnitController battleUnit) {
		AIBattleUnitController aiController = battleUnit.aiController;
		yield return aiController.StartCoroutine(aiController.Prepare());

		// Set before the action starts, since staying on the own tile reports at once.
		battleUnitProcessing = aiController;
		battleUnitFinished = false;

		AIBattleUnitAttackEvaluation attackEvaluation = BestAttackEvaluation(battleUnit);
		if(attackEvaluation != null) {
			aiController.StartCoroutine(aiController.AttackEnemyCoroutine(attackEvaluation));
		}else {
			// Staying is a move to the own tile, which also captures a building the unit stands on.
			aiController.StartCoroutine(aiController.MoveToTargetCoroutine(MoveTarget(battleUnit)));
		}

		while(!battleUnitFinished) {
			yield return null;
		}

		battleUnitProcessing = null;
		// A unit that has acted is shown as turned over, as the human's units are.
		battleUnit.SetTurnOverState(true);
	}

	/// <summary>
	/// The attack with the highest evaluation above 0 over every tile the unit can attack from this
	/// turn and every enemy in range of it; on equal evaluations the first found wins, so the
	/// current tile before a move. Null when no attack scores above 0.
	/// </summary>
	private AIBattleUnitAttackEvaluation BestAttackEvaluation(BattleUnitController battleUnit) {
		AIBattleUnitAttackEvaluation bestEvaluation = null;

		foreach(TileController attackTile in battleUnit.GetTileAttackPossibleAfterMoveSource(true)) {
			List<BattleUnitController> defenderList = nationController.GetEnemyBattleUnits(battleUnit.GetTileAttackPossibleDestination(attackTile,true));
			foreach(BattleUnitController defender in defenderList) {
				AIBattleUnitAttackEvaluation evaluation = new AIBattleUnitAttackEvaluation(battleUnit,attackTile,defender);
				if(evaluation.evaluation > 0.0f && (bestEvaluation == null || evaluation.evaluation > bestEvaluation.evaluation)) {
					bestEvaluation = evaluation;
				}
			}
		}

		return bestEvaluation;
	}

	/// <summary>
	/// The tile to move to when no attack is taken. The building move is taken when it brings the
	/// unit closer, or when the unit already stands on that building; otherwise the unit heads for
	/// the nearest enemy unit; with neither a unit that can't capture moves off an enemy or neutral
	/// building it stands on, and any other it stays on its own tile.
	/// </summary>
	private TileController MoveTarget(BattleUnitController battleUnit) {
		AIBattleUnitController aiController = battleUnit.aiController;
		TileController currentTile = battleUnit.TileController();

		if(battleUnit.CaptureBuildingPossible()) {
			List<TileController> buildingList = aiController.EnemyBuildingsSortedByMobility(true);
			if(buildingList.Count > 0) {
				TileController building = buildingList.FirstItem();
				TileController moveTarget = aiController.GetBestMoveTargetToReach(building);
				if(building == currentTile || moveTarget != currentTile) {
					return moveTarget;
				}
			}
		}

		List<BattleUnitController> enemyBattleUnitList = aiController.EnemyBattleUnitListSortedByDistance();
		if(enemyBattleUnitList.Count > 0) {
			return aiController.GetBestMoveTargetToReach(enemyBattleUnitList.FirstItem().TileController());
		}

		// A unit that can't capture leaves an enemy or neutral building free for the ones that can.
		if(!battleUnit.CaptureBuildingPossible() && currentTile.IsBuilding() && currentTile.nationIdentifier != battleUnit.nationIdentifier) {
			List<TileController> tileListMovePossible = battleUnit.GetTileMovePossible();
			if(tileListMovePossible.Count > 0) {
				return tileListMovePossible.FirstItem();
			}
		}

		return currentTile;
	}

	/// <summary>
	/// Each building of the nation that holds no unit produces one unit while funds allow: the first
	/// unit, in the nation's data order, that the building can produce and the funds pay for.
	/// </summary>
	private void ProduceBattleUnits() {
		foreach(TileController building in nationController.buildingList) {
			if(building.GetBattleUnitController() != null) {
				continue;
			}

			List<BattleUnitAttribute> attributeList = nationController.BattleUnitAttrobutesProducePossible(building.tileType,true,nationController.funds);
			if(attributeList.Count == 0) {
				continue;
			}

			nationController.ProduceBattleUnit(building,attributeList.FirstItem(),true);
		}
	}

	#region IAIBattleUnitController

	/// <summary>
	/// Only the unit being processed can finish the wait; any other report is ignored.
	/// </summary>
	public void AIBattleUnitControllerFinished(AIBattleUnitController aiBattleUnitController) {
		if(aiBattleUnitController == battleUnitProcessing) {
			battleUnitFinished = true;
		}
	}

	#endregion
}
