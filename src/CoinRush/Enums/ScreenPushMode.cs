/*
 * Names whether pushing a screen deactivates the previous one or keeps it.
 */
namespace CoinRush.Enums
{
    public enum ScreenPushMode
    {
        DeactivatePrevious,
        KeepPreviousActive,
    }
}
