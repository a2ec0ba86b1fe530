/*
 * Holds three UI prefabs; Generate replaces each field with a scene instance of that prefab and
 * leaves an unset field null, so after the call the fields refer to the copies rather than the
 * prefabs.
 */
using System;
using UnityEngine;

namespace CoinRush.Data
{
    [Serializable]
    public class InGameUI
    {
        public GameObject Level;
        public GameObject LevelCompleted;
        public GameObject LevelFailed;

        public void Generate()
        {
            Level          = Load(Level);
            LevelCompleted = Load(LevelCompleted);
            LevelFailed    = Load(LevelFailed);
        }

        private GameObject Load(GameObject target)
        {
            return target != null ? UnityEngine.Object.Instantiate(target) : null;
        }
    }
}
