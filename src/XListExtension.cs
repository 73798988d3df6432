/*
 * Extension methods on List<T> for shallow copies, shuffling, bulk and duplicate-free adding,
 * positioned inserts, membership tests, slicing and removal. Bulk operations loop over single-item
 * List calls, so each Contains or Remove is a linear scan by equality, and Remove drops only the
 * first matching item.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XListExtension {
	
	public static List<T> Clone<T>(this List<T> thisList)
	{
		List < T > cloneList = new List < T > ();
		foreach ( T item in thisList )
		{
			cloneList.Add(item);
		}
		return cloneList;
	}

	/// <summary>
	/// Moves items one at a time from a copy to the result at random indices from Random.Range,
	/// whose upper bound is exclusive, so every item appears exactly once; e.g. [a,b,c] picking 1,
	/// then 0, then 0 gives [b,a,c].
	/// </summary>
	public static List<T> CloneRandomlyArranged<T>(this List<T> thisList)
	{
		List < T > cloneList = thisList.Clone ();
		List < T > randomList = new List < T > ();
		while (cloneList.Count>0)
		{
			int index = Random.Range (0, cloneList.Count);
			randomList.Add (cloneList [index]);
			cloneList.RemoveAt (index);
		}
		return randomList;
	}

	public static List<T> CloneReversed<T>(this List<T> thisList)
	{
		List < T > cloneList = thisList.Clone ();
		cloneList.Reverse ();
		return cloneList;
	}
	
	/// <summary>
	/// Keeps the items of findingValueList that thisList contains, in the finding list's order and
	/// with its repeats; null gives an empty list, e.g. [1,2,3] with [3,5,3] gives [3,3].
	/// </summary>
	public static List<T> CreateListWithContainedItem<T>(this List<T> thisList, List<T> findingValueList)
	{
		List < T > containedList = new List < T > ();
		if (findingValueList != null)
		{
			foreach ( T item in findingValueList )
			{
				if ( thisList.Contains(item) )
				{
					containedList.Add(item);
				}
			}
		}
		return containedList;
	}
	
	public static List<T> CreateListWithContainedItem<T>(this List<T> thisList, params T []findingValueArray)
	{
		List < T > containedList = new List < T > ();
		if (findingValueArray != null)
		{
			foreach ( T item in findingValueArray )
			{
				if ( thisList.Contains(item) )
				{
					containedList.Add(item);
				}
			}
		}
		return containedList;
	}

	// add
	public static void Add<T>(this List<T> thisList, List<T> dataSourceList)
	{
		foreach ( T item in dataSourceList )
		{
			thisList.Add(item);
		}	
	}	 

	public static void Add<T>(this List<T> thisList, T []dataSourceArray)
	{
		foreach ( T item in dataSourceArray )
		{
			thisList.Add(item);
		}	
	}	

	/// <summary>
	/// Each source list goes through the single-list Add overload, which appends its items in
	/// order.
	/// </summary>
	public static void Add<T>(this List<T> thisList, params List<T> []arrayOfDataSourceList)
	{
		foreach ( List<T> dataSourceList in arrayOfDataSourceList )
		{
			thisList.Add(dataSourceList);
		}	
	}

	// add if data does not contained in thisList
	public static void AddIfDoesNotContain<T>(this List<T> thisList, T []dataSourceArray)
	{
		foreach ( T item in dataSourceArray )
		{
			thisList.AddIfDoesNotContain(item);
		}
	}
	
	// add if data does not contained in thisList
	public static void AddIfDoesNotContain<T>(this List<T> thisList, List<T> dataSourceList)
	{
		foreach ( T item in dataSourceList )
		{
			thisList.AddIfDoesNotContain(item);
		}
	}

	// add if data does not contained in thisList
	public static bool AddIfDoesNotContain<T>(this List<T> thisList, T data)
	{
		// Returns true only when data was absent and has been appended.
		if (!thisList.Contains(data))
		{
			thisList.Add(data);
			return true;
		}
		return false;
	}

	public static void AddAtRandomPosition<T>(this List<T> thisList, T data)
	{
		thisList.Insert(XRandomHelper.RollDice(thisList.Count), data);
	}

	/// <summary>
	/// Each copy gets its own random position; a count of zero or less adds nothing.
	/// </summary>
	public static void AddAtRandomPosition<T>(this List<T> thisList, T data, int count)
	{
		for(; count>0; count --)
		{
			thisList.AddAtRandomPosition(data);
		}
	}

	public static void AddAtBeginPosition<T>(this List<T> thisList, T data)
	{
		thisList.Insert(0, data);
	}

	public static void AddAtMiddlePosition<T>(this List<T> thisList, T data)
	{
		// Integer division picks the index, e.g. 5 items and 4 items both give index 2.
		thisList.Insert(thisList.Count / 2, data);
	}

	public static void Add<T>(this List<T> thisList, T data, int count)
	{
		for(; count>0; count --)
		{
			thisList.Add(data);
		}
	}

	// add empty data
	public static T AddEmptyData<T>(this List<T> thisList) where T : new()
	{
		// The new() constraint lets the item be built here; the same instance is returned so the
		// caller can fill it, though for a struct T, changes to the returned copy do not reach the
		// list.
		T data = new T();
		thisList.Add (data);
		return data;
	}

	// set 
	public static void Set<T>(this List<T> thisList, List<T> dataSourceList)
	{
		// Clearing comes first, so passing the list itself as the source leaves it empty.
		thisList.Clear ();
		thisList.Add (dataSourceList);
	}
	
	// valid check of data index
	public static bool Valid<T>(this List<T> thisList, int dataIndex)
	{
		if(dataIndex <0 || dataIndex >= thisList.Count)
		{
			return false;
		}
		return true;
	}

	// check if any data is contained
	public static bool ContainsAny<T>(this List<T> thisList, List<T> checkList)
	{
		foreach (T data in checkList) {
			if(thisList.Contains(data))
			{
				return true;
			}
		}
		return false;
	}

	// check if all contained
	public static bool ContainsAll<T>(this List<T> thisList, List<T> checkList)
	{
		// An empty checkList gives false, as it also does in ContainsAny.
		if (checkList.Count == 0) {
			return false;		
		}
		foreach (T data in checkList) {
			if (!thisList.Contains (data)) {
				return false;			
			}
		}
		return true;
	}
	
	// get random item
	public static T GetRandomItem<T>(this List<T>thisList)
	{
		return thisList[XRandomHelper.RollDice(thisList.Count)];
	}

	public static T FirstItem<T>(this List<T> thisList)
	{
		if (thisList.Count > 0) {
			return thisList [0];
		}
		return default(T);
	}

	public static T LastItem<T>(this List<T> thisList)
	{
		if (thisList.Count > 0) {
			return thisList[thisList.Count - 1];
		}
		return default(T);
	}

	// take data from begin data to end data, both included
	public static List<T> Subset<T>(this List<T>thisList, T beginData, T endData)
	{
		List<T> list = new List<T> ();
		// Both ends are first occurrences, e.g. [a,b,c,d] from b to d gives [b,c,d]; a begin after
		// the end or a missing end gives an empty list, while a missing begin makes the loop read
		// index -1 and throw ArgumentOutOfRangeException.
		int beginIndex = thisList.IndexOf (beginData);
		int endIndex = thisList.IndexOf (endData);
		for(int i = beginIndex; i <= endIndex; i ++)
		{
			list.Add(thisList[i]);
		}
		return list;
	}

	// take data from index, count
	public static List<T> Subset<T>(this List<T>thisList, int beginIndex, int count)
	{
		// Reads count items from beginIndex, e.g. (1,2) on [a,b,c,d] gives [b,c]; reaching past
		// the end throws ArgumentOutOfRangeException.
		List<T> list = new List<T> ();
		for(int i = 0; i < count; i ++)
		{
			list.Add(thisList[beginIndex + i]);
		}
		return list;
	}
	
	// remove at front
	public static void RemoveFirstItem<T>(this List<T>thisList)
	{
		if (thisList.Count > 0) {
			thisList.RemoveAt (0);			
		}
	}
	
	// remove at last
	public static void RemoveLastItem<T>(this List<T>thisList)
	{
		if (thisList.Count > 0) {
			thisList.RemoveAt (thisList.Count - 1);			
		}
	}

	// remove list
	public static void Remove<T>(this List<T> thisList, List<T> itemListToRemove)
	{
		// Removing [a] from [a,a,b] leaves [a,b]; passing the list itself changes it during
		// enumeration, which throws InvalidOperationException.
		foreach (T item in itemListToRemove)
		{
			thisList.Remove(item);
		}
	}
	
	// remove array
	public static void Remove<T>(this List<T> thisList, T []itemArrayToRemove)
	{
		foreach (T item in itemArrayToRemove)
		{
			thisList.Remove(item);
		}
	}
}
