// Stand-in for UnityEngine (engine stand-in): Social, the platform's achievements. No player is signed in here, so every report is refused.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}
