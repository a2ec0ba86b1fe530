/*
 * Copies a ScriptableObject with a log line and names the copy after its source; edits to the copy
 * leave the source asset unchanged.
 */
using System;
using UnityEngine;
using CoinRush.Extensions;

namespace CoinRush.Utilities
{
    public static class InstantiateData
    {
        public static T Perform<T>(T target)
            where T : ScriptableObject
        {
            Debug.LogFormat("Instantiating::{0}", target.name);

            return UnityEngine.Object.Instantiate<T>(target).SetName(target.name);
        }
    }
}
