/*
 * Names two kinds of endless generator: from a prefab list, or shuffled.
 */
namespace CoinRush.Enums
{
    public enum EndlessGeneratorType
    {
        FromPrefabList,
        Shuffled,
    }
}
