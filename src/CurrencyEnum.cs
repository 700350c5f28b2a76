/// <summary>
/// Names the currencies that PlayerData.currencyDict is keyed by.
/// </summary>
public enum CurrencyEnum
{
	Money,
	Energy,
	Exp
}
