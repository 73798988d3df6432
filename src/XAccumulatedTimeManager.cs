/*
 * Accumulates real time under string names across many Begin/End pairs. XAccumulatedTimeManager
 * keeps one XAccumulatedTimeUnit per name, created on the first AccumulateBegin, and Log prints
 * each total. Time comes from Time.realtimeSinceStartup, so pausing through Time.timeScale does
 * not stop it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class XAccumulatedTimeManager
{
		static List<XAccumulatedTimeUnit> timeUnitList = new List<XAccumulatedTimeUnit> ();
	
		public static void Reset ()
		{
				timeUnitList = new List<XAccumulatedTimeUnit> ();
		}

		public static void AccumulateBegin (string timeUnitName)
		{
				XAccumulatedTimeUnit foundTimeUnit = GetTimeUnit (timeUnitName);
				if (foundTimeUnit == null) {
						foundTimeUnit = new XAccumulatedTimeUnit (timeUnitName);
						timeUnitList.Add (foundTimeUnit);
				}

				foundTimeUnit.AccumulateBegin ();
		}

		public static void AccumulateEnd (string timeUnitName)
		{
				// AccumulateEnd with a name that never had AccumulateBegin finds no unit and
				// throws a NullReferenceException.
				XAccumulatedTimeUnit foundTimeUnit = GetTimeUnit (timeUnitName);

				foundTimeUnit.AccumulateEnd ();
		}
	
		public static XAccumulatedTimeUnit GetTimeUnit (string timeUnitName)
		{
				foreach (XAccumulatedTimeUnit timeUnit in timeUnitList) {
						// Names match by exact ordinal comparison in a linear search.
						if (timeUnit.timeUnitName.Equals (timeUnitName)) {
								return timeUnit;
						}
				}
				return null;
		}

		public static void Log ()
		{
				foreach (XAccumulatedTimeUnit timeUnit in timeUnitList) {
						timeUnit.Log ();
				}
		}
}

public class XAccumulatedTimeUnit
{
		public string timeUnitName {
				get;
				private set;
		}

		public float accumulatedTime {
				get;
				private set;
		}

		float accumulateBeginTime;

		public XAccumulatedTimeUnit (string timeUnitName)
		{
				this.timeUnitName = timeUnitName;
				Reset ();
		}

		public void Reset ()
		{
				accumulatedTime = 0;
		}
	
		/// <summary>
		/// A second Begin before End restarts the interval, and the earlier start is lost.
		/// </summary>
		public void AccumulateBegin ()
		{
				accumulateBeginTime = Time.realtimeSinceStartup;
		}

		public void AccumulateEnd ()
		{
				accumulatedTime += Time.realtimeSinceStartup - accumulateBeginTime;
		}

		public void Log ()
		{
				Debug.Log ("Accumulated time < " + timeUnitName + " > : " + accumulatedTime.ToString ());
		}
}
