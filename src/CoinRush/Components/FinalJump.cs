/*
 * Watches collisions ending on this object, and when the departing rigidbody is the coin's, sets
 * PlayerLeftJump and raises PlayerJumped.
 */
using System;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class FinalJump : MonoBehaviour
    {
        public bool PlayerLeftJump;
        public event EventHandler PlayerJumped;

        public void OnCollisionExit(Collision other)
        {
            Debug.LogFormat("FinalJump::CollisionExit::{0}", other.rigidbody.name);
            if (other.rigidbody == Coin.Instance.Body)
            {
                // Nothing in this class clears the flag, so it stays true once set.
                PlayerLeftJump = true;
                this.Raise(PlayerJumped);
            }
        }
    }
}
