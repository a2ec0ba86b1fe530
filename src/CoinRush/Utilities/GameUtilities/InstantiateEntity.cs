/*
 * Clones components or GameObjects with a log line and names each copy after its source via
 * SetName. AndGet clones a GameObject and looks up T on the copy.
 */
using System;
using UnityEngine;
using HyperCasual.Extensions;

namespace CoinRush.Utilities.GameUtilities
{
    public static class InstantiateEntity
    {
        public static T Perform<T>(T target)
            where T : Component
        {
            Debug.LogFormat("Instantiating::{0}", target.name);

            return UnityEngine.Object.Instantiate<T>(target).SetName(target.name);
        }

        public static T AndGet<T>(GameObject target)
            where T : Component
        {
            // The target is a GameObject, so this uses the non-generic Perform overload.
            return Perform(target).GetComponent<T>();
        }

        public static GameObject Perform(GameObject target)
        {
            Debug.LogFormat("Instantiating::{0}", target.name);

            return UnityEngine.Object.Instantiate<GameObject>(target).SetName(target.name);
        }

    }
}
