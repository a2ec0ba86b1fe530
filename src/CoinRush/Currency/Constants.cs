namespace CoinRush.Currency
{
    public static class Constants
    {
        /// <summary>
        /// Coins a revive costs on the revive screen.
        /// </summary>
        public const int REVIVE_COST = 50;
    }
}
