/*
 * Static wrappers for screen sleep, the project folder name and pausing through Time.timeScale.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class XSystemInfo
{
		public XSystemInfo ()
		{
		}
		// 화면보호기(true) 사용여부확인 함수
		public static void ScreenSleepTime (bool screenOn, int time)
		{
				if (screenOn == true)
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
				else if (screenOn == false)
						Screen.sleepTimeout = time;
		}
		//프로젝트 이름 가져오기
		public static string ProjectName ()
		{
				string[] projectSplits = Application.dataPath.Split ('/');
				// Returns the segment before the last one in dataPath, which in the editor is the
				// project folder holding Assets.
				return projectSplits [projectSplits.Length - 2];
		}

		public static string ClientVersion ()
		{
				return string.Empty;
		}

		public static void PauseOn ()
		{
				// A zero scale stops Time.deltaTime-driven motion, but realtimeSinceStartup, which
				// XElapsedTime reads, keeps running.
				Time.timeScale = 0;
		}

		public static void PauseOff ()
		{
				Time.timeScale = 1;
		}
}
