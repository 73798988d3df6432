/*
 * Plays the rules of ScenePlay through the command player: each test starts a scene, places units
 * with Place and then types tile selections, button clicks and waits. It checks both the printed
 * screen and the live managers, nations and tiles. Place produces a ready unit of the nation's
 * first attribute of a type without charging for it. Marked collects the tiles holding a select
 * cursor of a given type, so highlighted move and attack tiles can be compared with what the
 * finders compute. G15 chains the menu commands to start a three-player game before capturing
 * buildings until victory.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The play-scene jobs G10-G15, typed into the player started in ScenePlay (Develop: testMap.map,
/// human colour 0 at the bottom left, the AI colour 1 at the top right). Units are produced through
/// the game's own NationController.ProduceBattleUnit where a job needs them near each other; G15
/// plays Three Crowns, started through the map selection.
/// </summary>
public class PlayTests : PlayerTest
{
	/// <summary>A ready unit of the nation's first attribute of that type, without paying for it.</summary>
	static BattleUnitController Place(NationController nation, int x, int y, BattleUnitAttribute.Type type = BattleUnitAttribute.Type.Infantry)
	{
		// First throws if the nation has no attribute of that type; otherwise list order decides
		// which unit is used.
		BattleUnitController unit = nation.ProduceBattleUnit(Tile(x, y), nation.nationAttribute.battleUnitAttrubutes.First(a => a.type == type), false);
		// Clearing the turn-over flag lets the unit act in the current turn.
		unit.SetTurnOverState(false);
		return unit;
	}

	static HashSet<TileController> Marked(SelectCursorManager.Type type)
	{
		// GetComponentsInChildren skips inactive cursors by default; cursors without a tile are
		// dropped, and the set removes duplicates.
		return SelectCursorManager.Current.GetComponentsInChildren<SelectCursorController>()
			.Where(c => c.tileController != null && c.type == type).Select(c => c.tileController).ToHashSet();
	}

	[Fact]
	public void G10_DevelopStartLoadsTestMapWithHumanColour0AndShowsFunds()
	{
		Start("ScenePlay");
		string shown = Type("show");

		Assert.Contains("map 10x8", shown);
		Assert.Contains("map on screen: (0,426)-(720,854) scale 1.32", shown);
		Assert.Contains("NationInfoUI/Fund: 500(+500)", shown);
		Assert.Equal(0, Human.colorIdentifier);
		Assert.Equal(2, NationManager.Current.nationControllerList.Count);
		foreach (NationController nation in NationManager.Current.nationControllerList)
		{
			// Each nation starts with three buildings, all in its own colour, its headquarters
			// among them.
			Assert.Equal(3, nation.buildingList.Count);
			Assert.All(nation.buildingList, b => Assert.Equal(nation.colorIdentifier, TileResourceManager.GetBuildingColorIndex(b)));
			Assert.True(nation.headQuarters.IsHeadQuarters());
		}
	}

	[Fact]
	public void G11_OwnBuildingProducesTheChosenUnitForItsPriceOthersOfferBackOnly()
	{
		Start("ScenePlay");
		string city = Type("tile 0 1", "show");
		// The city's card preselects the first unit that tile can produce.
		BattleUnitAttribute chosen = NationInfocardController.Current.SelectedBattleUnitAttribute();
		Assert.Contains("Button1/Text: Produce", city);
		Assert.Contains("NationInfoCard/Name: " + Human.nationAttribute.nationName, city);
		Assert.Equal(Human.nationAttribute.GetBattleUnitAttributeProducePossible(Tile(0, 1))[0], chosen);

		string produced = Type("click Button1", "show");
		// Funds drop by the price, while the shown income stays at +500.
		Assert.Equal(500 - chosen.price, Human.funds);
		Assert.Contains("Fund: " + (500 - chosen.price) + "(+500)", produced);
		Assert.Equal(chosen, Tile(0, 1).GetBattleUnitController().attribute);
		// Once the city holds a unit, its card offers no Produce button.
		Assert.DoesNotContain("Produce", produced);

		// Every nation's first factory unit costs more than the funds left.
		string factory = Type("tile 0 2", "click Button1", "show");
		// The factory still offers Produce, but the click makes no unit and funds are unchanged.
		Assert.Contains("Button1/Text: Produce", factory);
		Assert.Null(Tile(0, 2).GetBattleUnitController());
		Assert.Equal(500 - chosen.price, Human.funds);

		foreach (string other in new[] { "tile 8 5", "tile 4 4" })
		{
			// Button0 closes the open card, then the other tile opens a card offering only Back.
			string card = Type("click Button0", other, "show");
			Assert.Contains("Button0/Text: Back", card);
			Assert.DoesNotContain("Produce", card);
		}
		Assert.Contains("NationInfoCard/Name: " + Human.nationAttribute.nationName, Type("show"));
		Assert.DoesNotContain("Button0/Text: Back", Type("click Button0", "show"));
		Assert.False(NationInfocardController.Current.Opened());
	}

	[Fact]
	public void G12_MoveWalksToAMarkedTileThenStayOrBackAndOthersUnitsOnlyShow()
	{
		Start("ScenePlay");
		BattleUnitController unit = Place(Human, 0, 1);
		BattleUnitController enemy = Place(Enemy, 4, 4);
		BattleUnitController finished = Place(Human, 5, 0);
		finished.SetTurnOverState(true);
		Type("tile 0 1");
		List<TileController> reach = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible(unit, false, false);
		// The move cursors match the finder's result, and the attack cursors mark the start tile's
		// neighbours.
		Assert.Equal(reach.ToHashSet(), Marked(SelectCursorManager.Type.MovePossible));
		Assert.Contains(Tile(2, 4), reach);
		Assert.Equal(Tile(0, 1).linkedTileControllerList.ToHashSet(), Marked(SelectCursorManager.Type.AttackPossible));

		Type("tile 2 4");
		// Choosing a marked tile starts the move animation; a wait lets it finish before Stay is
		// offered.
		Assert.Equal(BattleUnitController.State.MoveAnimation, unit.state);
		string moved = Type("wait 1", "show");
		Assert.Equal(Tile(2, 4), unit.TileController());
		Assert.Contains("Button1/Text: Stay", moved);

		// Back after the move returns the unit to its start tile and reopens the action choice.
		Type("click Button0");
		Assert.Equal(Tile(0, 1), unit.TileController());
		Assert.Equal(ScenePlayManager.State.SelectBattleUnitAction, ScenePlayManager.Current.GetState());

		// Stay ends the unit's turn on the new tile and returns play to Normal.
		Type("tile 2 4", "wait 1", "click Button1");
		Assert.True(unit.turnOver);
		Assert.Equal(Tile(2, 4), unit.TileController());
		Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());

		// Neither the enemy on the neutral city nor the finished unit on the neutral factory may capture.
		foreach (BattleUnitController shownOnly in new[] { unit, enemy, finished })
		{
			TileController at = shownOnly.TileController();
			// Selecting the tile marks it Selected without offering Capture; selecting it again
			// clears the mark and leaves the unit in place.
			Assert.DoesNotContain("Capture", Type("tile " + at.tilePosition.x + " " + at.tilePosition.y, "show"));
			Assert.Contains(at, Marked(SelectCursorManager.Type.Selected));
			Type("tile " + at.tilePosition.x + " " + at.tilePosition.y);
			Assert.Empty(Marked(SelectCursorManager.Type.Selected));
			Assert.Equal(at, shownOnly.TileController());
		}
	}

	[Fact]
	public void G13_InfoFillsTheUnitCardFromItsAttributeAndBackReturns()
	{
		Start("ScenePlay");
		BattleUnitAttribute attribute = Place(Human, 0, 1).attribute;
		string info = Type("tile 0 1", "click Button1", "show");

		Assert.Contains("BattleUnitInfoCard/TextName: " + attribute.unitName, info);
		Assert.Contains("TextCostValue: " + attribute.price, info);
		Assert.Contains("TextMobilityValue: " + attribute.mobility, info);
		Assert.Contains("TextAttackStrengthInfantryValue: " + attribute.attack.GetValue(BattleUnitAttribute.Type.Infantry), info);
		Assert.Contains("TextCaptureBuildingsValue: Yes", info);
		string back = Type("click Button0", "show");
		Assert.DoesNotContain("BattleUnitInfoCard", back);
		Assert.Contains("Button1/Text: Info", back);
		Assert.Equal(ScenePlayManager.State.SelectBattleUnitAction, ScenePlayManager.Current.GetState());
	}

	[Fact]
	public void G14_AttackAfterMovingOrInPlaceDamagesTheSurvivorStrikesBackAndAUnitAt0IsRemoved()
	{
		Start("ScenePlay");
		BattleUnitController attacker = Place(Human, 3, 2);
		BattleUnitController defender = Place(Enemy, 4, 3);
		// Expected damage comes from the game's own formula: the defender strikes back with the 10
		// - dealt it has left against an attacker of 10.
		int dealt = attacker.attribute.GetDamage(attacker.attribute, 10, defender.attribute, 10, Tile(4, 3));
		int returned = defender.attribute.GetDamage(defender.attribute, 10 - dealt, attacker.attribute, 10, Tile(3, 3));
		Assert.True(dealt > 0 && dealt < 10 && returned > 0);

		// (3, 3) is next to the defender; the attack is chosen after the move.
		string target = Type("tile 3 2", "tile 3 3", "wait 1", "show");
		Assert.Contains("De 1:10 aT", target);
		// The wait lets the attack and the strike back finish.
		Type("tile 4 3", "wait 3");
		Assert.Equal(10 - dealt, defender.amount);
		Assert.Equal(10 - returned, attacker.amount);
		Assert.True(attacker.turnOver);
		Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());

		// Without moving: a unit of 1 attacks, the defender survives and its strike back removes it.
		BattleUnitController weak = Place(Human, 4, 2);
		// A unit of one deals only a scratch, so the defender survives, and its strike back
		// removes the weak unit from every list and from its tile.
		weak.UpdateAmount(1);
		int scratch = weak.GetDamageTo(defender);
		Type("tile 4 2", "tile 4 3", "wait 3");
		Assert.Equal(10 - dealt - scratch, defender.amount);
		Assert.DoesNotContain(weak, BattleUnitManager.Current.battleUnitControllerList);
		Assert.DoesNotContain(weak, Human.battleUnitList);
		Assert.Null(Tile(4, 2).GetBattleUnitController());
		Assert.Contains("Plr        De         De ", Type("show"));
		Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());
	}

	/// <summary>
	/// Three Crowns through the map selection, the human at the bottom-left headquarters (colour 0):
	/// colour 1 holds HQ (10,1), city (11,1) and factory (11,2); colour 2 holds HQ (6,8).
	/// </summary>
	[Fact]
	public void G15_CaptureNeutralAndEnemyBuildingsThenEachHeadquartersUntilVictoryReturnsToTheMenu()
	{
		Start("SceneMainMenu");
		// Picks three players, the first map, the base at (1, 1) and nation slot 1, then starts
		// play.
		Type("click ButtonNewGame", "click ButtonPlayer3", "click MapNameSlot(Clone)", "click ButtonNext", "tile 1 1",
			"click NationNameSlot(Clone) 1", "click ButtonNext", "wait 1");
		NationController first = NationManager.Current.GetNationControllerWithColor(1);
		NationController second = NationManager.Current.GetNationControllerWithColor(2);

		Place(Human, 3, 1);
		int income = Human.IncomePerTurn();
		Assert.Contains("Button2/Text: Capture", Type("tile 3 1", "show"));
		string neutral = Type("click Button2", "show");
		// Capturing the neutral city raises the income per turn.
		Assert.True(Human.IncomePerTurn() > income);
		Assert.Contains("CaptureInfoCard/Text: You have captured the enemy building!", neutral);
		Assert.Contains("Ci0 0:10x", neutral);
		// After a 2.1 wait the capture card is gone; below, a click on it closes it at once.
		Assert.DoesNotContain("CaptureInfoCard", Type("wait 2.1", "show"));

		Place(Human, 10, 2);
		// Moving next to the factory offers Capture as Button1 once the move has finished.
		Assert.Contains("Button1/Text: Capture", Type("tile 10 2", "tile 11 2", "wait 1", "show"));
		string factory = Type("click Button1", "click CaptureInfoCard", "show");
		Assert.Contains("Fa0 0:10x", factory);
		Assert.DoesNotContain("CaptureInfoCard", factory);
		Assert.DoesNotContain(Tile(11, 2), first.buildingList);

		BattleUnitController firstUnit = Place(first, 9, 2);
		Place(Human, 10, 1);
		// Taking the first rival's headquarters destroys that nation: its units go, including the
		// one placed at (9, 2), while the other rival keeps its three buildings.
		string destroyed = Type("tile 10 1", "click Button2", "show");
		Assert.Contains("CaptureInfoCard/Text: You have destroyed " + first.nationAttribute.nationName + "!", destroyed);
		Assert.Contains("Ci0 0:10x  Ci0", destroyed);
		Assert.True(first.destroyed);
		Assert.False(first.IsAlive());
		Assert.Empty(first.battleUnitList);
		Assert.DoesNotContain(firstUnit, BattleUnitManager.Current.battleUnitControllerList);
		Assert.Equal(3, second.buildingList.Count);

		Place(Human, 6, 8);
		// The wait lets the earlier card close; taking the last rival's headquarters wins, leaving
		// only the human's headquarters, and clicking the card returns to the main menu.
		string victory = Type("wait 2.1", "tile 6 8", "click Button2", "wait 3", "show");
		Assert.Contains("CaptureInfoCard/Text: Congratulations! | You Win!", victory);
		Assert.Contains("Fa0        Ci0 0:10x  Ci0", victory);
		Assert.Equal(new[] { Human.headQuarters }, MapController.Current.HeadQuartersList(false));
		Assert.True(NationManager.Current.HumanWin());
		Assert.Equal("scene: SceneMainMenu", Type("click CaptureInfoCard", "show").Split('\n')[0]);
	}
}
