namespace CoinRush.Enums
{
    /// <summary>
    /// Random (0) picks segments at random; Linear takes them in list order.
    /// </summary>
    public enum ShuffleType
    {
        Random,
        Linear,
    }
}
