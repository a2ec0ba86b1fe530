/*
 * Logs the name of any collider entering this object's trigger and raises Entered, without
 * filtering on what entered.
 */
using System;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class EndTunnelTrigger : MonoBehaviour
    {
        public event EventHandler Entered;

        public void OnTriggerEnter(Collider other)
        {
            Debug.LogFormat("EndTunnelTrigger::TriggerEnter::{0}", other.name);
            this.Raise(Entered);
        }
    }
}
