namespace CoinRush.Enums
{
    /// <summary>
    /// New is a level started from the menu; Next is one reached through the finish tunnel.
    /// </summary>
    public enum LevelType
    {
        New,
        Next,
    }
}
