/// <summary>
/// The three ways to play; panels pass it as showParams[0].
/// </summary>
public enum GameMode
{
    TimeMode,
    FreeMode,
    TossMode,
}
