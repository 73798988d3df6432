/*
 * Checks the game's tile and battle rules against small hand-built cases: how building tiles carry
 * a kind and a colour, which types count as headquarters or water, how terrain lowers damage, and
 * at which building kinds a unit can be produced. Tiles come from the tile controller generator's
 * singleton with only their type and road flag set, and units get just the attack, defence and
 * terrain-defence entries each case needs.
 */
using UnityEngine;
using Xunit;
using T = TileResourceManager.TileType;

public class GameRulesTests : EngineTest
{
	static TileController Tile(T type, bool road = false)
	{
		TileController tile = XSingletonMonoObject<TileControllerGenerator>.Instance.RequestEmptyTileController();
		tile.tileType = type;
		tile.road = road;
		return tile;
	}

	[Fact]
	public void BuildingColourAndKindRules()
	{
		TileController tile = Tile(T.TileBuildingCityColor02);

		Assert.True(TileResourceManager.IsBuilding(tile));
		Assert.Equal(2, TileResourceManager.GetBuildingColorIndex(tile));
		Assert.Equal((int)T.TileBuildingCity, TileResourceManager.GetBuildingTileType(tile));
		// Whatever colour the tile has, asking for colour 1 gives the city kind in colour 1;
		// colour -1 below gives the uncoloured kind back.
		Assert.Equal((int)T.TileBuildingCityColor01, TileResourceManager.GetBuildingSpriteIndex(tile, 1));
		Assert.Equal(T.TileBuildingCityColor01, TileResourceManager.GetBuildingTileType(T.TileBuildingCity, 1));
		Assert.Equal(T.TileBuildingCity, TileResourceManager.GetBuildingTileType(T.TileBuildingCityColor01, -1));
	}

	[Fact]
	public void TerrainIsNoBuildingAndOnlyColouredHeadquartersCountUnlessNeutralIsAsked()
	{
		Assert.False(TileResourceManager.IsBuilding(T.TileForest));
		Assert.Equal(-1, TileResourceManager.GetBuildingColorIndex(Tile(T.TileForest)));
		Assert.True(TileResourceManager.IsHeadQuarters(T.TileBuildingHeadQuartersColor03, false));
		Assert.False(TileResourceManager.IsHeadQuarters(T.TileBuildingHeadQuarters, false));
		Assert.True(TileResourceManager.IsHeadQuarters(T.TileBuildingHeadQuarters, true));
		Assert.False(TileResourceManager.IsHeadQuarters(T.TileBuildingCityColor00, true));
		Assert.True(TileResourceManager.IsWater(T.TileWaterWithLandLeftTop));
		Assert.False(TileResourceManager.IsWater(T.TileSwamp));
	}

	static BattleUnitAttribute Unit(BattleUnitAttribute.Type type, int attackOnInfantry, int defense, int forestDefense)
	{
		// Only the attack on infantry and the forest defence bonus are filled in, so any other
		// attack entry stays 0.
		var unit = new BattleUnitAttribute { type = type, defense = defense, maxUnitAmount = 10 };
		unit.attack.valueArray[(int)BattleUnitAttribute.Type.Infantry] = attackOnInfantry;
		unit.additionalDefense.valueArray[(int)BattleFieldTile.Type.Forest] = forestDefense;
		return unit;
	}

	[Fact]
	public void DamageFallsWithTerrainDefenceAndIsNeverNegative()
	{
		BattleUnitAttribute attacker = Unit(BattleUnitAttribute.Type.Tank, 8, 2, 0);
		BattleUnitAttribute defender = Unit(BattleUnitAttribute.Type.Infantry, 0, 2, 3);

		int onPlain = attacker.GetDamage(attacker, 10, defender, 10, Tile(T.TilePlain));
		int inForest = attacker.GetDamage(attacker, 10, defender, 10, Tile(T.TileForest));

		// The forest bonus of 3 makes the same tank hit for less than on plain, but still for more
		// than 0.
		Assert.True(onPlain > inForest && inForest > 0);
		Assert.Equal(0, attacker.GetDamage(attacker, 0, defender, 10, Tile(T.TilePlain)));
		// The infantry's attack on a tank is 0 against a defence of 2; the damage is clamped at 0,
		// not negative.
		Assert.Equal(0, defender.GetDamage(defender, 10, attacker, 10, Tile(T.TilePlain)));
	}

	[Fact]
	public void ProductionFollowsTheBuildingKindInAnyColour()
	{
		var unit = new BattleUnitAttribute();
		// Only the factory kind is enabled, so any colour of factory qualifies while a city or
		// plain terrain does not.
		unit.buildPlant.valueArray[(int)BattleFieldTile.PlantType.Factory] = true;

		Assert.True(unit.buildPlant.ProducePossible(T.TileBuildingFactory));
		Assert.True(unit.buildPlant.ProducePossible(T.TileBuildingFactoryColor03));
		Assert.False(unit.buildPlant.ProducePossible(T.TileBuildingCityColor00));
		Assert.False(unit.buildPlant.ProducePossible(T.TileGrass));
	}
}
