/*
 * Debug UI for choosing a camera. ActivateCameraSetupButtons flips a static Active flag on each
 * click and tints its button yellow when on and white when off. OnEnable reapplies the tint
 * because the flag outlives the button. DebugCameraSetup wires each of its CameraButtons to show
 * only the matching camera node.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents.DebugUI
{
    public class ActivateCameraSetupButtons: MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance shares one flag and it persists across scene loads.
        /// </summary>
        public static bool Active { get; private set; }
        public Button Button { get; private set;}

        public void Awake()
        {
            Button = GetComponent<Button>();
            Button.onClick.AddListener(ToggleState);
        }

        public void OnEnable()
        {
            Button.GetComponent<Image>().color = Active ? Color.yellow : Color.white;
        }

        private void ToggleState()
        {
            Active = !Active;
            Button.GetComponent<Image>().color = Active ? Color.yellow : Color.white;
        }
    }

    public class DebugCameraSetup : MonoBehaviour
    {
        public List<Button> CameraButtons;

        public List<GameObject> CameraNodes { get; private set; }


        public GameObject Initialize(List<GameObject> nodes)
        {
            CameraNodes = nodes;

            for (int i = 0; i < CameraButtons.Count; ++i)
            {
                // Copies i so each lambda keeps its own index. A for-loop variable captured
                // directly is shared by every handler and would hold CameraButtons.Count once the
                // loop ends.
                int camera_index = i;
                CameraButtons[i].onClick.AddListener(() => { ActivateCamera(camera_index); });
            }

            return gameObject;
        }

        private void ActivateCamera(int index)
        {
            for (int i = 0; i < CameraNodes.Count; ++i)
            {
                // With three nodes, index 1 leaves only node 1 active. An index past the node
                // count deactivates all of them.
                CameraNodes[i].SetActive(i == index);
            }
        }
    }
}
