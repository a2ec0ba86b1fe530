// Stand-in for the HyperCasual framework's analytics event sender.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    public static class LogDNA
    {
        /// <summary>
        /// Logs the event with its parameters, e.g. "LogDNA::Send::popUp::{missionID=0, ...}".
        /// </summary>
        public static void Send(string eventName, Dictionary<string, object> data)
        {
            string parameters = data == null
                ? string.Empty
                : string.Join(", ", data.Select(pair => pair.Key + "=" + pair.Value));

            Debug.LogFormat("LogDNA::Send::{0}::{{{1}}}", eventName, parameters);
        }
    }
}
