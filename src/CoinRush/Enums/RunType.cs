namespace CoinRush.Enums
{
    /// <summary>
    /// Campaign plays the level list; Endless is not supported by RunManager.
    /// </summary>
    public enum RunType
    {
        Campaign,
        Endless,
    }
}
