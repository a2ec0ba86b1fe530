/*
 * Builds analytics payloads as string-keyed dictionaries and sends them through LogDNA.Send.
 * Mission events chain private extension methods that each add fields to the same dictionary and
 * return it. These read the level from RunManager's LevelFunnelManager and the start type from
 * RunManager. LogSegmentsInfo and LogObstacleInfo store segment and obstacle details in static
 * fields, which only MissionFailed reads, so those calls must come first. Shop visits are queued
 * instead of sent, until SendVisitShopEvents sends and clears the queue.
 */
using HyperCasual.PsdkSupport;
using System.Collections.Generic;
using UnityEngine;

namespace CoinRush.Logging
{
    public static class SendDeltaEvent
    {
        /// <summary>
        /// Sent at once, unlike LogVisitShop, which only queues its payload.
        /// </summary>
        public static void LogGameTransaction(string itemSpent, int amountSpent, string itemAcquire, int amountAcquire, int preAmount, string itemAcquireType)
        {
            // Mission IDs are one-based: CurrentLevel 0 is logged as "1". This needs
            // RunManager.Instance with a LevelFunnelManager component, otherwise the line throws.
            int currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;

            var data = new Dictionary<string, object>();

            // The ID is sent as a string, while amounts stay ints.
            data[EventParams.missionID] = currentLevel.ToString();

            data[EventParams.itemSpent] = itemSpent;
            data[EventParams.amountSpent] = amountSpent;

            data[EventParams.itemAcquire] = itemAcquire;
            data[EventParams.amountAcquire] = amountAcquire;

            data[EventParams.precoinAmount] = preAmount;
            data[EventParams.itemAcquireType] = itemAcquireType;

            // Fields are written with the indexer, so a key set twice keeps its last value.
            LogDNA.Send(EventNames.gameTransaction, data);
        }

        /// <summary>
        /// Takes the same one-based level as LogGameTransaction, but the payload goes into
        /// visitShopEvents, not to LogDNA.
        /// </summary>
        public static void LogVisitShop(string visitResult, string paymentType, int precoinAmount, int amountSpent, string itemAcquired, string buttonSource, string locationSource, string currencyName)
        {
            int currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;

            var data = new Dictionary<string, object>();

            data[EventParams.missionID] = currentLevel.ToString();
            data[EventParams.visitResult] = visitResult;
            data[EventParams.paymentType] = paymentType;
            data[EventParams.precoinAmount] = precoinAmount;
            data[EventParams.amountSpent] = amountSpent;
            data[EventParams.itemAcquired] = itemAcquired;
            data[EventParams.buttonSource] = buttonSource;
            data[EventParams.locationSource] = locationSource;
            data[EventParams.currencyName] = currencyName;

            // Each call adds one entry, so repeated visits before a flush all get sent later, in
            // order.
            visitShopEvents.Add(data);
        }

        public static void PopupClosed(string location, string result)
        {
            // No +1 here, so this popup reports the zero-based level, one lower than the mission
            // events for the same level.
            int currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel;

            var data = new Dictionary<string, object>();

            data[EventParams.missionID] = currentLevel.ToString();
            data[EventParams.popupLocation] = location;
            data[EventParams.popupResult] = result;
            // The popup name is fixed, whatever location is passed in.
            data[EventParams.popupName] = "rateUs";

            LogDNA.Send(EventNames.popUp, data);
        }

        //log is called between segments so we need to change segment data between missions
        public static void LogSegmentsInfo(string lastActiveSeg, string preLastActiveSeg, int segmentIndex)
        {
            // Values are only stored here. They go out with the next MissionFailed and stay until
            // overwritten, even across missions.
            segmentName = lastActiveSeg;
            lastSegmentName = preLastActiveSeg;
            segmentNumber = segmentIndex;
        }

        //log is called when it hits the obstacle
        public static void LogObstacleInfo(string enemy)
        {
            // Kept until replaced, so a failure with no new obstacle hit reports the previous
            // name.
            obstacleName = enemy;
        }

        public static void MissionCompleted()
        {
            // Each step writes its own keys onto the same dictionary and returns it, so the chain
            // builds one payload.
            Dictionary<string, object> data = new Dictionary<string, object>()
            .AddMissionBase()
            .AddMissionStartType()
            .AddLevelScoreXP()
            .AddSkinInfo();
            LogDNA.Send(EventNames.missionCompleted, data);
        }

        public static void MissionFailed()
        {
            // Only a failure adds the segment and obstacle fields taken from the stored statics.
            Dictionary<string, object> data = new Dictionary<string, object>()
            .AddMissionBase()
            .AddMissionStartType()
            .AddLevelScoreXP()
            .AddSegmentsInfo()
            .AddObstacleInfo()
            .AddSkinInfo();
            LogDNA.Send(EventNames.missionFailed, data);
        }

        public static void MissionStarted(string segmentName = "")
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            .AddMissionBase()
            .AddMissionStartType()
            .AddLevelScoreXP()
            .AddSkinInfo();
            LogDNA.Send(EventNames.missionStarted, data);
        }

        //--- add info ---
        private static Dictionary<string, object> AddMissionStartType(this Dictionary<string, object> data)
        {
            // Starts as "new". Any start type other than Revive or Retry is logged as new.
            var missionStartedType = "new";
            //missionStartedType
            if (CoinRush.Components.RunManager.Instance.StartType == CoinRush.Enums.RunStartType.Revive)
            {
                missionStartedType = "revive";
            }
            else if (CoinRush.Components.RunManager.Instance.StartType == CoinRush.Enums.RunStartType.Retry)
            {
                missionStartedType = "retry";
            }

            // RunManager.Instance is read for each comparison, so it must exist when any mission
            // event is built.
            data[EventParams.missionStartedType] = missionStartedType;

            return data;
        }

