/*
 * Checks each frame whether the coin has left the track, and if so calls Coin.SetFreeFalling. A
 * downward raycast that hits any collider at any distance clears both timers. Otherwise time
 * without ground accumulates. While that time is under TimeWithNoGroundMax, time spent moving
 * downward accumulates separately, so either limit can trigger the fall.
 */
using System;
using UnityEngine;

namespace CoinRush.Components
{
    public class FallDetector : MonoBehaviour
    {
        public Single TimeWithNoGroundMax;

        public Single FallTimeMax;

        public Single TimeWithNoGround { get; private set; }

        public Single TimeFalling;

        public Coin Coin { get; private set; }

        public void Awake()
        {
            this.Coin = GetComponent<Coin>();
        }

        public void Update()
        {
            // Coin is dead already
            if (!this.Coin.alive)
            {
                return;
            }

            Ray ray = new Ray(this.transform.position, Vector3.down);

            if (Physics.Raycast(ray, out RaycastHit _))
            {
                this.TimeWithNoGround = 0;
                this.TimeFalling = 0;
            }
            else
            {
                this.TimeWithNoGround += Time.deltaTime;

                if (this.TimeWithNoGround > this.TimeWithNoGroundMax)
                {
                    this.Coin.SetFreeFalling();
                }
                else
                {
                    // After 0.3 seconds without ground the rolling sound is stopped, even before
                    // any fall is declared.
                    if (this.TimeWithNoGround > 0.3f)
                    {
                        this.Coin.StopCoinSound();
                    }

                    Vector3 velocity = this.Coin.Body.velocity;

                    // If not falling
                    if (velocity.y >= 0)
                    {
                        this.TimeFalling = 0;
                    }
                    else
                    {
                        this.TimeFalling += Time.deltaTime;

                        // Example: with FallTimeMax 0.5 and TimeWithNoGroundMax 2, descending for
                        // 0.5 seconds without ground triggers the fall well before the 2 second
                        // limit; an upward bounce resets TimeFalling to zero.
                        if (this.TimeFalling >= this.FallTimeMax)
                        {
                            this.Coin.SetFreeFalling();
                        }
                    }
                }
            }
        }
    }
}
