/*
 * Runs the level finish sequence and moves the end segment into place for the next level.
 * HandleCoin disconnects the joystick and starts a coroutine. That coroutine tweens the coin
 * sideways to the landing marker and waits for the player to leave the final jump. It then spins
 * the coin graphics while steering the coin onto the marker, and finally holds a reduced
 * horizontal velocity for three seconds. PrepareForNextLevel raises gravity fourfold and slows the
 * coin; the speed restore trigger later undoes this, using the gravity cached in Start, and stops
 * the spin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using HyperCasual.Data;
using UnityEngine;
using UnityEngine.UI;
using HyperCasual.Extensions;

namespace CoinRush.Components
{
    public class LevelFinishManager : MonoBehaviour
    {
        /// <summary>
        /// Gravity as it was at Start; HandleSpeedRestoreRequested restores it after
        /// PrepareForNextLevel has multiplied Physics.gravity.
        /// </summary>
        public Vector3 Gravity { get; private set; }
        public Coroutine RotationProcess { get; private set; }
        public RunManager Run { get { return RunManager.Instance; } }
        public GameObject EnterCamera;
        public GameObject TunnelCamera;

        public void Start()
        {
            this.Gravity = Physics.gravity;
        }

        public Coroutine HandleCoin()
        {
            Debug.Log("LevelFinishManager::Overriding Coin Controls");
            Joystick.Instance.Disconnect();

            // Returning the Coroutine lets a caller yield until the whole finish sequence has
            // ended.
            return StartCoroutine(this.PerformFinishAnimation());
        }

        public Coroutine ResetEndSegmentLocation()
        {
            return StartCoroutine(this.PrepareForNextLevel());
        }

        IEnumerator PerformFinishAnimation()
        {
            Coin coin = Coin.Instance;
            coin.alive = true;
            coin.targetRatio = 0;
            coin.CoinForwardSpeed = 8.5f;

            LevelEndSegment end_segment = this.GetComponent<LevelLayoutManager>().EndSegment;

            end_segment.CameraEnterTrigger.Entered += this.HandleEnterCameraRequested;
            end_segment.CameraTunnelTrigger.Entered += this.HandleTunnelCameraRequested;

            end_segment.SpeedRestoreTrigger.Entered += this.HandleSpeedRestoreRequested;
            end_segment.RegisterTrigger.Entered += this.HandleRegisterTriggerEntered;

            Transform landing_marker = end_segment.LandingTarget;
            // LeanTween moves only the x coordinate over one second, lining the coin up with the
            // marker while its other coordinates follow its own motion.
            LeanTween.moveX(coin.gameObject, landing_marker.position.x, 1);

            SingletonLoad<SoundManager>.Instance.PlaySound("Jump");
            yield return new WaitUntil(() => end_segment.FinalJump.PlayerLeftJump);

            Debug.Log("LevelFinishManager::Player Jumped");
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            // alive is cleared only after the jump; FallDetector ignores the coin while it is not
            // alive.
            coin.alive = false;
            SingletonLoad<SoundManager>.Instance.PlaySound("Tunnel");

            // The spin loop never ends by itself and is stopped only by StopRotation, called from
            // the speed restore trigger.
            this.RotationProcess = StartCoroutine(this.Rotate());
            yield return StartCoroutine(this.PerformLanding(landing_marker));

            // The velocity is read after landing and scaled: (0, -5, 10) becomes (0, -3, 6), and
            // its y is then replaced every frame.
            yield return StartCoroutine(this.ApplyVelocity(coin.Body.velocity * 0.6f));
            Debug.Log("LevelFinishManager::Sequence Completed");
        }

        void HandleSpeedRestoreRequested(object sender, EventArgs args)
        {
            // Undoes the finish adjustments: normal time scale, the gravity saved in Start, no
            // spin and the coin's default forward speed.
            Time.timeScale = 1;
            Physics.gravity = this.Gravity;

            this.StopRotation();
            Coin.Instance.ResetForwardSpeed();

            this.GetComponent<LevelLayoutManager>().SetCurrentSegmentIndex(-1);
        }

        private void HandleRegisterTriggerEntered(object sender, EventArgs args)
        {
            SingletonLoad<SoundManager>.Instance.PlayConflictingSound("EnterRegister");
        }

        private void HandleTunnelCameraRequested(object sender, EventArgs args)
        {
        }

        private void HandleEnterCameraRequested(object sender, EventArgs args)
        {
        }

        IEnumerator PrepareForNextLevel()
        {
            LevelCamaraManager camera_manager = this.GetComponent<LevelCamaraManager>();
            camera_manager.ResetVirtualCameras();

            LevelEndSegment end_segment = this.GetComponent<LevelLayoutManager>().EndSegment;
            Coin coin = Coin.Instance;
            Vector3 coin_previous_position = coin.transform.position;

            // Gravity stays at four times its normal value until the speed restore trigger resets
            // it.
            Physics.gravity *= 4;
            coin.CoinForwardSpeed = (coin.OriginalForwardSpeed * 0.55f);
            // Parenting first makes the coin move with the segment; assigning the parent keeps the
            // coin's world position at this moment.
            coin.transform.parent = end_segment.transform;
            end_segment.transform.position = -end_segment.End.localPosition;
            
            // The coin moved by the same vector as the segment, and the main camera is shifted by
            // it too so the view relative to the coin does not jump.
            Vector3 translation_vector = coin.transform.position - coin_previous_position;
            camera_manager.MainCamera.transform.position += translation_vector;

            // One frame passes before the coin is unparented and the cameras are attached to it
            // again.
            yield return null;

            Time.timeScale = 1;
            coin.transform.parent = null;

            camera_manager.InitializeCameras();
        }

        IEnumerator PerformLanding(Transform landing_marker)
        {
            Debug.Log("LevelFinishManager::Performing Landing");

            Coin coin = Coin.Instance;
            Rigidbody coin_body = coin.Body;
            // Gravity is off so that steering alone decides the path; it is switched back on once
            // the coin is snapped onto the marker.
            coin_body.useGravity = false;

            float speed = coin_body.velocity.magnitude;
            Vector3 target_velocity = (landing_marker.position - coin.transform.position).normalized * speed;
            Vector3 distance = landing_marker.position - coin.transform.position;

            // Keeps the starting speed magnitude and turns the velocity toward the marker by a
            // fraction of ten times the frame time each frame. The loop stops once the marker is
            // at most 1 unit ahead on z; if that already holds, the coin is snapped at once.
            while (distance.z > 1)
            {
                coin_body.velocity = Vector3.Lerp(coin_body.velocity, target_velocity, Time.deltaTime * 10);
                target_velocity = (landing_marker.transform.position - coin.transform.position).normalized * speed;
                distance = landing_marker.position - coin.transform.position;
                yield return null;
            }

            coin.transform.SetGlobalPosition(landing_marker.position);
            coin.transform.rotation = Quaternion.identity;
            coin_body.useGravity = true;

            coin.RaiseCoinLanded();
        }

        IEnumerator ApplyVelocity(Vector3 velocity)
        {
            Debug.Log("LevelFinishManager::Applying Velocity");
            float time_left = 3;

            while (time_left > 0)
            {
                // Only x and z are forced; y is taken from the body each frame so gravity still
                // acts.
                velocity.y = Coin.Instance.Body.velocity.y;
                Coin.Instance.Body.velocity = velocity;

                time_left -= Time.deltaTime;
                yield return null;
            }
        }

        IEnumerator Rotate()
        {
            Debug.Log("LevelFinishManager::Rotating");
            while (true)
            {
                Coin.Instance.RotateGraphics();
                yield return null;
            }
        }

        private void StopRotation()
        {
            if (this.RotationProcess != null)
            {
                Debug.Log("LevelFinishManager::Stopping Rotation Process");
                StopCoroutine(this.RotationProcess);
            }
        }
    }
}
