/*
 * Orders doubles ascending; whenever x is not below y, equal included, it returns 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class XComparerDouble : IComparer<System.Double> {
	public int Compare(double x, double y)
	{
		if (x < y) {
			return -1;				
		} else {
			return 1;
		}
	}
}
