using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;
using static TurnTests;

/// <summary>
/// The rules the turn jobs rest on: an AI nation's whole turn, and the autosave written at Turn Over.
/// </summary>
public class TurnRulesTests : PlayerTest
{
	class Listener : IAIManager
	{
		public int finished;
		public void AIManagerFinished() { finished++; }
	}

	[Fact]
	public void AnAINationsTurnAttacksCapturesProducesAndTellsTheManagerOnce()
	{
		Start("ScenePlay");
		// Both sides get the human's infantry, so the attack scores above 0 whatever nations were drawn.
		BattleUnitController defender = Place(Human, 3, 2);
		TileController next = Tile(3, 2).linkedTileControllerList.First(t => t.tilePosition.y == 3);
		BattleUnitController attacker = Place(Enemy, next.tilePosition.x, next.tilePosition.y, Human.nationAttribute);
		BattleUnitController captor = Place(Enemy, 8, 0, Human.nationAttribute);
		var listener = new Listener();
		AIManager.Current.RegisterEventListener(listener);

		int funds = Enemy.funds + Enemy.IncomePerTurn();
		AIManager.Current.AIBegins();
		Type("wait 10");

		Assert.Equal(1, listener.finished);
		Assert.False(AIManager.Current.alive);
		Assert.InRange(defender.amount, 1, 9);
		Assert.InRange(attacker.amount, 1, 9);
		Assert.Contains(Tile(8, 0), Enemy.buildingList);
		Assert.Equal(TileResourceManager.TileType.TileBuildingCityColor01, Tile(8, 0).tileType);
		List<BattleUnitController> produced = Enemy.battleUnitList.Where(u => u != attacker && u != captor).ToList();
		Assert.NotEmpty(produced);
		Assert.All(produced, u => Assert.Contains(u.TileController(), Enemy.buildingList));
		Assert.Equal(funds - produced.Sum(u => u.attribute.price), Enemy.funds);
		Assert.All(Enemy.battleUnitList, u => Assert.True(u.turnOver));
	}

	/// <summary>Nations, their funds and buildings, the units and the tiles, as text.</summary>
	static List<string> State()
	{
		var state = NationManager.Current.nationControllerList.Select(n => string.Join(" ", n.nationIdentifier, n.nationAttribute.nationIdentifier,
			n.player, n.colorIdentifier, n.destroyed, n.funds, n.headQuarters.tileIdentifier, string.Join(",", n.buildingList.Select(b => b.tileIdentifier).OrderBy(i => i)))).ToList();
		state.AddRange(BattleUnitManager.Current.battleUnitControllerList.Select(u => string.Join(" ", u.nationIdentifier, u.attribute.identifier,
			u.amount, u.turnOver, u.tilePosition.x, u.tilePosition.y)).OrderBy(s => s));
		for (int y = 0; y < 8; y++) state.Add(string.Join(" ", Enumerable.Range(0, 10).Select(x => Tile(x, y).tileType)));
		return state;
	}

	[Fact]
	public void TheTurnOverAutosaveLoadsBackTheSameNationsFundsBuildingsAndUnits()
	{
		Start("ScenePlay");
		Human.CaptureBuilding(Tile(4, 4));
		Enemy.CaptureBuilding(Tile(0, 1));
		Enemy.funds = 1234;
		Place(Human, 3, 2).UpdateAmount(4);
		Place(Enemy, 0, 1).SetTurnOverState(true);
		Place(Enemy, 9, 5);
		List<string> saved = State();

		Type("click ButtonTurnOver", "wait 10");
		Assert.NotEqual(saved, State());
		XSingletonMonoObject<MapSettingManager>.Instance.playSource = MapSettingManager.PlaySource.LoadGame;
		SceneManager.LoadScene("ScenePlay");
		Type("wait 0.1");

		Assert.Equal(saved, State());
	}
}
