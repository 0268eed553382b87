/// <summary>
/// A saved flag; setting value saves it at once, as SetStat(v, true) does.
/// </summary>
public class NoStatBool : NoStat<bool>
{
	public new bool value
	{
		get { return base.value; }
		set { SetStat(value, true); }
	}

	public static NoStatBool Find(string inKey)
	{
		return Find<NoStatBool>(inKey);
	}
}
