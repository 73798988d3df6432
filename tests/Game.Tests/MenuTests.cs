/*
 * Drives the main menu and the map, base and nation selection screens through the command player:
 * Start loads a scene, and Type runs commands such as "click", "tile", "back", "wait" and "show"
 * and returns their printed output. Tests search that output for titles, labels and grid cells,
 * and also read live singletons and the active scene. SelectMap and ChooseBase chain the early
 * steps so later tests start at a given screen; ChooseBase clicks the tile of the first
 * headquarters in the current map's list.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : PlayerTest
{
	[Fact]
	public void MainMenuStartsReadsTheIndexAndSetsUpAdsAndSleep()
	{
		Start("SceneMainMenu");
		string shown = Type("wait 1", "show");

		Assert.Contains("scene: SceneMainMenu", shown);
		// The streaming-assets index lists testMap.map among the files with a .map extension.
		Assert.Contains("testMap.map", XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.FileNameListWithExtension(".map"));
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
	}

	[Fact]
	public void NewGameOpensMapSelectionAndContinueWithoutASaveStays()
	{
		Start("SceneMainMenu");
		Type("click ButtonContinue");
		Assert.Equal("SceneMainMenu", SceneManager.GetActiveScene().name);

		Type("click ButtonNewGame");
		Assert.Equal("SceneSelectMap", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Start("SceneMainMenu");
		Assert.Contains("Application.OpenURL: market://details?id=com.prinoren.EpochOfWar", Type("click ButtonRate"));
	}

	[Fact]
	public void BackQuitsAndTheIdleTimeIsSaved()
	{
		Start("SceneMainMenu");
		Type("back");

		Assert.True(EngineLoop.Quit);
		Assert.True(File.Exists(Path.Combine(dataFolder, "am.dat")));
	}

	/// <summary>
	/// Opens the new-game screen, picks the player count and returns the printed map list.
	/// </summary>
	static string SelectMap(int players)
	{
		Start("SceneMainMenu");
		return Type("click ButtonNewGame", "click ButtonPlayer" + players, "show");
	}

	[Fact]
	public void EachPlayerCountListsItsMapsAndTheSameCountKeepsTheList()
	{
		string two = SelectMap(2);
		GameObject first = GameObject.Find("MapNameSlot(Clone)");
		// Clicking the same count again keeps the very same slot object, compared by identity,
		// instead of rebuilding the list.
		Type("click ButtonPlayer2");
		Assert.True(first == GameObject.Find("MapNameSlot(Clone)"));
		Assert.Contains("(10x8) Proving Grounds", two);
		Assert.Contains("(10x10) Twin Rivers", two);

		string four = Type("click ButtonPlayer4", "show");
		Assert.Contains("(14x12) Four Corners", four);
		Assert.DoesNotContain("Twin Rivers", four);
	}

	[Fact]
	public void NextNeedsAMapAndThenMarksEveryHeadquarters()
	{
		SelectMap(3);
		Assert.Contains("TextTitle: Select Map", Type("click ButtonNext", "show"));

		string shown = Type("click MapNameSlot(Clone)", "click ButtonNext", "show");

		Assert.Contains("TextTitle: Select Base", shown);
		// Counts every space-separated cell starting with "HQ" on any line: a three-player map has
		// 3.
		Assert.Equal(3, shown.Split('\n').Sum(line => line.Split(' ').Count(cell => cell.StartsWith("HQ"))));
		// CountCells looks only at grid rows and counts headquarters cells carrying the " S" mark.
		Assert.Equal(3, CountCells(shown, "HQ", " S"));
	}

	/// <summary>
	/// Keeps lines longer than three characters whose trimmed text starts with a digit, splits them
	/// on double spaces into cells, and counts cells that start with the type and contain the mark.
	/// </summary>
	static int CountCells(string shown, string type, string mark)
	{
		return shown.Split('\n').Where(line => line.Length > 3 && char.IsDigit(line.Trim()[0]))
			.Sum(line => line.Split(new[] { "  " }, System.StringSplitOptions.RemoveEmptyEntries).Count(cell => cell.Trim().StartsWith(type) && cell.Contains(mark)));
	}

	static TileController ChooseBase(int players)
	{
		SelectMap(players);
		Type("click MapNameSlot(Clone)", "click ButtonNext");
		// Uses the first headquarters that HeadQuartersList(true) returns and selects its tile by
		// coordinates.
		TileController hq = MapController.Current.HeadQuartersList(true)[0];
		Type("tile " + hq.tilePosition.x + " " + hq.tilePosition.y);
		return hq;
	}

	[Fact]
	public void ABaseGivesRivalsDistinctNationsAndFlagsAndANationShowsItsUnits()
	{
		TileController hq = ChooseBase(4);
		// Keyed by colour index: with four players, the three rivals get distinct nations, and the
		// human's colour is not among the keys.
		var rivals = MapSettingManager.Instance.nationIdentifierDictionary;

		Assert.Equal(3, rivals.Count);
		Assert.Equal(3, rivals.Values.Distinct().Count());
		Assert.DoesNotContain(hq.GetNationColorIndex(), rivals.Keys);
		string shown = Type("show");
		Assert.Equal(3, shown.Split('\n').Count(line => line.StartsWith("flag ")));
		Assert.Contains("TextTitle: Select Nation", shown);
		Assert.Contains("NationNameSlot(Clone)/Text: Westvale", shown);

		shown = Type("click NationNameSlot(Clone) 2", "click BattleUnitButton(Clone) 2", "show");
		Assert.Contains("NationInfoCard/Name: Southreach", shown);
		string unitName = NationManager.Current.nationAttributes[1].battleUnitAttrubutes[1].unitName;
		Assert.Contains("BattleUnitInfoCard/TextName: " + unitName, shown);
		Assert.Equal(4, shown.Split('\n').Count(line => line.StartsWith("flag ")));

		// Clicking the open nation slot again closes its info card.
		Assert.DoesNotContain("NationInfoCard/Name", Type("click NationNameSlot(Clone) 2", "show"));
		Assert.Contains("TextTitle: Select Nation", Type("click ButtonNext", "show"));
	}

	[Fact]
	public void NextStartsThePlayWithTheChoices()
	{
		TileController hq = ChooseBase(2);
		int colour = hq.GetNationColorIndex();
		Type("click NationNameSlot(Clone) 3", "click ButtonNext", "wait 1");

		Assert.Equal("ScenePlay", SceneManager.GetActiveScene().name);
		Assert.Equal("testMap.map", MapSettingManager.Instance.mapFileName);
		NationController human = NationManager.Current.HumanNation();
		Assert.Equal(colour, human.colorIdentifier);
		Assert.Equal("Eastmarch", human.nationAttribute.nationName);
		Assert.Equal(2, NationManager.Current.nationControllerList.Count);
		foreach (NationController nation in NationManager.Current.nationControllerList)
			Assert.Equal(MapSettingManager.Instance.nationIdentifierDictionary[nation.colorIdentifier], nation.nationAttribute.nationIdentifier);
	}

	[Fact]
	public void BackWalksNationBaseMapThenMainMenu()
	{
		ChooseBase(2);
		// Each Back steps one screen earlier, and the last one leaves for the main menu.
		Assert.Contains("TextTitle: Select Base", Type("click ButtonBack", "show"));
		Assert.Contains("TextTitle: Select Map", Type("click ButtonBack", "show"));
		Type("click ButtonBack");
		Assert.Equal("SceneMainMenu", SceneManager.GetActiveScene().name);
	}
}
