public class Currency
{
	public string name;
	public int currentValue;
	public int maxValue;
	// ClearData puts currentValue back to this.
	public int startValue;

	public Currency(string name, int value, int maxValue)
	{
		this.name = name;
		this.currentValue = value;
		this.startValue = value;
		this.maxValue = maxValue;
	}
}
