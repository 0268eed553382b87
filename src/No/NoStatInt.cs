/// <summary>
/// A saved whole number (coins, prices, stars, bests).
/// </summary>
public class NoStatInt : NoStat<int>
{
	public static NoStatInt Find(string inKey)
	{
		return Find<NoStatInt>(inKey);
	}
}
