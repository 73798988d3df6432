/*
 * Orders ints ascending; equal values give 1, never 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class XComparerInt : IComparer<int> {
	public int Compare(int x, int y)
	{
		if (x < y) {
			return -1;				
		} else {
			return 1;
		}
	}
}
