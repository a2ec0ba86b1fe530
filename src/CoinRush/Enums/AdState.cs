/*
 * Names the states an ad moves through: idle, loading and shown.
 */
namespace CoinRush.Enums
{
    public enum AdState
    {
        Idle,
        Loading,
        Shown,
    }
}
