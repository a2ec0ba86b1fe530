/*
 * In debug builds, spawns the debug view, debug menu and camera-setup UI from prefab fields. It
 * then shows the menu between runs and the camera setup during runs.
 */
using CoinRush.Utilities;
using HyperCasual.Extensions;
using System;
using System.Collections.Generic;
using CoinRush.Components.UIComponents.DebugUI;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace CoinRush.Components
{
    public class LevelDebugManager : MonoBehaviour
    {
        public GameObject DebugView;
        public GameObject DebugMenu;
        public GameObject DebugCameraSetup;
        public List<GameObject> CameraNodes;

        /// <summary>
        /// Conditional only removes compiled C# call sites; Unity invokes Start itself, so the
        /// isDebugBuild check below is what gates this code at run time.
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        public void Start()
        {
            Debug.Log("LevelDebugManager::Starting");
            if (Debug.isDebugBuild)
            {
                // Each field holds a prefab reference and is overwritten with the spawned
                // instance, so the run handlers below act on the scene copies.
                DebugView = GameUtilities.InstantiateEntity.Perform(DebugView).SetActiveSelf(true);
                DebugMenu = GameUtilities.InstantiateEntity.Perform(DebugMenu).SetActiveSelf(true);
                // Camera setup starts hidden and gets CameraNodes through Initialize; the chained
                // result is what ends up stored in the field.
                DebugCameraSetup = GameUtilities.InstantiateEntity.Perform(DebugCameraSetup).SetActiveSelf(false)
                    .GetComponent<CoinRush.Components.UIComponents.DebugUI.DebugCameraSetup>().Initialize(CameraNodes);

                RunManager.Instance.RunStarting += HandleRunStarted;
                RunManager.Instance.RunFinished += HandleRunFinished;
            }
        }

        private void HandleRunFinished(object sender, EventArgs args)
        {
            DebugMenu.SetActiveSelf(true);
            DebugCameraSetup.SetActiveSelf(false);
        }

        private void HandleRunStarted(object sender, EventArgs args)
        {
            DebugMenu.SetActiveSelf(false);
            // During a run the camera setup appears only when ActivateCameraSetupButtons.Active is
            // set.
            DebugCameraSetup.SetActiveSelf(ActivateCameraSetupButtons.Active);
        }
    }
}
