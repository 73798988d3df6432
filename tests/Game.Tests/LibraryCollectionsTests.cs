/*
 * Checks the library's collection, string, geometry and number helpers by feeding each a few
 * concrete values and comparing the exact result, and separately on empty, missing or out-of-range
 * input, where a helper either returns a default or throws. Random helpers are checked only by
 * range, membership or after sorting, since their order changes per run. Objects for the distance
 * sorts are empty components on new game objects, placed through their transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Library jobs L17-L19: collections and random, strings, geometry and numbers.</summary>
public class LibraryCollectionsTests : EngineTest
{
	class Unit : MonoBehaviour { }

	// L17: list, array, dictionary, sorted list, stack, distance sort and random helpers on several items.
	[Fact]
	public void CollectionHelpersSliceCopyAndPick()
	{
		var list = new List<string> { "a", "b", "c", "d" };
		// The item form includes both end items; the index form takes a start and a count, so (1,
		// 2) gives b and c.
		Assert.Equal(new[] { "b", "c", "d" }, list.Subset("b", "d"));
		Assert.Equal(new[] { "b", "c" }, list.Subset(1, 2));
		// Items of the argument that the list contains are kept with their repeats: d, x, d gives
		// d, d.
		Assert.Equal(new[] { "d", "d" }, list.CreateListWithContainedItem(new List<string> { "d", "x", "d" }));
		Assert.Equal(list.OrderBy(s => s), list.CloneRandomlyArranged().OrderBy(s => s));
		Assert.Equal(new[] { "d", "c", "b", "a" }, list.CloneReversed());
		Assert.Contains(list.GetRandomItem(), list);

		var numbers = new List<int> { 1, 1, 2 };
		// Trace: 1,1,2 loses one 1 to give 1,2; adding 2,3,3 adds only the first 3; 9 goes in at
		// index 3 / 2 = 1; then 4 and 5 are appended.
		numbers.Remove(new List<int> { 1 });
		numbers.AddIfDoesNotContain(new[] { 2, 3, 3 });
		numbers.AddAtMiddlePosition(9);
		numbers.Add(new List<int> { 4 }, new List<int> { 5 });
		Assert.Equal(new[] { 1, 9, 2, 3, 4, 5 }, numbers);

		int[] array = { 1, 2, 3, 4 };
		// 8 and 9 are inserted at index 1; RemovedArray(1, 2) drops two items from index 1,
		// leaving 1 and 4.
		Assert.Equal(new[] { 1, 8, 9, 2, 3, 4 }, array.AddedArray(1, new[] { 8, 9 }));
		Assert.Equal(new[] { 1, 4 }, array.RemovedArray(1, 2));
		Assert.Equal(new[] { 3, 4 }, array.Subset(2, 2));
		// Values are written from index 2 on, in place, over 3 and 4.
		array.SetData(2, 7, 8);
		Assert.Equal(new[] { 1, 2, 7, 8 }, array);

		var dictionary = new Dictionary<string, int> { { "x", 1 }, { "y", 2 }, { "z", 3 } };
		string[] keys = dictionary.KeysToArray();
		List<int> values = dictionary.ValuesToList();
		Assert.Equal(keys.Select(k => dictionary[k]), values);
		Assert.Contains(dictionary.GetRandomValue(), values);

		// The comparers never answer "equal", so a sorted list keeps duplicate keys in insertion order.
		var sorted = new SortedList<int, string>(new XComparerInt()) { { 3, "c" }, { 1, "a" }, { 3, "c2" } };
		Assert.Equal(new[] { 1, 3, 3 }, sorted.KeysToList());
		// Both entries under key 3 are kept, with the later one, "c2", ahead of "c".
		Assert.Equal(new[] { "a", "c2", "c" }, sorted.ValuesToArray());
		var doubles = new List<double> { 3, 1, 2 };
		doubles.Sort(new XComparerDouble());
		Assert.Equal(new[] { 1.0, 2, 3 }, doubles);
		Assert.Equal(new[] { "a", "b" }, new SortedList<float, string>(new XComparerFloat()) { { 2.5f, "b" }, { 0.5f, "a" } }.ValuesToList());

		var stack = new Stack<int>(new[] { 1, 2, 3 });
		// A stack built from 1, 2, 3 has 3 on top, so it lists top first and its bottom is 1.
		Assert.Equal(new[] { 3, 2, 1 }, stack.ToList());
		Assert.Equal(1, stack.Bottom());

		var units = new[] { 5f, -1f, 3f }.Select(y => { var u = new GameObject().AddComponent<Unit>(); u.transform.position = new Vector3(0, y, 0); return u; }).ToList();
		// Distances to y = 4.5 are 0.5, 1.5 and 5.5 for y = 5, 3 and -1; below only y counts, so
		// to -2 they are 1, 5 and 7 for -1, 3 and 5.
		Assert.Equal(new[] { 5f, 3f, -1f }, XListHelper.CreateListSortedByDistance(units, new Vector3(0, 4.5f, 0)).Select(u => u.transform.position.y));
		Assert.Equal(new[] { -1f, 3f, 5f }, XListHelper.CreateListSortedByDistanceOfPositionY(units, new Vector3(9, -2, 0)).Select(u => u.transform.position.y));

		// Bounds given in reverse order still give a value between them.
		Assert.InRange(XRandomHelper.Random(5f, 2f), 2f, 5f);
		Assert.Equal(3f, XRandomHelper.Random(3f, 3f));
		Assert.InRange(XRandomHelper.RollDice(6), 0, 5);
	}

	// L17: empty input, a missing item and an index past the end.
	[Fact]
	public void CollectionHelpersOnEmptyOrMissingInput()
	{
		var list = new List<string> { "a", "b" };
		var empty = new List<int>();
		Assert.Empty(list.CreateListWithContainedItem((List<string>)null));
		Assert.Empty(list.Subset("b", "a"));
		Assert.False(list.ContainsAll(new List<string>()));
		// First and last item of an empty list are the default 0, and removing the last item does
		// nothing.
		Assert.Equal(0, empty.FirstItem() + empty.LastItem());
		empty.RemoveLastItem();
		Assert.Null(new int[0].CloneReversed());
		Assert.Equal(0, XRandomHelper.RollDice(0));
		// An unknown start item throws, while an end item before the start item gave an empty list
		// above.
		Assert.Throws<ArgumentOutOfRangeException>(() => list.Subset("x", "b"));
		Assert.Throws<ArgumentOutOfRangeException>(() => list.Subset(1, 2));
		Assert.Throws<ArgumentOutOfRangeException>(() => empty.GetRandomItem());
		Assert.Throws<IndexOutOfRangeException>(() => new[] { 1 }.SetData(0, 1, 2));
		Assert.Throws<IndexOutOfRangeException>(() => new Dictionary<int, int>().GetRandomKey());
	}

	// L18: quoted and bracketed fields, counting, removing, reversing, appending and parsing.
	[Fact]
	public void StringHelpersSplitCountAndConvert()
	{
		// With true the quote characters are dropped from the quoted field, with false they are
		// kept; separators inside quotes do not split.
		Assert.Equal(new[] { "a", "b,c", "d" }, "a,\"b,c\",d".SplitToStringArray('"', true, ','));
		Assert.Equal(new[] { "a", "\"b,c\"", "d" }, "a,\"b,c\",d".SplitToStringArray('"', false, ','));
		Assert.Equal(new[] { "x,y", "z" }, "(x,y),z".SplitToStringArray(new[] { '(' }, new[] { ')' }, true, ','));
		// Both ';' and ',' split; the empty field between the commas is kept, but the trailing ';'
		// adds no empty field.
		Assert.Equal(new[] { "a", "b", "", "c" }, "a;b,,c;".SplitToStringArray(';', ','));
		// Counts all listed characters together: three 'a' and two 'n'.
		Assert.Equal(5, "banana".Count('a', 'n'));
		// Called as static methods: string's own Remove(int) would take a char argument first.
		Assert.Equal("bc", XStringExtension.Remove("aabca", 'a'));
		Assert.Equal("abc", XStringExtension.Remove("a-b_c", new[] { '-', '_' }));
		Assert.Equal("cba", "abc".Reverse());
		Assert.Equal("ab31.5", "a".Append("b").Append(3).Append(1.5));
		// Unparsable and null strings become 0, and 70000 is above the ushort maximum of 65535,
		// also giving 0, whereas ToFloat throws below.
		Assert.Equal(new[] { 42, 0, 0 }, new[] { "42", "x", null }.Select(s => s.ToInt32()));
		Assert.Equal(0, "70000".ToUShort());
		Assert.Equal(1.5f, "1.5".ToFloat());
		Assert.Equal("abc", "abc".AsciiToUnicode());
		Assert.Empty("".SplitToStringArray(','));
		Assert.Throws<FormatException>(() => "x".ToFloat());
	}

	// L18: RemoveLastLineFeed left "\n" in place (it removed '\r' only).
	[Theory]
	[InlineData("line\r\n")]
	[InlineData("line")]
	public void RemoveLastLineFeedDropsTrailingLineBreaks(string text)
	{
		Assert.Equal("line", text.RemoveLastLineFeed());
	}

	// L19: vectors, grid points, angles, ranges, rectangles, bounds, digits, exponents, terrain and colours.
	[Fact]
	public void GeometryAndNumberHelpersComputeTheirValues()
	{
		Assert.Equal(new Vector2(8, 15), new Vector2(2, 3).Multiply(new Vector2(4, 5)));
		// Angles are in degrees counter-clockwise from +x in 0 to 360, so straight down is 270.
		Assert.Equal(270f, new Vector2(0, -1).Angle());
		Assert.Equal(90f, Vector2.zero.Angle(new Vector2(0, 3)));
		Assert.Equal(5.0, Vector2.zero.Distance(new Vector2(3, 4)));
		// The offset (1,0,0) from the pivot turns 90 degrees about z to (0,1,0), giving (1,1,0).
		Assert.True(new Vector3(2, 0, 0).RotateAroundPivot(new Vector3(1, 0, 0), new Vector3(0, 0, 90)) == new Vector3(1, 1, 0));

		var a = new XVector2Int(1, 1);
		var b = new XVector2Int(4, 5);
		Assert.True(b - a == new XVector2Int(3, 4));
		Assert.Equal(5.0, a.Distance(b));
		var stream = new XMemoryStream();
		b.WriteTo(stream);
		stream.SeekToBegin();
		var read = new XVector2Int();
		// The stream is sought back to its start so reading picks up the two values just written.
		read.ReadFrom(stream);
		Assert.True(read.Equals(b));
		Assert.False(a.Equals(null));

		Assert.Equal(180f, XMath.AngleDegree(new Vector2(-1, 0)));
		Assert.True(XMath.RotatedDirectionVector(new Vector2(2, 0), 90) == new Vector2(0, 1));
		Assert.Equal(0.5f, XMath.SinWithDegree(30), 4);

		var range = new XRange();
		range.Apply(new Vector3(4, -2, 1));
		range.Apply(new Vector3(-1, 3, 0));
		// The range grows to min (-1,-2,0) and max (4,3,1), whose middle is (1.5,0.5,0.5).
		Assert.True(range.Middle() == new Vector3(1.5f, 0.5f, 0.5f));

		var rect = new XRect2D(4, 4, 2, 2);
		// The rectangle spans (4,4) to (6,6); its far corner counts as inside, but a rectangle
		// that only touches its right edge at x = 6 does not collide.
		Assert.True(rect.Include(new Vector2(6, 6)));
		Assert.False(rect.Collision(new XRect2D(6, 4, 1, 1)));
		Assert.True(rect.Collision(new XRect2D(5, 5, 3, 3)));
		Assert.True((rect + new Vector2(1, -1)).leftBottom == new Vector2(5, 3));
		// Bounds with centre (2,3) and size (2,4) have their minimum at (1,1); z is ignored.
		Assert.True(XRect2D.Create(new Bounds(new Vector3(2, 3, 5), new Vector3(2, 4, 6))).leftBottom == new Vector2(1, 1));
		Assert.True(new Rect(1, 2, 3, 4).RightTop() == new Vector2(4, 6));
		Assert.Equal(new Rect(1, 2, 2, 2).ToString(), new Bounds(new Vector3(2, 3, 0), new Vector3(2, 2, 0)).ToRect().ToString());

		// Digits are counted without the sign: 0 has 1, -120 has 3 and 99999 has 5.
		Assert.Equal(new[] { 1, 3, 5 }, new[] { 0, -120, 99999 }.Select(n => n.Length()));

		var table = new XExponentStringTable();
		table.Add(0, "");
		table.Add(3, "K");
		table.Add(6, "M");
		// 999 stays below the 10^3 entry; 1500 is 1.50 with "K"; 2e6 is a whole 2 with "M",
		// printed without decimals; 0.5 falls to "0".
		Assert.Equal(new[] { "999", "1.50K", "2M", "0" }, new[] { 999, 1500, 2e6, 0.5 }.Select(v => table.ValueToStringWithExponent(v)));
		// The value is taken as already in units of 10^3, so 1.25 prints with "K".
		Assert.Equal("1.25K", table.ValueToStringWithExponent(1.25, 3));

		var hills = new XHillTerrain(8, 6, 1, 3, 5, 2, true, 1);
		hills.Generate();
		// All 48 cells of the 8 by 6 map are read as x = i % 8, y = i / 8; heights span exactly 0
		// to 1.
		float[] cells = Enumerable.Range(0, 48).Select(i => hills.GetCell(i % 8, i / 8)).ToArray();
		Assert.Equal(0f, cells.Min());
		Assert.Equal(1f, cells.Max());

		Assert.Equal(new Color(0, 0, 0, 0.5f), XColorHelper.Create(Color.black, 0.5f));
		Assert.Equal(new Color(1, 1, 1, 0.25f), Color.white.Clone(0.25f));
	}

	// L19: XRect2D scaling moved a rectangle scaled by 1 to (2,2) (it offset by leftBottom * scale / 2).
	[Fact]
	public void ScalingARectKeepsItsCentre()
	{
		var rect = new XRect2D(4, 4, 2, 2);
		Assert.True((rect * 1f).leftBottom == rect.leftBottom);
		XRect2D perAxis = rect * new Vector2(0.5f, 3);
		// Scaling keeps the centre (5,5): sizes 2 by 2 times (0.5, 3) give 1 by 6.
		Assert.True(perAxis.Center() == rect.Center() && perAxis.size == new Vector2(1, 6));
	}

	// L19: an exponent missing from the table, a flat terrain (no hills), and a cell past the map.
	[Fact]
	public void UnknownExponentAndFlatTerrain()
	{
		var table = new XExponentStringTable();
		table.Add(0, "");
		// 5e9 needs exponent 9, which the table does not hold, so the lookup throws.
		Assert.Throws<KeyNotFoundException>(() => table.ValueToStringWithExponent(5e9));

		var flat = new XHillTerrain(4, 3, 1, 2, 0, 1, false, 1);
		flat.Generate();
		Assert.Equal(0f, flat.GetCell(3, 2));
		// Cells are indexed from 0, so x = 4 is past a width of 4.
		Assert.Throws<IndexOutOfRangeException>(() => flat.GetCell(4, 2));
	}
}
