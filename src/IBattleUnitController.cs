/*
 * Event listener told when a BattleUnitController finishes a move and when it finishes an attack.
 */
using UnityEngine;

public interface IBattleUnitController : IXEventListener {
		void IBattleUnitController_MoveFinished(BattleUnitController battleUnitController);
		void IBattleUnitController_AttackFinished(BattleUnitController battleUnitController);
}
