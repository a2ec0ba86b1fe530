// Stand-in for the HyperCasual framework's IInitializable.
namespace HyperCasual.Data
{
    /// <summary>
    /// A component set up by GameObjectExtensions.InitializeAll.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
