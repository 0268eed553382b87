/// <summary>
/// A saved text.
/// </summary>
public class NoStatString : NoStat<string>
{
}
