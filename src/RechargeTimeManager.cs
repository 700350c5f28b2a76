using System;
using System.Globalization;
using UnityEngine;

public static class RechargeTimeManager
{
	// One energy point comes back for each interval, counted from the time saved under
	// RECHARGE_TIME_KEY, so the recharge goes on across restarts.
	public const double RECHARGE_SECONDS = 300;
	public const string RECHARGE_TIME_KEY = "RechargeTime";

	/// <summary>
	/// Adds the energy of every whole interval passed since the saved time, up to the maximum, and
	/// returns the part of the current interval that has passed, 0..1. While energy is full no time
	/// is counted: the saved time follows the clock.
	/// </summary>
	public static float GetFillAmountUntilNextRecharge()
	{
		Currency energy = PlayerData.currencyDict [CurrencyEnum.Energy];
		DateTime now = DateTime.UtcNow;
		if (energy.currentValue >= energy.maxValue || !PlayerPrefs.HasKey (RECHARGE_TIME_KEY)) {
			SaveRechargeTime (now);
			return 0;
		}

		DateTime last = DateTime.Parse (PlayerPrefs.GetString (RECHARGE_TIME_KEY), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		int intervals = (int)Math.Floor ((now - last).TotalSeconds / RECHARGE_SECONDS);
		if (intervals > 0) {
			PlayerData.AddCurrency (CurrencyEnum.Energy, intervals);
			last = last.AddSeconds (intervals * RECHARGE_SECONDS);
			SaveRechargeTime (last);
			if (energy.currentValue >= energy.maxValue) {
				return 0;
			}
		}
		return (float)Math.Max (0, Math.Min (1, (now - last).TotalSeconds / RECHARGE_SECONDS));
	}

	static void SaveRechargeTime(DateTime time)
	{
		PlayerPrefs.SetString (RECHARGE_TIME_KEY, time.ToString ("o", CultureInfo.InvariantCulture));
	}
}
