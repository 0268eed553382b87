/// <summary>
/// A saved number with a fraction.
/// </summary>
public class NoStatFloat : NoStat<float>
{
}