        private static Dictionary<string, object> AddMissionBase(this Dictionary<string, object> data)
        {
            // isTutorial is always false in these payloads.
            data[EventParams.isTutorial] = false;
            // Mission info is added after isTutorial, in the same dictionary.
            return data.AddMissionInfo();
        }

        public static Dictionary<string, object> AddMissionId(this Dictionary<string, object> data)
        {
            // Same one-based level as AddMissionInfo, but only the ID is set, not the name.
            var currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;

            data[EventParams.missionID] = (currentLevel).ToString();
            return data;
        }

        private static Dictionary<string, object> AddMissionInfo(this Dictionary<string, object> data)
        {
            var currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;

            data[EventParams.missionID] = (currentLevel).ToString();
            // Name and ID carry the same number, so CurrentLevel 2 sends "3" for both.
            data[EventParams.missionName] = (currentLevel).ToString();
            return data;
        }

        private static Dictionary<string, object> AddLevelScoreXP(this Dictionary<string, object> data)
        {
            // userXP is always sent as 0.
            data[EventParams.userXP] = 0;
            return data;
        }

        private static Dictionary<string, object> AddSegmentsInfo(this Dictionary<string, object> data)
        {
            data[EventParams.segmentName] = segmentName;
            data[EventParams.lastSegmentName] = lastSegmentName;
            // Stored zero-based and sent one-based: segment index 0 is logged as 1.
            data[EventParams.segmentNumber] = (segmentNumber + 1);
            return data;
        }

        private static Dictionary<string, object> AddObstacleInfo(this Dictionary<string, object> data)
        {
            // Covers LogObstacleInfo(null), so the payload always holds a string.
            if(obstacleName == null)
            {
                obstacleName = string.Empty;
            }
            data[EventParams.obstacleName] = obstacleName;
            return data;
        }

        private static string obstacleName = string.Empty;
        private static string segmentName = string.Empty;
        private static string lastSegmentName = string.Empty;

        /// <summary>
        /// Pending shop payloads. LogVisitShop adds to it and SendVisitShopEvents empties it. Being
        /// static, it persists across scene loads.
        /// </summary>
        private static List<Dictionary<string, object>> visitShopEvents = new List<Dictionary<string, object>>();

        private static string shopVisitResult = "nothing";
        private static string paymentType = "softCurrency";

        /// <summary>
        /// Starts at 0, so a failure before any LogSegmentsInfo call reports segment 1 with empty
        /// names.
        /// </summary>
        private static int segmentNumber = 0;

        private static Dictionary<string, object> AddSkinInfo(this Dictionary<string, object> data)
        {
            // Uses the stored "selected_screen" string when that key exists, and the fixed name
            // otherwise.
            data[EventParams.skinName] = PlayerPrefs.HasKey("selected_screen") ? PlayerPrefs.GetString("selected_screen") : "NorsaNoMint";

            return data;
        }

        /// <summary>
        /// Event names given to LogDNA.Send. visitShop goes out only through SendVisitShopEvents.
        /// </summary>
        private static class EventNames
        {
            public const string missionFailed = "missionFailed";
            public const string missionCompleted = "missionCompleted";
            public const string missionStarted = "missionStarted";
            public const string popUp = "popUp";
            public const string gameTransaction = "gameTransaction";
            public const string visitShop = "visitShop";


        }

        /// <summary>
        /// Keys shared by every payload. Changing one renames that field in each event that uses
        /// it.
        /// </summary>
        private static class EventParams
        {
            public const string isTutorial = "isTutorial";
            public const string missionID = "missionID";
            public const string missionName = "missionName";
            public const string missionStartedType = "missionStartedType";
            public const string userXP = "userXP";
            public const string popupLocation = "popUpLocation";
            public const string popupResult = "popupResult";
            public const string popupName = "popUpName";
            public const string segmentName = "segmentName";
            public const string segmentNumber = "segmentNumber";
            public const string lastSegmentName = "lastSegmentName";
            public const string obstacleName = "obstacleName";
            public const string skinName = "skinName";

            //deltaEvents
            public const string itemSpent = "itemSpent";
            public const string amountSpent = "amountSpent";
            public const string itemAcquire = "itemAcquire";
            public const string amountAcquire = "amountAcquire";
            public const string itemAcquireType = "itemAcquireType";

            //visitShopEvent
            public const string visitResult = "visitResult";
            public const string paymentType = "paymentType";
            public const string precoinAmount = "precoinAmount";
            public const string itemAcquired = "itemAcquired";
            public const string buttonSource = "buttonSource";
            public const string locationSource = "locationSource";
            public const string currencyName = "currencyName";
        }

        public static void SendVisitShopEvents()
        {
            // Sends in the order the visits were logged.
            for (int i = 0; i < visitShopEvents.Count; i++)
            {
                LogDNA.Send(EventNames.visitShop, visitShopEvents[i]);
            }
            
            // Cleared after the loop, so an empty queue afterward means every entry was handed to
            // LogDNA.Send.
            visitShopEvents.Clear();
        }
        public static bool HasVisitShopEventsPending()
        {
            // True while LogVisitShop has queued payloads that have not been sent yet.
            return visitShopEvents.Count > 0;
        }
    }
}
