/*
 * Holds the settings and run state of one replay for a given protocol type as plain properties,
 * with a per-instance GUID string as its ID. The constructor sets the source and replay log paths,
 * two passes, section 0, and turns the running and activated flags off. Duration, RepeatType,
 * Active and StartMonitoringOnReplay start at their type defaults.
 */
using System;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnReplay : IBnReplay, IBnNamedObject, IBnObject, IIdentity
    {
        private readonly string _id = Guid.NewGuid().ToString();

        public BnReplay(object parent, string name, ProtocolType protocolType)
        {
            IsValid = true;

            Parent = parent;
            Name = name;
            ProtocolType = protocolType;
            LogFileFullPath = @"d:\temp\test.csv";
            ReplayLogFileFullPath = @"d:\temp\test_.csv";
            // These are only starting values: every one has a public setter with no range check,
            // so callers can set any pass count or section index.
            NumberOfPasses = 2;
            ActiveSection = 0;
            IsReplayRunning = false;
            Activated = false;
        }

        #region Implementation of IBnStartFreeRawMessages

        public string StartPathFreeRawMessages
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region Implementation of IBnObject

        public object Parent { get; set; }

        #endregion

        public void ReplayStatusChanged(bool Running)
        {
            throw new NotImplementedException();
        }

        #region Implementation of IBnNamedObject

        public string Name { get; set; }

        #endregion

        #region Implementation of IBnReplay

        public ProtocolType ProtocolType { get; set; }

        public string LogFileFullPath { get; set; }

        public string ReplayLogFileFullPath { get; set; }

        public int NumberOfPasses { get; set; }

        public double Duration { get; set; }

        public torneTec.BusNavigator.Automation.RepeatType RepeatType { get; set; }

        public int ActiveSection { get; set; }

        public bool IsReplayRunning { get; set; }

        /// <summary>
        /// Active and Activated have separate storage, so setting one does not change the other.
        /// </summary>
        public bool Active { get; set; }

        public bool StartMonitoringOnReplay { get; set; }


        public bool Activated { get; set; }

        #endregion

        #region Implementation of IIdentity

        public string ID
        {
            get { return _id; }
        }

        public bool IsValid { get; set; }

        #endregion

        #region Implementation of IBnUniqueObject

        public string UniqueObjectIdentifier { get; set; }

        #endregion
    }
}
