/*
 * Checks that buying, upgrading, suit colour, energy recharge and clearing data change money and
 * saved state, and that those changes last through a restart. Each test seeds PlayerPrefs and then
 * calls Start. ToGarageAt opens the garage on a vehicle by index. A later Start stands for a
 * restart that must reload what was saved. SaveRechargeTime writes a backdated recharge time, so
 * recharge can be tested without waiting.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PlayerDataTests : SceneTest
{
	/// <summary>
	/// Steps Next once per index after opening, then runs one frame so the shown texts refresh.
	/// </summary>
	void ToGarageAt (int vehicle)
	{
		menu.ToGarage ();
		for (int i = 0; i < vehicle; i++) {
			menu.Next ();
		}
		Frame ();
	}

	[Fact]
	public void BuyingTakesThePriceAndStaysAfterARestart ()
	{
		PlayerPrefs.SetInt ("money", 50);
		Start ();
		ToGarageAt (1);
		// Viper costs 80, so with 50 money the button is not interactable, and calling BuyVehicle
		// anyway leaves both money and ownership unchanged.
		Assert.False (menu.buyButton.interactable);
		menu.BuyVehicle ();
		Frame ();
		Assert.Equal ("50", menu.playerCurrency.text);
		Assert.True (menu.buyButton.gameObject.activeSelf);

		PlayerPrefs.SetInt ("money", 100);
		Start ();
		ToGarageAt (1);
		Assert.True (menu.buyButton.interactable);
		menu.BuyVehicle ();
		Frame ();
		// With 100 money the purchase goes through: 100 − 80 = 20.
		Assert.Equal ("20", menu.playerCurrency.text);

		Start ();
		ToGarageAt (1);
		// After a restart Viper offers select instead of buy, so ownership and the reduced money
		// were saved.
		Assert.True (menu.selectButton.gameObject.activeSelf);
		Assert.False (menu.buyButton.gameObject.activeSelf);
		Assert.Equal ("20", menu.playerCurrency.text);
	}

	[Fact]
	public void UpgradingRaisesTheLevelUpToTheLast ()
	{
		PlayerPrefs.SetInt ("money", 20);
		Start ();
		ToGarageAt (0);
		// The first upgrade costs 30, so 20 money cannot pay for it, and the level and money stay
		// as they were.
		Assert.False (menu.upgradeButton.interactable);
		menu.UpgradeVehicle ();
		Frame ();
		Assert.Equal ("Level 1", menu.upgradeLevel.text);
		Assert.Equal ("20", menu.playerCurrency.text);

		PlayerPrefs.SetInt ("money", 100);
		Start ();
		ToGarageAt (0);
		Assert.Equal ("30", menu.vehiclePrice.text);
		menu.UpgradeVehicle ();
		Frame ();
		// Upgrade prices rise from 30 to 60. Two upgrades take 100 − 30 − 60 = 10, and then the
		// level reads Max Level! with no price and no upgrade button.
		Assert.Equal ("Level 2", menu.upgradeLevel.text);
		Assert.Equal ("60", menu.vehiclePrice.text);
		menu.UpgradeVehicle ();
		Frame (30);
		Assert.Equal ("Max Level!", menu.upgradeLevel.text);
		Assert.Equal ("", menu.vehiclePrice.text);
		Assert.Equal ("10", menu.playerCurrency.text);
		Assert.False (menu.upgradeButton.gameObject.activeSelf);
		// At the top level the top-speed bar reaches 0.6, up from Falcon's 0.4.
		Assert.Equal (0.6f, menu.topspeed_Statbar.fillAmount, 2);

		Start ();
		ToGarageAt (0);
		Assert.Equal ("Max Level!", menu.upgradeLevel.text);
	}

	[Fact]
	public void SuitColourWrapsAroundAndStaysAfterARestart ()
	{
		Start ();
		ToGarageAt (0);
		Assert.Equal ("Red", menu.pilotSuitText.text);
		// PrevSuit from Red wraps to Black, and two NextSuit calls then step from Black through
		// Red to Blue. The body texture follows the suit name.
		menu.PrevSuit ();
		Frame ();
		Assert.Equal ("Black", menu.pilotSuitText.text);
		Assert.Equal ("Black", menu.menuVehicles [0].bodyMaterial.mainTexture.name);
		menu.NextSuit ();
		menu.NextSuit ();
		Frame ();
		Assert.Equal ("Blue", menu.pilotSuitText.text);
		// A vehicle colour change leaves the suit untouched.
		menu.ChangeVehicleColor (5);
		Frame ();
		Assert.Equal ("Blue", menu.pilotSuitText.text);

		Start ();
		ToGarageAt (0);
		Assert.Equal ("Blue", menu.pilotSuitText.text);
		Assert.Equal ("Blue", menu.menuVehicles [0].bodyMaterial.mainTexture.name);
	}

	static void SaveRechargeTime (double intervalsAgo)
	{
		// Backdates the time by a number of recharge intervals, for example 2.5, and saves it in
		// round-trip "o" format with the invariant culture.
		DateTime time = DateTime.UtcNow.AddSeconds (-intervalsAgo * RechargeTimeManager.RECHARGE_SECONDS);
		PlayerPrefs.SetString (RechargeTimeManager.RECHARGE_TIME_KEY, time.ToString ("o", CultureInfo.InvariantCulture));
	}

	[Fact]
	public void EnergyRechargesAPointAnIntervalUpToTheMaximum ()
	{
		PlayerPrefs.SetInt ("energy", 0);
		Start ();
		// With no energy, CheckEnergy opens the energy panel and the menu state stays at Menu.
		menu.CheckEnergy ();
		Frame ();
		Assert.True (menu.energyPanel.activeSelf);
		Assert.Equal (MenuManager.MenuState.Menu, menu.menuState);

		PlayerPrefs.SetInt ("energy", 5);
		// Energy 5 with 2.5 intervals passed gains 2 whole points to reach 7, and the half
		// interval left over shows as a clock fill of 0.5.
		SaveRechargeTime (2.5);
		Start ();
		// The energy text is written before the recharge runs, so it shows a frame later.
		Frame ();
		Assert.Equal ("7/10", menu.playerEnergy.text);
		Assert.Equal (0.5f, menu.energyClock.fillAmount, 2);

		PlayerPrefs.SetInt ("energy", 9);
		// Energy 9 with 5 intervals passed stops at the maximum of 10, and a full bar shows an
		// empty clock.
		SaveRechargeTime (5);
		Start ();
		Frame ();
		Assert.Equal ("10/10", menu.playerEnergy.text);
		Assert.Equal (0, menu.energyClock.fillAmount);
		// While energy is full the saved time follows the clock, so spending starts a new interval.
		PlayerData.DeductCurrency (CurrencyEnum.Energy, 1);
		Frame ();
		Assert.Equal ("9/10", menu.playerEnergy.text);
		Assert.Equal (0, menu.energyClock.fillAmount, 2);
	}

	[Fact]
	public void ClearDataPutsEverythingBackToTheStart ()
	{
		PlayerPrefs.SetInt ("energy", 3);
		PlayerPrefs.SetInt ("money", 200);
		PlayerPrefs.SetInt (StoryManager.STORY_PROGRESS_KEY, 1);
		Start ();
		ToGarageAt (0);
		// Starting from 200 money, the upgrade takes 30 and Viper takes 80, which leaves 90. The
		// suit change costs nothing.
		menu.UpgradeVehicle ();
		menu.NextSuit ();
		menu.Next ();
		menu.BuyVehicle ();
		Frame ();
		Assert.Equal ("90", menu.playerCurrency.text);

		// After ClearData, Viper is unbought again, while its saved key is expected to read 1.
		menu.ClearData ();
		Frame ();
		Assert.True (menu.buyButton.gameObject.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("Viper"));
		menu.Prev ();
		Frame ();
		// Back on Falcon, money, energy, upgrade level and suit are all at their starting values.
		// The story progress seeded as 1 has returned to the first entry, Harbor Cup.
		Assert.True (menu.selectButton.gameObject.activeSelf);
		Assert.Equal ("100", menu.playerCurrency.text);
		Assert.Equal ("10/10", menu.playerEnergy.text);
		Assert.Equal ("Level 1", menu.upgradeLevel.text);
		Assert.Equal ("Red", menu.pilotSuitText.text);
		Assert.Equal ("Red", menu.menuVehicles [0].bodyMaterial.mainTexture.name);
		menu.ToChampionship ();
		Frame ();
		Assert.Equal ("Harbor Cup", menu.nameLevel.text);
	}
}
