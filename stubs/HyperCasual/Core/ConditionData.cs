// Stand-in for the HyperCasual framework's unlock condition.
using System;

namespace HyperCasual.Core
{
    /// <summary>
    /// Met once the statistic named stat reaches value; description tells the player what to do.
    /// </summary>
    [Serializable]
    public class ConditionData
    {
        public string stat;
        public int value;
        public string description;

        public bool DidComplete
        {
            get { return !string.IsNullOrEmpty(stat) && StatisticsService.GetStat(stat) >= value; }
        }
    }
}
