// Stand-in for the ad service's plug-in (UnityEngine.Advertisements): a plain stand-in. A video is always ready;
// showing one logs it and reports Finished through resultCallback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isReady (string zoneId)
		{
			return true;
		}

		public static void Show (string zoneId, ShowOptions options)
		{
			Debug.Log ("Ad video shown: " + zoneId);
			options.resultCallback (ShowResult.Finished);
		}
	}
}
