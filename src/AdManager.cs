using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
	// While true no ad is shown, banner included. Nothing in the game sets it.
	public bool PRO_VERSION = false;

	// Raised whenever a video ends, after its result is stored for get_video_state.
	public static event Action OnVideoEnd;

	private ShowResult videoState;

	public void ShowBanner()
	{
		if (PRO_VERSION) {
			return;
		}
		Advertisement.Banner.Show ("banner");
	}

	public void HideBanner()
	{
		Advertisement.Banner.Hide ();
	}

	public void mostrar_interstitial()
	{
		mostrar_video (false, true);
	}

	// The rewarded placement can't be skipped and the other one can, so the first flag alone picks
	// the placement.
	public void mostrar_video(bool rewarded, bool skippable)
	{
		if (PRO_VERSION) {
			return;
		}
		Advertisement.Show (rewarded ? "rewardedVideo" : "video", VideoEnded);
	}

	public ShowResult get_video_state()
	{
		return videoState;
	}

	void VideoEnded(ShowResult result)
	{
		videoState = result;
		if (OnVideoEnd != null) {
			OnVideoEnd ();
		}
	}
}
