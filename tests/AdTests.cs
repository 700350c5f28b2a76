using UnityEngine;
using Xunit;

public class AdTests : SceneTest
{
	[Fact]
	public void BannerAndInterstitialsFollowTheMenu ()
	{
		Start ();
		Assert.Equal (1, Logged ("Ad: banner shown"));
		menu.ToGarage ();
		Assert.Equal (1, Logged ("Ad: banner hidden"));
		Assert.Equal (1, Logged ("Ad: video shown (video)"));
		menu.Back ();
		Assert.Equal (2, Logged ("Ad: banner shown"));
		menu.ToTrackSelection ();
		menu.ToMenu ();
		menu.ToChampionship ();
		menu.ToSettings ();
		Assert.Equal (3, Logged ("Ad: video shown (video)"));
		menu.CheckEnergy ();
		Assert.Equal (2, Logged ("Ad: banner hidden"));

		Singletone<AdManager>.instance.PRO_VERSION = true;
		try {
			// Empties the captured log so the count below covers only the run with PRO_VERSION
			// set.
			log.GetStringBuilder ().Clear ();
			Start ();
			menu.ToGarage ();
			menu.Back ();
			Assert.Equal (0, Logged ("shown"));
		} finally {
			Singletone<AdManager>.instance.PRO_VERSION = false;
		}
	}

	[Fact]
	public void RewardedVideoAddsTwoEnergyAndClosesThePanel ()
	{
		PlayerPrefs.SetInt ("energy", 0);
		Start ();
		menu.ToGarage ();
		menu.Back ();
		menu.CheckEnergy ();
		Assert.True (menu.energyPanel.activeSelf);
		menu.ShowVideo ();
		Frame ();
		Assert.Equal (1, Logged ("Ad: video shown (rewardedVideo)"));
		Assert.Equal ("2/10", menu.playerEnergy.text);
		Assert.False (menu.energyPanel.activeSelf);

		PlayerPrefs.SetInt ("energy", 9);
		Singletone<AdManager>.instance.PRO_VERSION = true;
		try {
			Start ();
			menu.ShowVideo ();
			Frame ();
			Assert.Equal ("10/10", menu.playerEnergy.text);
			Assert.True (Singletone<AdManager>.instance.PRO_VERSION);
		} finally {
			Singletone<AdManager>.instance.PRO_VERSION = false;
		}
	}
}
