/*
 * Drives a debug overlay. Awake blanks the text fields, and Start subscribes to the run's
 * RunInitialized and EnteringSegment events, which fill in the level name, segment name and
 * segment counter. Each frame, Update smooths the unscaled frame time and LateUpdate formats it as
 * fps and milliseconds. Start relies on RunManager.Instance already existing by then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class LevelDebugDisplay : MonoBehaviour
    {
        public RunManager Run { get { return RunManager.Instance; } }
        public Coin Player { get { return Coin.Instance; } }

        public Text LevelNameDisplay;
        public Text SegmentNameDisplay;
        public Text SegmentCountDisplay;
        public Text FPSDisplay;

        public float DeltaTime { get; private set; }

        public void Awake()
        {
            this.LevelNameDisplay.text = string.Empty;

            this.SegmentNameDisplay.text = string.Empty;
            this.SegmentCountDisplay.text = string.Empty;

            this.FPSDisplay.text = string.Empty;
        }

        public void Start()
        {
            Run.RunInitialized += this.HandleRunInitialized;
            Run.EnteringSegment += this.HandleEnteringSegment;
        }

        private void HandleEnteringSegment(object sender, EventArgs args)
        {
            // A null last segment and one whose ToString gives "Segment" are both shown as
            // "StartSegment".
            var segment_name = RunManager.Instance.GetLastActiveSegment() == null ? 
                "StartSegment" : RunManager.Instance.GetLastActiveSegment().ToString();
            segment_name = segment_name == "Segment" ? "StartSegment" : segment_name;

            this.SegmentNameDisplay.text = segment_name;
            
            var layout_manager = Run.GetComponent<LevelLayoutManager>();

            // Shows CurrentSegmentIndex against LayoutTemplate.Count, e.g. "3/8".
            this.SegmentCountDisplay.text = string.Format("{0}/{1}", 
                                                            layout_manager.CurrentSegmentIndex,
                                                            layout_manager.LayoutTemplate.Count);
        }

        private void HandleRunInitialized(object sender, EventArgs args)
        {
            var funnel_manager = Run.GetComponent<LevelFunnelManager>();
            this.LevelNameDisplay.text = string.Format("{0}", funnel_manager.LevelList.name);

            var layout_manager = Run.GetComponent<LevelLayoutManager>();

            var segment_name = RunManager.Instance.GetLastActiveSegment() == null ? 
                "StartSegment" : RunManager.Instance.GetLastActiveSegment().ToString();
            segment_name = segment_name == "Segment" ? "StartSegment" : segment_name;

            this.SegmentNameDisplay.text = segment_name;
            // At initialization the counter is fixed to start at 1 rather than reading
            // CurrentSegmentIndex.
            this.SegmentCountDisplay.text = string.Format("1/{0}", layout_manager.LayoutTemplate.Count);
        }

        public void Update()
        {
            // Exponential moving average with weight 0.1: from 0.020 s, a 0.030 s frame moves it
            // to 0.021 s, so a single spike barely shows.
            DeltaTime += (Time.unscaledDeltaTime - DeltaTime) * 0.1f;
        }

        public void LateUpdate()
        {
            var ms = DeltaTime * 1000.0f;
            var fps = 1.0f / DeltaTime;
            // Argument 1 is fps with no decimals and argument 0 is ms to one decimal: DeltaTime
            // 0.0167 gives "60fps" over "[16.7ms]".
            this.FPSDisplay.text = string.Format("{1:0.}fps\n[{0:0.0}ms]", ms, fps);
        }
    }
}
