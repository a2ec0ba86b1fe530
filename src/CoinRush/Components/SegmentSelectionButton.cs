/*
 * Toggles one test segment's index in the layout manager's TestIndexes list and shows the state:
 * yellow while selected, white otherwise. When selected, the label adds the index's position in
 * TestIndexes to the segment name, so the order of selection is visible.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class SegmentSelectionButton : MonoBehaviour
    {
        public Int32 Index;
        public GameObject Segment;

        public static RunManager Run { get { return RunManager.Instance; } }

        public void OnEnable()
        {
            this.RefreshColor();
        }

        public SegmentSelectionButton Initialize(Int32 index, GameObject segment)
        {
            this.name = segment.name;
            this.Index = index;
            this.Segment = segment;

            // This handler is added before any the caller adds, and runtime UnityEvent listeners
            // run in the order added, so the list changes before TestSegmentSelection refreshes
            // the labels.
            this.GetComponent<Button>().onClick.AddListener(this.HandleButtonClick);
            this.GetComponentInChildren<Text>().text = segment.name;

            this.RefreshColor();
            this.RefreshText();

            return this;
        }

        private void HandleButtonClick()
        {
            LevelLayoutManager layout_manager = Run.GetComponent<LevelLayoutManager>();

            if (layout_manager.TestIndexes.Contains(Index))
            {
                this.GetComponent<Image>().color = Color.white;
                layout_manager.TestIndexes.Remove(Index);
            }
            else
            {
                this.GetComponent<Image>().color = Color.yellow;
                layout_manager.TestIndexes.Add(Index);
            }
        }

        public void RefreshText()
        {
            LevelLayoutManager layout_manager = Run.GetComponent<LevelLayoutManager>();

            // Example: with TestIndexes [4, 1], the button for index 1 reads Name [1] and index 4
            // reads Name [0]; removing 4 moves index 1 to [0], which is why every label is
            // refreshed after a click.
            String display_text = layout_manager.TestIndexes.Contains(Index) ?
                String.Format("{0} [{1}]", this.Segment.name, layout_manager.TestIndexes.IndexOf(Index)) :
                this.Segment.name;

            this.GetComponentInChildren<Text>().text = display_text;
        }

        void RefreshColor()
        {
            LevelLayoutManager layout_manager = Run.GetComponent<LevelLayoutManager>();
            Boolean is_contained = layout_manager.TestIndexes.Contains(Index);
            this.GetComponent<Image>().color = is_contained ? Color.yellow : Color.white;
        }
    }
}
