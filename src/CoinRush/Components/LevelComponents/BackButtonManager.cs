/*
 * Implements IInitializable with an Initialize that only logs. Instance has a private setter and
 * is not assigned here, so Exists returns false.
 */
using UnityEngine;
using HyperCasual.Extensions;
using HyperCasual.Data;
namespace CoinRush.Components.LevelComponents
{
    public class BackButtonManager : MonoBehaviour, IInitializable
    {
        public static BackButtonManager Instance { get; private set; }
        public static bool Exists { get { return Instance != null; } }

        public void Initialize()
        {
            Debug.Log("BackButtonManager::Initializing");
        }
    }
}
