/*
 * Builds a debug panel of SegmentSelectionButtons by cloning a hidden template, one per segment in
 * the layout manager's test package. Buttons are built only when testing segments are enabled;
 * otherwise the list stays empty. Each click toggles that segment in TestIndexes and then relabels
 * every button, since positions shift. CreateNewLayout rebuilds the level through
 * DebugLevelRefresh only while the level completed menu is hidden and at least one segment is
 * chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using HyperCasual.Extensions;
using CoinRush.Utilities;

namespace CoinRush.Components
{
    public class TestSegmentSelection : MonoBehaviour
    {
        public GameObject Template;

        public List<SegmentSelectionButton> Buttons;
        public RunManager Run { get { return RunManager.Instance; } }

        public void CreateNewLayout()
        {
            LevelInterfaceManager interface_manager = this.Run.GetComponent<LevelInterfaceManager>();

            if (!interface_manager.LevelCompletedMenu.activeSelf)
            {
                LevelLayoutManager layout_manager = this.Run.GetComponent<LevelLayoutManager>();

                if (layout_manager.TestIndexes.Count > 0)
                {
                    DebugLevelRefresh.Perform();
                }
            }
        }

        public void Awake()
        {
            Template.SetActiveState(false);
            this.GenerateButtons();
        }

        void GenerateButtons()
        {
            this.Buttons = new List<SegmentSelectionButton>();
            LevelLayoutManager layout_manager = this.Run.GetComponent<LevelLayoutManager>();

            if (layout_manager.TestingSegmentsEnabled)
            {
                Transform button_parent = this.Template.transform.parent;
                var test_package = layout_manager.TestPackage;

                for (int index = 0; index < test_package.Target.Segments.Count; index += 1)
                {
                    GameObject segment = test_package.Target.Segments[index];
                    GameObject button_entity = GameObject.Instantiate<GameObject>(this.Template);
                    // SetParent keeps the world placement, so local z and scale are reset to match
                    // the template.
                    button_entity.transform.SetParent(button_parent);
                    button_entity.transform.SetLocalPositionZ(0);
                    button_entity.transform.localScale = this.Template.transform.localScale;
                    button_entity.SetActive(true);

                    // The segment's position in the package becomes the index stored in
                    // TestIndexes.
                    var button = button_entity.AddComponent<SegmentSelectionButton>().Initialize(index, segment);
                    // Added after the button's own handler, so the labels refresh only after
                    // membership has changed.
                    button_entity.GetComponent<Button>().onClick.AddListener(this.HandleIndexChange);
                    this.Buttons.Add(button);
                }
            }
        }

        private void HandleIndexChange()
        {
            foreach (var button in this.Buttons)
            {
                button.RefreshText();
            }
        }
    }
}
