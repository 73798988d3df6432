/*
 * Drives the play scene by typing commands into the player, then checks turn-over, saving, the AI
 * turn, continuing a save, losing the headquarters, the pausing popup, and map panning and
 * zooming. Each fact starts ScenePlay and arranges units with Place. It then Types commands and
 * compares the printed text or the game state. State flattens nations, units and tiles into
 * ordered strings, so that two moments can be compared by value. Centre and Point turn a tile's
 * on-screen rectangle into drag coordinates. Listener counts how often the AI reports that it has
 * finished.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The play-scene jobs G3 and G16-G19, typed into the player started in ScenePlay (Develop:
/// testMap.map, the human colour 0 with its headquarters on tile 1 1, the AI colour 1 at the top
/// right; both nations are drawn at random). Units that a job needs near each other are produced
/// through the game's own NationController.ProduceBattleUnit.
/// </summary>
public class TurnTests : PlayerTest
{
	/// <summary>A ready unit that can capture, of the given nation's data, produced free of charge.</summary>
	static BattleUnitController Place(NationController nation, int x, int y, NationAttibute data = null)
	{
		// The unit uses the data of data when it is given, but the nation argument still owns it.
		// First throws if that data has no attribute with captureBuilding set.
		BattleUnitAttribute attribute = (data ?? nation.nationAttribute).battleUnitAttrubutes.First(a => a.captureBuilding);
		BattleUnitController unit = nation.ProduceBattleUnit(Tile(x, y), attribute, false);
		// Clearing the turn-over state makes the placed unit ready to act in the coming turn.
		unit.SetTurnOverState(false);
		return unit;
	}

	static Vector2 Centre(RectTransform rt)
	{
		var corners = new Vector3[4];
		// Unity fills corners clockwise from bottom-left, so index 0 and index 2 are opposite
		// corners. For corners (0,0) and (40,20) the centre is (20,10).
		rt.GetWorldCorners(corners);
		return new Vector2((corners[0].x + corners[2].x) / 2, (corners[0].y + corners[2].y) / 2);
	}

	/// <summary>
	/// With the invariant culture, 12.5 prints as "12.5". Under a culture that prints "12,5", the
	/// number would not read back as one value in a space-separated command.
	/// </summary>
	static string Point(Vector2 p) { return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y); }

	class Listener : IAIManager
	{
		/// <summary>
		/// Counts the calls to AIManagerFinished, so a test can check that one AI turn reports
		/// exactly once.
		/// </summary>
		public int finished;
		public void AIManagerFinished() { finished++; }
	}

	[Fact]
	public void G16_TurnOverStepsBackFromASelectionElseSavesPlaysTheAIThenReadiesTheHuman()
	{
		Start("ScenePlay");
		Type("tile 1 1", "click Button1");
		// Taken after the two commands so that the test can check later that this unit is ready
		// again after the AI turn.
		BattleUnitController own = Tile(1, 1).GetBattleUnitController();
		// Both sides get the human's infantry, so the attack scores above 0 whatever nations were drawn.
		BattleUnitController defender = Place(Human, 3, 2);
		// First throws unless a neighbour of tile 3 2 has y equal to 3. The attacker is placed
		// there, next to the defender.
		TileController next = Tile(3, 2).linkedTileControllerList.First(t => t.tilePosition.y == 3);
		BattleUnitController attacker = Place(Enemy, next.tilePosition.x, next.tilePosition.y, Human.nationAttribute);
		BattleUnitController captor = Place(Enemy, 7, 0, Human.nationAttribute);
		var listener = new Listener();
		AIManager.Current.RegisterEventListener(listener);
		// Read before the turn, so the expected amounts are computable. For example, funds 1000
		// and income 300 must print "Fund: 1300(+…)".
		int funds = Human.funds, income = Human.IncomePerTurn();
		int enemyFunds = Enemy.funds, enemyIncome = Enemy.IncomePerTurn();
		string save = Path.Combine(dataFolder, "AutoSave.dat");

		Assert.Contains("Button0/Text: Back", Type("tile 1 1", "show"));
		// While a tile is selected, the first turn-over click only steps back: the Back button
		// goes and nothing is saved.
		string steppedBack = Type("click ButtonTurnOver", "show");
		Assert.DoesNotContain("Button0/Text: Back", steppedBack);
		Assert.False(File.Exists(save));

		// The second click writes AutoSave.dat and hands play to the AI, which hides the turn-over
		// button.
		string playing = Type("click ButtonTurnOver", "show");
		Assert.True(File.Exists(save));
		Assert.Contains("AIProcessing: AI is playing...", playing);
		Assert.DoesNotContain("ButtonTurnOver/Text", playing);
		Assert.True(AIManager.Current.alive);

		string back = Type("wait 10", "show");
		Assert.False(AIManager.Current.alive);
		Assert.DoesNotContain("AIProcessing", back);
		Assert.Contains("ButtonTurnOver/Text: Turn Over", back);
		Assert.Contains("Fund: " + (funds + income) + "(+" + Human.IncomePerTurn() + ")", back);
		Assert.False(own.turnOver);
		Assert.Equal(1, listener.finished);
		// Both units still stand with an amount from 1 to 9, so the AI attacked without destroying
		// either of them.
		Assert.InRange(defender.amount, 1, 9);
		Assert.InRange(attacker.amount, 1, 9);
		// The captor moved from 7 0 onto the city at 8 0, took it, and the tile now shows colour
		// 01.
		Assert.Same(captor, Tile(8, 0).GetBattleUnitController());
		Assert.Contains(Tile(8, 0), Enemy.buildingList);
		Assert.Equal(TileResourceManager.TileType.TileBuildingCityColor01, Tile(8, 0).tileType);
		List<BattleUnitController> produced = Enemy.battleUnitList.Where(u => u != attacker && u != captor).ToList();
		Assert.NotEmpty(produced);
		Assert.All(produced, u => Assert.Contains(u.TileController(), Enemy.buildingList));
		// For example, starting funds 500, income 200 and units priced 300 in total must leave
		// 400.
		Assert.Equal(enemyFunds + enemyIncome - produced.Sum(u => u.attribute.price), Enemy.funds);
		Assert.All(Enemy.battleUnitList, u => Assert.True(u.turnOver));
	}

	/// <summary>Nations, their funds and buildings, the units and the tiles, as text.</summary>
	static List<string> State()
	{
		// One line per nation: its identifiers, player, colour, destroyed flag, funds,
		// headquarters tile, and building tiles in order.
		var state = NationManager.Current.nationControllerList.Select(n => string.Join(" ", n.nationIdentifier, n.nationAttribute.nationIdentifier,
			n.player, n.colorIdentifier, n.destroyed, n.funds, n.headQuarters.tileIdentifier, string.Join(",", n.buildingList.Select(b => b.tileIdentifier).OrderBy(i => i)))).ToList();
		// Units are ordered by their text, so their order in the manager's list does not affect
		// the comparison.
		state.AddRange(BattleUnitManager.Current.battleUnitControllerList.Select(u => string.Join(" ", u.nationIdentifier, u.attribute.identifier,
			u.amount, u.turnOver, u.tilePosition.x, u.tilePosition.y)).OrderBy(s => s));
		// Adds one line of tile types for each row of the 10 by 8 map.
		for (int y = 0; y < 8; y++) state.Add(string.Join(" ", Enumerable.Range(0, 10).Select(x => Tile(x, y).tileType)));
		return state;
	}

	[Fact]
	public void G3_ContinueRestoresTheMapCameraNationsAndUnitsOfTheTurnOverSave()
	{
		Start("ScenePlay");
		// These changes make the saved state differ from a fresh start, so restoring it proves
		// something.
		Enemy.CaptureBuilding(Tile(0, 1));
		Enemy.funds = 1234;
		Place(Human, 3, 2).UpdateAmount(4);
		Place(Enemy, 0, 1).SetTurnOverState(true);
		string saved = Type("tile 1 1", "click Button1", "drag 400 300 300 250", "show");
		List<string> state = State();
		Type("click ButtonTurnOver", "wait 10");
		// The AI turn must change both the screen and the state, or the equality checks below
		// would pass without any load.
		Assert.NotEqual(saved, Type("show"));
		Assert.NotEqual(state, State());

		// Option and Yes leave for the menu, and Continue then loads the turn-over save.
		string continued = Type("click ButtonOption", "click ButtonYes", "wait 1", "click ButtonContinue", "wait 1", "show");
		Assert.Equal(saved, continued);
		Assert.Equal(state, State());
		// The earlier drag moved the pointer by (-100,-50), and the restored camera keeps that
		// offset.
		Assert.Contains("map on screen: (-100,376)-(620,804)", continued);
	}

	[Fact]
	public void G17_AnAIUnitTakingTheHumanHeadquartersShowsTheLoseCardThatReturnsToTheMenu()
	{
		Start("ScenePlay");
		Place(Enemy, 2, 1);
		string lost = Type("click ButtonTurnOver", "wait 3", "show");

		Assert.Contains("CaptureInfoCard/Text: You lose!", lost);
		Assert.True(Human.destroyed);
		Assert.Empty(Human.buildingList);
		Assert.Equal(TileResourceManager.TileType.TileBuildingCityColor01, Tile(1, 1).tileType);
		Assert.Equal("ScenePlay", SceneManager.GetActiveScene().name);
		Type("click CaptureInfoCard");
		Assert.Equal("SceneMainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AnAIUnitThatCannotCaptureLeavesTheHumanHeadquartersToOneThatCan()
	{
		Start("ScenePlay");
		// A unit that cannot capture stands on the human headquarters. The capturing unit at 3 1
		// needs two AI turns to take the tile.
		Enemy.ProduceBattleUnit(Tile(1, 1), Enemy.nationAttribute.battleUnitAttrubutes.First(a => !a.captureBuilding), false);
		Place(Enemy, 3, 1);
		string lost = Type("click ButtonTurnOver", "wait 3", "click ButtonTurnOver", "wait 3", "show");

		Assert.Contains("CaptureInfoCard/Text: You lose!", lost);
		Assert.True(Human.destroyed);
	}

	[Fact]
	public void G18_OptionAndBackOpenThePausingPopupNoResumesYesGoesToTheMenu()
	{
		Start("ScenePlay");
		// A card opened first must stay shown under the popup.
		CaptureInfoCardManager.Current.Open(Human.nationAttribute, "Card", ScenePlayManager.Current);

		string popup = Type("click ButtonOption", "wait 3", "show");
		Assert.Contains("PopupBackToMainMenu/Text: Back to the main menu?", popup);
		Assert.Contains("CaptureInfoCard/Text: Card", popup);
		// With the popup open, updates are paused.
		Assert.False(XSingleton<XMonoObjectManager>.Instance.UpdateValid());

		string resumed = Type("click ButtonNo", "wait 3", "show");
		Assert.DoesNotContain("PopupBackToMainMenu", resumed);
		Assert.DoesNotContain("CaptureInfoCard", resumed);

		// The back command opens the same popup as ButtonOption.
		Assert.Contains("PopupBackToMainMenu/Text", Type("back", "show"));
		Assert.Contains("scene: SceneMainMenu", Type("click ButtonYes", "show"));
		Assert.True(XSingleton<XMonoObjectManager>.Instance.UpdateValid());
	}

	[Fact]
	public void G19_DragPansWithoutClickingTheTileItEndsOnAndPinchZoomsAboutItsCentre()
	{
		Start("ScenePlay");
		Vector2 headquarters = Centre(Tile(1, 1).rectTransform);
		string dragged = Type("drag " + Point(headquarters) + " " + Point(headquarters + new Vector2(100, 50)), "show");

		Assert.Contains("map on screen: (100,476)-(820,904) scale 1.32", dragged);
		// The headquarters follows the pointer exactly: it ends 100 right and 50 up from where the
		// drag began.
		Assert.True((headquarters + new Vector2(100, 50) - Centre(Tile(1, 1).rectTransform)).magnitude < 0.01f);
		Assert.DoesNotContain("Produce", dragged);
		// Ending on a tile must not select it, so no Produce menu appears and the state stays
		// Normal.
		Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());

		// The pinch is about the screen centre, which is also the centre of the map's viewport.
		Vector2 underCentre = MapCamera.Current.CameraRect().Center();
		// The finger spacing grows from 100 to 200, so the scale of 1.32 roughly doubles and
		// passes 2.
		Type("pinch 360 640 100 200");
		float zoomed = MapCamera.Current.rectTransform.localScale.x;
		Assert.True(zoomed > 2f);
		Assert.True((MapCamera.Current.CameraRect().Center() - underCentre).magnitude < 2f);
		// The reverse pinch must shrink the scale below half of the zoomed value while keeping the
		// same centre.
		Type("pinch 360 640 200 100");
		Assert.True(MapCamera.Current.rectTransform.localScale.x < zoomed / 2);
		Assert.True((MapCamera.Current.CameraRect().Center() - underCentre).magnitude < 2f);
	}
}
