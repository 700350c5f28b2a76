/*
 * Checks the championship story and race loading. Tests cover the entry and rewards the
 * championship panel shows for a saved progress value, how ResetStory returns to the first entry,
 * and what CheckEnergy and LoadLevelAfterStory save and load. Progress is seeded under
 * StoryManager.STORY_PROGRESS_KEY before Start. Scene loads and button sounds are counted in the
 * console log through Logged.
 */
using UnityEngine;
using Xunit;

public class StoryTests : SceneTest
{
	[Fact]
	public void ChampionshipShowsTheCurrentEntryUntilTheStoryIsOver ()
	{
		Start ();
		menu.ToChampionship ();
		Frame ();
		Assert.Equal ("Harbor Cup", menu.nameLevel.text);
		Assert.Equal ("Win the circuit at the harbor.", menu.descriptionText.text);
		Assert.Equal ("Harbor Cup", menu.imageLevel.sprite.name);
		Assert.Equal ("200", menu.rewardMoney.text);
		Assert.Equal ("new track + new sportbike", menu.rewardTrackAndCar.text);
		Assert.True (menu.raceChampionButton.activeSelf);
		Assert.False (menu.restartButton.activeSelf);
		// The reward text lists only what is still locked. Unlocking Thunder drops the sportbike
		// and unlocking Canyon drops the track, which leaves an empty text.
		PlayerData.Unlock ("Thunder", 1);
		Frame ();
		Assert.Equal ("new track", menu.rewardTrackAndCar.text);
		PlayerData.Unlock ("Canyon", 1);
		Frame ();
		Assert.Equal ("", menu.rewardTrackAndCar.text);

		// DeleteAll clears the unlocks made above before progress 1 is seeded, which shows the
		// second entry.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt (StoryManager.STORY_PROGRESS_KEY, 1);
		Start ();
		menu.ToChampionship ();
		Frame ();
		Assert.Equal ("Canyon Final", menu.nameLevel.text);
		Assert.Equal ("new sportbike", menu.rewardTrackAndCar.text);

		// Progress 2 is past the last entry: the panel keeps showing Canyon Final, hides the race
		// button and offers a restart.
		PlayerPrefs.SetInt (StoryManager.STORY_PROGRESS_KEY, 2);
		Start ();
		menu.ToChampionship ();
		Frame ();
		Assert.Equal ("Canyon Final", menu.nameLevel.text);
		Assert.False (menu.raceChampionButton.activeSelf);
		Assert.True (menu.restartButton.activeSelf);
		menu.ToReset ();
		// ResetStory returns to the main panel, and the championship goes back to Harbor Cup.
		menu.ResetStory ();
		Frame ();
		Assert.True (menu.mainPanel.activeSelf);
		menu.ToChampionship ();
		Frame ();
		Assert.Equal ("Harbor Cup", menu.nameLevel.text);
		Assert.True (menu.raceChampionButton.activeSelf);
	}

	[Fact]
	public void LoadingSavesTheRaceAndSpendsEnergyOnTheButton ()
	{
		Start ();
		menu.ToTrackSelection ();
		// Saved values of 5 laps and 3 opponents mean the track screen started at 3 laps and 5
		// opponents.
		menu.AddLaps (2);
		menu.AddOpponent (-2);
		menu.CheckEnergy ();
		Frame ();
		Assert.Equal ("Falcon", PlayerPrefs.GetString ("PlayerVehicle"));
		Assert.Equal ("Circuit", PlayerPrefs.GetString ("RaceType"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Opponents"));
		Assert.Equal (5, PlayerPrefs.GetInt ("Laps"));
		Assert.True (menu.loadingPanel.activeSelf);
		Assert.Equal ("Loading.", menu.LoadingText.text);
		Assert.False (menu.loadingButton.activeSelf);
		StoryManager.Rival rival = StoryManager.instance.rivalList [StoryManager.instance.actualRival];
		Assert.Equal (rival.openingRivalText, menu.dialogRival.text);
		Assert.Equal (rival.imageRival, menu.imageRival.sprite);

		// Thirty frames finish the loading text and reveal the button. Energy is spent and the
		// scene is loaded only when LoadLevelAfterStory is called.
		Frame (30);
		Assert.Equal ("", menu.LoadingText.text);
		Assert.True (menu.loadingButton.activeSelf);
		Assert.Equal ("10/10", menu.playerEnergy.text);
		Assert.Equal (0, Logged ("Scene loaded"));
		menu.LoadLevelAfterStory ();
		Frame ();
		Assert.Equal ("9/10", menu.playerEnergy.text);
		Assert.Equal (1, Logged ("Scene loaded: HarborScene"));

		// With progress 1, the championship race saves the story entry's settings (Checkpoints, no
		// opponents, 3 laps) and loads CanyonScene.
		PlayerPrefs.SetInt (StoryManager.STORY_PROGRESS_KEY, 1);
		Start ();
		menu.ToChampionship ();
		menu.CheckEnergy ();
		Frame (30);
		menu.LoadLevelAfterStory ();
		Frame ();
		Assert.Equal ("Checkpoints", PlayerPrefs.GetString ("RaceType"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Opponents"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Laps"));
		Assert.Equal (1, Logged ("Scene loaded: CanyonScene"));
	}

	[Fact]
	public void ButtonClicksPlayTheButtonClip ()
	{
		Start ();
		menu.ToGarage ();
		menu.Next ();
		menu.BuyVehicle ();
		// These three calls, made without running a frame, are expected to log the button clip
		// twice.
		Assert.Equal (2, Logged ("Sound: Button"));
	}
}
