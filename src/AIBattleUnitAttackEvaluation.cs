/*
 * Holds one candidate attack: the attacker, the tile it would strike from and the defender, with a
 * score from the attacker's EvaulateAttackResult.
 */
using UnityEngine;

public class AIBattleUnitAttackEvaluation {

	public AIBattleUnitAttackEvaluation(BattleUnitController attacker,TileController attackTile,BattleUnitController defender) {
		this.attacker = attacker;
		this.attackTile = attackTile;
		this.defender = defender;
		// The score is computed only here and is not updated later.
		this.evaluation = attacker.EvaulateAttackResult(attackTile,defender,true);
	}

	#region data type

	public BattleUnitController attacker { get; private set; }
	public TileController attackTile { get; private set; }
	public BattleUnitController defender { get; private set; }
	public float evaluation { get; private set; }

	#endregion
	
}
