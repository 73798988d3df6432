/*
 * A base cell whose reuse key defaults to its concrete class name, plus Range helpers over the
 * half-open span from..from+count.
 */
using UnityEngine;
using System;

namespace Prinovio
{
	public class TableViewCell : MonoBehaviour
	{
		public virtual string reuseIdentifier
		{
			get { return this.GetType().Name; }
		}
	}

	// This wrapper extensions class avoids having to restrict the .NET version
	// used by Unity
	static class RangeExtensions
	{
		public static Int32 Last(this UnityEngine.SocialPlatforms.Range range)
		{
			if (range.count == 0)
			{
				throw new System.InvalidOperationException("Empty range has no to()");
			}
			// Example: from 4 and count 3 cover 4, 5 and 6, so the result is 6.
			return range.from + range.count - 1;
		}
		
		public static bool Contains(this UnityEngine.SocialPlatforms.Range range, Int32 value)
		{
			return value >= range.from && value < range.from + range.count;
		}
	}
}
