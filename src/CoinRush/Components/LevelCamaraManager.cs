/*
 * Manages the selectable level cameras and the Cinemachine cameras used around the level end.
 * Initialize reads the saved camera index, subscribes to run and coin events and activates only
 * the selected target; RunManager.Instance and Coin.Instance must exist before it is called. On
 * the first run start every virtual camera, including the tunnel camera, is attached to the coin's
 * follow target. On the first run initialisation they are detached, and a coin fall also detaches
 * them so the view stops chasing it. The tunnel methods switch between the follow, tunnel entry
 * and tunnel cameras during the level finish.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Cinemachine;
using HyperCasual.Extensions;
using HyperCasual.Data;

namespace CoinRush.Components
{
    public class LevelCamaraManager : MonoBehaviour
    {
        /// <summary>
        /// Only the first instance to wake claims this; later instances leave it unchanged.
        /// </summary>
        public static LevelCamaraManager Instance;

        /// <summary>
        /// Position in Targets of the active camera; loaded from and saved to GamePrefs.
        /// </summary>
        public int Index;
        public GameObject MainCamera;
        public List<GameObject> Targets;
        public CinemachineVirtualCamera playerFollowCam;
        public CinemachineVirtualCamera enterTunnelCam;
        public CinemachineVirtualCamera tunnelCam;
        public Transform enterTunnelCamHolder;
        public RunManager Run { get { return RunManager.Instance; } }

        public GameObject GetActiveTarget()
        {
            return this.Targets[this.Index];
        }

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void Initialize()
        {
            Debug.Log("LevelCameraManager::Initializing");

            this.Index = Data.GamePrefs.GetLevelCamera();

            this.Run.RunInitialized += this.HandleRunInitialize;
            this.Run.RunStarting += this.HandleRunStarting;
            Coin.Instance.Falling += this.HandleFalling;
            Coin.Instance.EnteringSegment += EnteringSegment;

            this.ToggleCurrent();
        }

        void EnteringSegment(object sender, EventArgs args)
        {
            playerFollowCam.GetComponent<TransformReset>().Reset();

            playerFollowCam.gameObject.SetActiveState(true);
        }

        void HandleFalling(object sender, EventArgs args)
        {
            Debug.Log("LevelCameraManager::Handling Falling");
            var camera_targets = this.GenerateFullCameraTargets();

            foreach (var camera in camera_targets)
            {
                CinemachineVirtualCamera virtual_camera = camera.GetComponent<CinemachineVirtualCamera>();
                virtual_camera.Follow = null;
                virtual_camera.LookAt = null;
            }
        }

        void HandleRunStarting(object sender, EventArgs args)
        {
            Debug.Log("LevelCameraManager::Handling Run Starting");
            // The cameras are re-attached to the coin here only when ConsecutiveRuns is zero.
            if (this.Run.ConsecutiveRuns == 0)
            {
                this.InitializeCameras();
            }
        }

        void HandleRunInitialize(object sender, EventArgs args)
        {
            Debug.Log("LevelCameraManager::Handling Run Initialized");
            if (this.Run.ConsecutiveRuns == 0)
            {
                this.ResetCamerasWithMain();
            }
        }

        public void InitializeCameras()
        {
            Debug.Log("LevelCameraManager::Initializing Cameras");
            var camera_targets = this.GenerateFullCameraTargets();

            foreach (var camera in camera_targets)
            {
                CinemachineVirtualCamera virtual_camera = camera.GetComponent<CinemachineVirtualCamera>();
                // Follow and LookAt both point at the coin's follow target, and the camera's
                // TransformReset puts it back in its saved pose; GetComponentInChildren also finds
                // a TransformReset on the camera object itself.
                virtual_camera.Follow = Coin.Instance.FollowTarget;
                virtual_camera.LookAt = Coin.Instance.FollowTarget;
                camera.GetComponentInChildren<TransformReset>().Reset();
            }
        }

        public void ResetVirtualCameras()
        {
            var camera_targets = this.GenerateFullCameraTargets();

            foreach (var camera in camera_targets)
            {
                CinemachineVirtualCamera virtual_camera = camera.GetComponent<CinemachineVirtualCamera>();
                virtual_camera.Follow = null;
                virtual_camera.LookAt = null;
                camera.GetComponentInChildren<TransformReset>().Reset();
            }
        }

        public void ResetCamerasWithMain()
        {
            Debug.Log("LevelCameraManager::Resetting Cameras");
            // The main camera is reset before the virtual cameras are detached and reset.
            this.MainCamera.GetComponentInChildren<TransformReset>().Reset();
            this.ResetVirtualCameras();
        }

        public void ChangeCamera()
        {
            // Cycles through the targets: with 3 targets, Index 2 wraps to 0. The new index is
            // saved before the switch so it survives a restart.
            this.Index = (this.Index + 1) % this.Targets.Count;

            Data.GamePrefs.SetLevelCamera(this.Index);

            this.ToggleCurrent();
        }

        private void ToggleCurrent()
        {
            for (int index = 0; index < this.Targets.Count; index += 1)
            {
                this.Targets[index].SetActiveState(this.Index == index);
            }

            // CameraController.Instance is repointed at the active target, so every target must
            // carry a CameraController.
            CameraController.Instance = this.Targets[this.Index].GetComponent<CameraController>();
        }

        private List<GameObject> GenerateFullCameraTargets()
        {
            // ToList makes a new list, so adding the tunnel camera leaves Targets itself
            // untouched.
            List<GameObject> all_cameras = this.Targets.ToList();
            all_cameras.Add(tunnelCam.gameObject);

            return all_cameras;
        }

        public void StartFollowingPlayer()
        {
            tunnelCam.gameObject.SetActiveState(false);
            MainCamera.GetComponent<TransformReset>().Reset();
            playerFollowCam.gameObject.SetActiveState(true);
        }

        public void StopFollowingPlayer()
        {
            enterTunnelCam.gameObject.SetActiveState(false);
            tunnelCam.gameObject.SetActiveState(false);
            playerFollowCam.gameObject.SetActiveState(false);
        }

        public void StartEnterTunnelCam(LevelEndSegment currentTunel)
        {
            // The entry camera's holder is moved to the tunnel segment's entry start point before
            // that camera is enabled.
            enterTunnelCamHolder.transform.position = currentTunel.EndTunnelEntryCamStart.position;
            playerFollowCam.gameObject.SetActive(true);
            tunnelCam.gameObject.SetActive(false);
            enterTunnelCam.gameObject.SetActiveState(true);
            // The coroutine is started by its name string, so renaming HandleAnimationEnd breaks
            // this call without a compile error.
            StartCoroutine("HandleAnimationEnd");
        }

        public void StartTunnelCam()
        {
            tunnelCam.gameObject.SetActiveState(true);
            playerFollowCam.gameObject.SetActiveState(false);
            enterTunnelCam.gameObject.SetActiveState(false);
        }

        public IEnumerator HandleAnimationEnd()
        {
            // WaitForSeconds uses scaled time, so the one-second switch to the tunnel camera takes
            // longer when Time.timeScale is lowered.
            yield return new WaitForSeconds(1);
            StartTunnelCam();
        }
    }
}
