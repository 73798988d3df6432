using System.Collections.Generic;
using System.Linq;
using Xunit;
using T = TileResourceManager.TileType;

/// <summary>
/// The rules the play jobs rest on: move and attack range and counter-attack, in the play
/// scene as the player builds it, with units of known attributes placed through the game's calls.
/// </summary>
public class PlayRulesTests : PlayerTest
{
	/// <summary>Infantry-like: 3 mobility, grass 1, forest 2, mountain 3, water impassable; attack 5 on every type.</summary>
	static BattleUnitAttribute Attribute(int attackRange)
	{
		var attribute = new BattleUnitAttribute { unitName = "Test", mobility = 3, attackRange = attackRange, maxUnitAmount = 10 };
		// Building, Road, Water, Swamp, Desert, Wasteland, Plain, Grass, Forest, Hill, Mountain
		attribute.consumeMobility.valueArray = new[] { 1, 1, -1, 2, 2, 1, 1, 1, 2, 2, 3 };
		for (int i = 0; i < attribute.attack.valueArray.Length; i++) attribute.attack.valueArray[i] = 5;
		return attribute;
	}

	static BattleUnitController Place(NationController nation, int x, int y, int attackRange = 1)
	{
		BattleUnitController unit = nation.ProduceBattleUnit(Tile(x, y), Attribute(attackRange), false);
		unit.SetTurnOverState(false);
		return unit;
	}

	static HashSet<(int, int)> Positions(IEnumerable<TileController> tiles)
	{
		return tiles.Select(t => (t.tilePosition.x, t.tilePosition.y)).ToHashSet();
	}

	/// <summary>
	/// Replaces the loaded map with a 5x5 one through MapController's own calls; rows are given top
	/// (y = 4) first, odd rows sit half a tile to the right: G grass, F forest, M mountain, W water.
	/// </summary>
	static void SmallMap()
	{
		string[] rows = { "GGGGG", "GMGGG", "GFGGG", "GWGGG", "GGGGG" };
		var types = new Dictionary<char, T> { ['G'] = T.TileGrass, ['F'] = T.TileForest, ['M'] = T.TileMountain, ['W'] = T.TileWater };
		MapController.Current.Reset(5, 5);
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				MapController.Current.AddTile(new XVector2Int(x, y), types[rows[4 - y][x]], false, -1);
		MapController.Current.FinalizeMapGeneration();
	}

	[Fact]
	public void MoveRangeSpendsTerrainCostAvoidsWaterAndUnitsAndStopsNextToAnEnemy()
	{
		Start("ScenePlay");
		SmallMap();
		BattleUnitController unit = Place(Human, 2, 2);
		Place(Human, 3, 2);
		Place(Enemy, 2, 4);

		List<TileController> reach = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible(unit, false, false);

		// Not reached: (1,1) water and (0,0) behind it, (3,2) own unit and (4,3),(4,4) behind it,
		// (2,4) the enemy, (3,3),(3,4) past (2,3) where the enemy stops the unit, (0,4),(1,4) past
		// the mountain and forest.
		var expected = new HashSet<(int, int)> { (0, 1), (0, 2), (0, 3), (1, 0), (1, 2), (1, 3), (2, 0), (2, 1), (2, 3), (3, 0), (3, 1), (4, 0), (4, 1), (4, 2) };
		Assert.Equal(expected, Positions(reach));
		Assert.Equal(expected.Count, reach.Count);
	}

	[Fact]
	public void AttackRangeCoversOneToRangeStepsOverWaterAndUnitsButNotTheOwnTile()
	{
		Start("ScenePlay");
		SmallMap();
		BattleUnitController near = Place(Human, 2, 2);
		BattleUnitController far = Place(Human, 3, 2, 2);
		var finder = XSingleton<BattleUnitAttackPossibleTileFinder>.Instance;

		Assert.Equal(new HashSet<(int, int)> { (1, 2), (3, 2), (1, 1), (2, 1), (1, 3), (2, 3) }, Positions(finder.FindTileAttackPossible(near)));
		Assert.Equal(new HashSet<(int, int)> { (1, 0), (0, 1) }, Positions(finder.FindTileAttackPossible(near, Tile(0, 0))));

		// Range 2 from (3,2): two rings, cut by the map's right edge; the own tile is left out.
		List<TileController> rings = finder.FindTileAttackPossible(far);
		Assert.Equal(new HashSet<(int, int)> { (1, 1), (1, 2), (1, 3), (2, 0), (2, 1), (2, 2), (2, 3), (2, 4), (3, 0), (3, 1), (3, 3), (3, 4),
			(4, 0), (4, 1), (4, 2), (4, 3), (4, 4) }, Positions(rings));
		Assert.Equal(17, rings.Count);
		Assert.NotSame(rings, finder.FindTileAttackPossible(far));
	}

	/// <summary>
	/// testMap: the defender stands on the road at (3,3); (3,2) is next to it, (3,1) two steps away.
	/// Damage is 5 x amount / 10 with no defence, so 10 deals 5.
	/// </summary>
	[Theory]
	[InlineData(3, 2, 1, 5, 0, 10)]  // destroyed: no strike back
	[InlineData(3, 1, 2, 10, 5, 10)] // survives out of its reach: no strike back
	public void ADefenderStrikesBackOnlyWhenItSurvivesAndReachesTheAttacker(int x, int y, int range, int defenderAmount, int defenderLeft, int attackerLeft)
	{
		Start("ScenePlay");
		BattleUnitController attacker = Place(Human, x, y, range);
		BattleUnitController defender = Place(Enemy, 3, 3);
		defender.UpdateAmount(defenderAmount);

		Type("tile " + x + " " + y, "tile 3 3", "wait 3");

		Assert.Equal(defenderLeft, defender.amount);
		Assert.Equal(defenderLeft > 0, BattleUnitManager.Current.battleUnitControllerList.Contains(defender));
		Assert.Equal(attackerLeft, attacker.amount);
		Assert.True(attacker.turnOver);
		Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());
	}
}
