using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerData
{
	public static Dictionary<CurrencyEnum, Currency> currencyDict = new Dictionary<CurrencyEnum, Currency>();

	// Each currency is saved in PlayerPrefs under its name. Without a saved value it keeps its
	// starting value.
	public static void LoadAllCurrency()
	{
		foreach (Currency currency in currencyDict.Values) {
			currency.currentValue = PlayerPrefs.GetInt (currency.name, currency.startValue);
		}
	}

	public static void AddCurrency(CurrencyEnum currencyType, int value)
	{
		Currency currency = currencyDict [currencyType];
		currency.currentValue = Math.Min (currency.currentValue + value, currency.maxValue);
		PlayerPrefs.SetInt (currency.name, currency.currentValue);
	}

	public static bool DeductCurrency(CurrencyEnum currencyType, int value)
	{
		return DeductCurrency (currencyDict [currencyType], value);
	}

	public static bool DeductCurrency(Currency currency, int value)
	{
		if (currency.currentValue < value) {
			return false;
		}
		currency.currentValue -= value;
		PlayerPrefs.SetInt (currency.name, currency.currentValue);
		return true;
	}

	// state: 0 locked, 1 unlocked, 2 bought, as MenuManager.CheckUnlockState reads it.
	public static void Unlock(string name, int state)
	{
		PlayerPrefs.SetInt (name, state);
	}

	// True while nothing has unlocked the name yet, so a reward naming it would be new.
	public static bool CheckUnlock(string name)
	{
		return PlayerPrefs.GetInt (name) == 0;
	}

	public static void ClearData()
	{
		PlayerPrefs.DeleteAll ();
		foreach (Currency currency in currencyDict.Values) {
			currency.currentValue = currency.startValue;
		}
	}
}
