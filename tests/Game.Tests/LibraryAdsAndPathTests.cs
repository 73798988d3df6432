using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Library jobs L13-L16: banner and interstitial ads (no-ad stand-in), A* and A* as a coroutine.</summary>
public class LibraryAdsAndPathTests : EngineTest
{
	class Cell : IXAStarNode
	{
		public readonly int x, y;
		public readonly List<IXAStarNode> links = new List<IXAStarNode>();
		public Cell(int x, int y) { this.x = x; this.y = y; }
		public List<IXAStarNode> LinkedNodeList() { return links; }
		public override string ToString() { return x + "," + y; }
	}

	/// <summary>A grid of unit steps, by default 4 x 3 with walls at (1,0) and (1,1): from (0,0) to (3,0) goes round them at cost 7.</summary>
	class Board : IXAStarCoroutine
	{
		public readonly Cell[,] cells;
		public readonly HashSet<(int, int)> walls;
		public List<IXAStarNode> reached;
		public XAStarPath path;
		public int pathsFinished;

		public Board() : this(4, 3, (1, 0), (1, 1)) { }

		public Board(int width, int height, params (int, int)[] walls)
		{
			cells = new Cell[width, height];
			this.walls = new HashSet<(int, int)>(walls);
			foreach (int x in Enumerable.Range(0, width)) foreach (int y in Enumerable.Range(0, height)) cells[x, y] = new Cell(x, y);
			foreach (Cell a in cells) foreach (Cell b in cells) if (Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) == 1) a.links.Add(b);
		}

		public bool MovePossible(IXAStarNode from, IXAStarNode to) { return !walls.Contains((((Cell)to).x, ((Cell)to).y)); }
		public float HeuristicValue(IXAStarNode from, IXAStarNode to) { return Math.Abs(((Cell)from).x - ((Cell)to).x) + Math.Abs(((Cell)from).y - ((Cell)to).y); }
		public float Cost(IXAStarNode from, IXAStarNode to) { return 1; }
		public void FindNodeListMovePossibleFinished(List<IXAStarNode> nodes) { reached = nodes; }
		public void FindPathFinished(XAStarPath found) { path = found; pathsFinished++; }
	}

	static string SortedNames(IEnumerable<IXAStarNode> nodes) { return string.Join(" ", nodes.Select(n => n.ToString()).OrderBy(n => n, StringComparer.Ordinal)); }

	// L13: every request fails on the no-ad stand-in, and the banner asks again 30 s later.
	[Fact]
	public void BannerRequestsRetriesAfter30SecondsAndCloses()
	{
		var lines = new List<string>();
		Action<string, bool> logHandler = EngineLoop.LogHandler;
		EngineLoop.LogHandler = (line, error) => lines.Add(line);
		XAdmobBanner banner = XAdmobBanner.Instance;
		try
		{
			banner.CallAwake("banner-unit");
			Frames(31 * 30);
		}
		finally { EngineLoop.LogHandler = logHandler; }

		Assert.Equal(2, lines.Count(line => line == "Admob request"));
		Assert.Equal(0, banner.BannerSizeHeight());
		banner.Close();
		Frames(1);
		Assert.False(banner.active);
	}

	// L14: no ad is ever loaded, so idle time runs on; quitting keeps it in am.dat for the next run.
	[Fact]
	public void InterstitialKeepsIdleTimeInAmDatAcrossRuns()
	{
		XAdmobInterstitial ad = XAdmobInterstitial.Instance;
		ad.CallAwake("interstitial-unit");
		ad.AutoShow(true, 1);
		Frames(60);
		Application.Quit();
		Frames(1);

		XMemoryStream saved = XPersistentDataManager.Load("am.dat");
		Assert.Equal(1, saved.ReadInt());
		Assert.Equal(61 * Time.frameStep, saved.ReadDouble(), 4);

		EngineLoop.Reset();
		XAdmobInterstitial nextRun = XAdmobInterstitial.Instance;
		nextRun.CallAwake("interstitial-unit");
		Frames(1);
		Assert.Equal(62 * Time.frameStep, nextRun.idleTime, 4);
	}

	// L15
	[Fact]
	public void AStarFindsTheCheapestPathAndTheReachableSet()
	{
		var board = new Board();

		XAStarPath path = XAStar.Instance.FindPath(board, board.cells[0, 0], board.cells[3, 0], 0);
		List<Cell> reached = XAStar.Instance.FindNodeListMovePossible<Cell>(board, board.cells[0, 0], 3);

		Assert.Equal((7f, 8, "0,0", "3,0"), (path.cost, path.NodeCount(), path.Node(0).ToString(), path.Node(7).ToString()));
		Assert.Equal("0,1 0,2 1,2", SortedNames(reached));
	}

	// A node already open that is reached more cheaply must come out under its new F, or the path found is longer.
	[Fact]
	public void AStarPathsAreTheShortestWhenAnOpenNodeGetsCheaper()
	{
		var board = new Board(5, 3, (1, 1));

		XAStarPath path = XAStar.Instance.FindPath(board, board.cells[4, 0], board.cells[0, 1], 0);
		XAStarCoroutine.Instance.FindPath(board, board.cells[4, 0], board.cells[0, 1], 1f);
		Frames(1);

		Assert.Equal((5f, 5f), (path.cost, board.path.cost));
	}

	// The reachable set keeps each node's lowest cost, even when that route's step has the larger heuristic.
	[Fact]
	public void ReachableSetsKeepTheCheapestCostWhateverTheHeuristic()
	{
		var board = new Board(5, 1);
		var far = new Cell(9, 9);
		board.cells[0, 0].links.Add(far);
		far.links.Add(board.cells[3, 0]);

		List<Cell> reached = XAStar.Instance.FindNodeListMovePossible<Cell>(board, board.cells[0, 0], 3);
		XAStarCoroutine.Instance.FindNodeListMovePossible(board, board.cells[0, 0], 1f, 3);
		Frames(1);

		Assert.Equal(("1,0 2,0 3,0 4,0 9,9", "1,0 2,0 3,0 4,0 9,9"), (SortedNames(reached), SortedNames(board.reached)));
	}

	[Theory]
	[InlineData(true, 0)]
	[InlineData(false, 6)]
	public void AStarHasNoPathWhenWalledInOrOverTheCostLimit(bool walledIn, int maxCost)
	{
		var board = new Board();
		if (walledIn) board.walls.Add((1, 2));

		Assert.Null(XAStar.Instance.FindPath(board, board.cells[0, 0], board.cells[3, 0], maxCost));
	}

	// L16: with no time allowed per frame the search yields after every node; a cost limit ends it with null.
	[Fact]
	public void AStarCoroutineSearchesOverFramesAndReports()
	{
		var board = new Board();

		XAStarCoroutine.Instance.FindPath(board, board.cells[0, 0], board.cells[3, 0], 0f);
		Assert.Equal(0, board.pathsFinished);
		Frames(20);
		Assert.Equal((7f, 8), (board.path.cost, board.path.NodeCount()));

		XAStarCoroutine.Instance.FindPath(board, board.cells[0, 0], board.cells[3, 0], 1f, 6);
		XAStarCoroutine.Instance.FindNodeListMovePossible(board, board.cells[0, 0], 1f, 2);
		Frames(1);
		Assert.Equal(2, board.pathsFinished);
		Assert.Null(board.path);
		Assert.Equal("0,1 0,2", SortedNames(board.reached));
	}
}
