/*
 * Extension methods on arrays; most copy the array into a List, run a list operation and return a
 * new array, leaving the input unchanged, while SetData writes into the array itself.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XArrayExtension {

	public static T[] CloneReversed<T>(this T[] thisArray)
	{
		// An empty array gives null rather than an empty array.
		if(thisArray.Length == 0)
		{
			return null;
		}

		List<T> list = new List<T> ();
		for (int i = thisArray.Length - 1; i >= 0; i--)
		{
			list.Add(thisArray[i]);
		}
		return list.ToArray ();
	}

	public static T GetRandomItem<T>(this T[] thisArray)
	{
		return thisArray[XRandomHelper.RollDice(thisArray.Length)];
	}

	public static List<T> ToList<T>(this T[] thisArray)
	{
		List<T> list = new List<T> ();
		foreach (T item in thisArray)
		{
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// An empty array gives default(T), which cannot be told apart from a stored default value.
	/// </summary>
	public static T FirstItem<T>(this T[] thisArray)
	{
		if (thisArray.Length > 0) {
			return thisArray [0];
		}
		return default(T);
	}

	public static T LastItem<T>(this T[] thisArray)
	{
		if (thisArray.Length > 0) {
			return thisArray[thisArray.Length - 1];
		}
		return default(T);
	}

	// replace data in the index
	public static void SetData<T>(this T[] thisArray, int index, T data)
	{
		thisArray[index] = data;
	}
	
	// replace data from the index
	public static void SetData<T>(this T[] thisArray, int beginIndex, params T[] dataArray)
	{
		// Writes consecutive slots from beginIndex, e.g. SetData(2, a, b) sets [2]=a and [3]=b; a
		// slot past the end throws IndexOutOfRangeException.
		foreach (T item in dataArray)
		{
			thisArray[beginIndex] = item;
			beginIndex ++;
		}
	}

	// take data from index, count
	public static T[] Subset<T>(this T[] thisArray, int beginIndex, int count)
	{
		return thisArray.ToList().Subset (beginIndex, count).ToArray();
	}

	// take data from begin data to end data
	public static T[] Subset<T>(this T[] thisArray, T beginData, T endData)
	{
		// The range runs from the first occurrence of beginData to the first of endData, both
		// included.
		return thisArray.ToList().Subset (beginData, endData).ToArray();
	}

	// add a value to index
	public static T[] AddedArray<T>(this T[] thisArray, int index, T value)
	{
		List<T> list = thisArray.ToList ();
		list.Insert (index, value);
		return list.ToArray ();
	}
	
	// add values from index
	public static T[] AddedArray<T>(this T[] thisArray, int index, T []valueArray)
	{
		// The index advances with each insert so the values keep their order, e.g. inserting [x,y]
		// at 1 into [a,b] gives [a,x,y,b].
		List<T> list = thisArray.ToList ();
		foreach (T item in valueArray)
		{
			list.Insert(index, item);
			index ++;
		}
		return list.ToArray ();
	}
	
	// remove one of list
	public static T[] RemovedArray<T>(this T[] thisArray, int index)
	{
		List<T> list = thisArray.ToList ();
		list.RemoveAt (index);
		return list.ToArray ();
	}
	
	// remove count items from index
	public static T[] RemovedArray<T>(this T[] thisArray, int index, int count)
	{
		List<T> list = thisArray.ToList ();
		list.RemoveRange (index, count);
		return list.ToArray ();
	}
}
