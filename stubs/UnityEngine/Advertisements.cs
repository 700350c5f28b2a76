// Stand-in for the ad service, not the service itself: it shows nothing, logs what it would show,
// and reports each video as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public static class Advertisement
	{
		public static void Show (string placementId, Action<ShowResult> resultCallback)
		{
			Debug.Log ("Ad: video shown (" + placementId + ")");
			resultCallback (ShowResult.Finished);
		}

		public static class Banner
		{
			public static void Show (string placementId)
			{
				Debug.Log ("Ad: banner shown (" + placementId + ")");
			}

			public static void Hide ()
			{
				Debug.Log ("Ad: banner hidden");
			}
		}
	}
}
