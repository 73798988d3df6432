/*
 * Measures real seconds since the last Begin, with one start time shared by all callers.
 */
using UnityEngine;

public static class XElapsedTime
{
		private static float beginTime;

		public static void Begin ()
		{
				beginTime = Time.realtimeSinceStartup;
		}

		public static float DeltaTime ()
		{
				return Time.realtimeSinceStartup - beginTime;
		}
}
