/// <summary>
/// The int value is how many coins fly on a coin gain.
/// </summary>
public enum CoinNum
{
    less = 5,
}
