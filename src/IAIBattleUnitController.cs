/*
 * Callback through which an AIBattleUnitController reports to its owner that it has finished.
 */
using UnityEngine;


public interface IAIBattleUnitController {
		void AIBattleUnitControllerFinished(AIBattleUnitController aiBattleUnitController);
}
