/*
 * Copies a dictionary's keys or values into new arrays or lists and picks a random key or value
 * from such a copy; keys and values follow the same enumeration order, so separate copies line up
 * by index.
 */
using UnityEngine;
using System.Collections.Generic;

public static class XDictionaryExtension {

	// array
	public static T[] KeysToArray<T, U>(this Dictionary<T, U> thisDictionary)
	{
		T[] array = new T[thisDictionary.Keys.Count];
		thisDictionary.Keys.CopyTo (array, 0);
		return array;
	}

	// list
	public static List<T> KeysToList<T, U>(this Dictionary<T, U> thisDictionary)
	{
		return thisDictionary.KeysToArray ().ToList ();
	}
	
	// array
	public static U[] ValuesToArray<T, U>(this Dictionary<T, U> thisDictionary)
	{
		U[] array = new U[thisDictionary.Values.Count];
		thisDictionary.Values.CopyTo (array, 0);
		return array;
	}
	
	// list
	public static List<U> ValuesToList<T, U>(this Dictionary<T, U> thisDictionary)
	{
		return thisDictionary.ValuesToArray ().ToList ();
	}

	public static T GetRandomKey<T, U>(this Dictionary<T, U> thisDictionary)
	{
		// Every call copies all keys, so each pick takes time in proportion to the dictionary's
		// size.
		return thisDictionary.KeysToArray ().GetRandomItem ();
	}
	
	public static U GetRandomValue<T, U>(this Dictionary<T, U> thisDictionary)
	{
		return thisDictionary.ValuesToArray ().GetRandomItem ();
	}
}
