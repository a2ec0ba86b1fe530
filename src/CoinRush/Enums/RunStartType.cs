/*
 * Names how a run starts: new, as a retry, or by reviving.
 */
namespace CoinRush.Enums
{
    public enum RunStartType
    {
        New,
        Retry,
        Revive,
    }
}
