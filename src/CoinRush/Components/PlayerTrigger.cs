/*
 * Logs whatever collider enters this trigger and raises Entered, without checking what that
 * collider belongs to.
 */
using System;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class PlayerTrigger : MonoBehaviour
    {
        public event EventHandler Entered;

        public void OnTriggerEnter(Collider other)
        {
            Debug.LogFormat("PlayerTrigger::TriggerEnter::{0}", other.name);
            this.Raise(Entered);
        }
    }
}
