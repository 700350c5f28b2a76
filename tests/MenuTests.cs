/*
 * Drives the menu scene through its panels, garage, quick-race options and settings, and checks
 * what each widget shows after frames of the player loop. Each test starts from empty saved data.
 * Start builds the scene, and calling it again stands for a restart that must reload saved values.
 * Between checks, menu calls or simulated key presses alternate with Frame. AssertPanel requires
 * that exactly one of five panels is active, and that the home image and back button match whether
 * that panel is the main one.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// A call that leaves two of the listed panels active, or none, fails here. The reset, energy
	/// and loading panels are outside this check.
	/// </summary>
	void AssertPanel (GameObject shown)
	{
		foreach (GameObject panel in new[] { menu.mainPanel, menu.garagePanel, menu.trackPanel, menu.settingsPanel, menu.champsionshipPanel }) {
			Assert.Equal (panel == shown, panel.activeSelf);
		}
		Assert.Equal (shown == menu.mainPanel, menu.homeImage.activeSelf);
		Assert.Equal (shown != menu.mainPanel, menu.backButton.activeSelf);
	}

	[Fact]
	public void StartUpShowsTheMainPanelAndTheSavedMoney ()
	{
		Start ();
		AssertPanel (menu.mainPanel);
		// Empty saved data is expected to give 100 money and full energy of 10 out of 10, with an
		// empty recharge clock.
		Assert.Equal ("100", menu.playerCurrency.text);
		Assert.Equal ("10/10", menu.playerEnergy.text);
		Assert.Equal (0, menu.energyClock.fillAmount);

		// Money is read from PlayerPrefs when the scene is built, so 250 saved before the second
		// Start shows as "250".
		PlayerPrefs.SetInt ("money", 250);
		Start ();
		Assert.Equal ("250", menu.playerCurrency.text);
	}

	[Fact]
	public void ButtonsBackAndEscapeMoveBetweenPanels ()
	{
		Start ();
		menu.ToGarage ();
		Frame ();
		AssertPanel (menu.garagePanel);
		menu.Back ();
		Frame ();
		AssertPanel (menu.mainPanel);
		menu.ToTrackSelection ();
		Frame ();
		AssertPanel (menu.trackPanel);
		// A key is read after the frame's UI update, so what it changes shows a frame later.
		PlayerLoop.PressKey (KeyCode.Escape);
		Frame (2);
		AssertPanel (menu.mainPanel);
		menu.ToChampionship ();
		Frame ();
		AssertPanel (menu.champsionshipPanel);
		// The reset panel opens over the championship panel rather than replacing it, so both stay
		// active until ToMenu.
		menu.ToReset ();
		Frame ();
		Assert.True (menu.resetPanel.activeSelf);
		Assert.True (menu.champsionshipPanel.activeSelf);
		menu.ToMenu ();
		Frame ();
		AssertPanel (menu.mainPanel);
		menu.ToSettings ();
		Frame ();
		AssertPanel (menu.settingsPanel);
		PlayerLoop.PressKey (KeyCode.Escape);
		Frame (2);
		AssertPanel (menu.mainPanel);
	}

	[Fact]
	public void GarageBrowsesVehiclesAndKeepsOnlyTheSelectedOne ()
	{
		Start ();
		menu.ToGarage ();
		Frame (30);
		Assert.Equal ("Falcon", menu.vehicleName.text);
		// Bar fills are compared to two decimal places, after the thirty frames above have run.
		Assert.Equal (0.4f, menu.topspeed_Statbar.fillAmount, 2);
		Assert.Equal (0.5f, menu.topspeed_Upgradebar.fillAmount, 2);

		menu.Next ();
		Frame ();
		Assert.Equal ("Viper", menu.vehicleName.text);
		Assert.Equal ("80", menu.vehiclePrice.text);
		Assert.True (menu.buyButton.gameObject.activeSelf);
		Assert.True (menu.vehicleUnBoughtImage.enabled);
		// Only the browsed vehicle's model is active. The three menu vehicles are listed in order,
		// with Viper second.
		Assert.Equal (new[] { false, true, false }, menu.menuVehicles.ConvertAll (v => v.vehicle.activeSelf).ToArray ());

		PlayerLoop.PressKey (KeyCode.RightArrow);
		Frame ();
		menu.Next ();
		Frame ();
		Assert.Equal ("Thunder", menu.vehicleName.text);
		// Thunder is locked, not just unbought, so the buy button hides and the reminder about
		// unlocking shows instead.
		Assert.True (menu.vehicleLockedImage.enabled);
		Assert.True (menu.PopUpReminderHowToUnlockBikes.activeSelf);
		Assert.False (menu.buyButton.gameObject.activeSelf);

		PlayerLoop.PressKey (KeyCode.LeftArrow);
		Frame (2);
		Assert.Equal ("Viper", menu.vehicleName.text);
		// Leaving without selecting brings the garage back to the selected vehicle, Falcon, not
		// the last one browsed.
		menu.Back ();
		menu.ToGarage ();
		Frame ();
		Assert.Equal ("Falcon", menu.vehicleName.text);

		menu.Next ();
		// After SelectVehicle, reopening the garage starts from Viper, so the selection is kept.
		menu.SelectVehicle ();
		menu.ToGarage ();
		Frame ();
		Assert.Equal ("Viper", menu.vehicleName.text);
	}

	[Fact]
	public void QuickRaceHoldsLapsAndOpponentsAndLocksTheLockedTrack ()
	{
		// The best time is looked up under a key joining the track's scene name and the race type.
		// It shows only after the race type is moved to LapKnockout.
		PlayerPrefs.SetString ("BestTimeHarborSceneLapKnockout", "1:23.45");
		Start ();
		menu.ToTrackSelection ();
		// Out-of-range changes clamp: -5 laps stops at 1 and -9 opponents at 0, while below, 2000
		// laps stops at 1000 and 10 opponents at 5.
		menu.AddLaps (-5);
		menu.AddOpponent (-9);
		Frame ();
		Assert.Equal ("1", menu.trackLaps.text);
		Assert.Equal ("0", menu.trackOpponents.text);
		menu.AddLaps (2000);
		menu.AddOpponent (10);
		menu.AddRaceType (1);
		Frame ();
		Assert.Equal ("1000", menu.trackLaps.text);
		Assert.Equal ("5", menu.trackOpponents.text);
		Assert.Equal ("LapKnockout", menu.trackRaceType.text);
		Assert.Equal ("How a LapKnockout race is won.", menu.trackDescription.text);
		Assert.Equal ("1:23.45", menu.trackBestTime.text);
		Assert.True (menu.raceButton.interactable);

		// Moving to the locked Canyon track keeps the chosen race type but disables the race
		// button.
		menu.Next ();
		Frame ();
		Assert.Equal ("Canyon", menu.trackNameText.text);
		Assert.Equal ("LapKnockout", menu.trackRaceType.text);
		Assert.False (menu.raceButton.interactable);
		Assert.True (menu.trackLockedImage.enabled);
		menu.Prev ();
		Frame ();
		Assert.Equal ("Harbor", menu.trackNameText.text);
	}

	[Fact]
	public void SettingsAreSavedOnBackAndShownAfterARestart ()
	{
		Start ();
		Assert.True (menu.touchToggle.isOn);
		menu.ToSettings ();
		menu.playerNameField.text = "Rider";
		menu.soundVolumeSlider.value = 0.25f;
		// Turning tilt on also turns touch off, as the checks after the restart show.
		menu.ToggleTilt (true);
		menu.autoAcceleration.isOn = true;
		Frame ();
		// The slider value reaches the global listener volume within the frame, before Back.
		Assert.Equal (0.25f, AudioListener.volume);
		// Back stores the settings, and the next Start reads them back into the widgets.
		menu.Back ();

		Start ();
		Assert.Equal ("Rider", menu.playerNameField.text);
		Assert.Equal (0.25f, menu.soundVolumeSlider.value);
		Assert.True (menu.tiltToggle.isOn);
		Assert.False (menu.touchToggle.isOn);
		Assert.True (menu.autoAcceleration.isOn);
	}
}
