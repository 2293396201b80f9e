using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// Configuration view of one replay. Like BnReplay it keeps only a key and resolves the
    /// internal replay on each access. Every setter requires the parent replay to be stopped and
    /// deactivated.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnReplayConfiguration))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BnReplayConfiguration : IBnReplayConfiguration, IBnReplayConfigurationInternal
    {
        /// <summary>
        /// Forwards the explicit IBnReplayConfiguration members to the
        /// IBnReplayConfigurationInternal members of this same object.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #region Explicit Interface Implementations

        #region IBnReplayConfiguration

        string IBnReplayConfiguration.LogFileFullPath
        {
            get { return (string)dispatcher.PropertyGet(this, typeof(IBnReplayConfigurationInternal), "LogFileFullPath", typeof(string), "get_LogFileFullPath"); }
            set { dispatcher.PropertySet(this, typeof(IBnReplayConfigurationInternal), "LogFileFullPath", value, typeof(string), "set_LogFileFullPath"); }
        }

        int IBnReplayConfiguration.LogFileSection
        {
            get { return (int)dispatcher.PropertyGet(this, typeof(IBnReplayConfigurationInternal), "LogFileSection", typeof(int), "get_LogFileSection"); }
            set { dispatcher.PropertySet(this, typeof(IBnReplayConfigurationInternal), "LogFileSection", value, typeof(int), "set_LogFileSection"); }
        }

        int IBnReplayConfiguration.NumberOfPasses
        {
            get { return (int)dispatcher.PropertyGet(this, typeof(IBnReplayConfigurationInternal), "NumberOfPasses", typeof(int), "get_NumberOfPasses"); }
            set { dispatcher.PropertySet(this, typeof(IBnReplayConfigurationInternal), "NumberOfPasses", value, typeof(int), "set_NumberOfPasses"); }
        }

        double IBnReplayConfiguration.Duration
        {
            get { return (double)dispatcher.PropertyGet(this, typeof(IBnReplayConfigurationInternal), "Duration", typeof(double), "get_Duration"); }
            set { dispatcher.PropertySet(this, typeof(IBnReplayConfigurationInternal), "Duration", value, typeof(double), "set_Duration"); }
        }

        ReplayMode IBnReplayConfiguration.Mode
        {
            get { return (ReplayMode)dispatcher.PropertyGet(this, typeof(IBnReplayConfigurationInternal), "Mode", typeof(ReplayMode), "get_Mode"); }
            set { dispatcher.PropertySet(this, typeof(IBnReplayConfigurationInternal), "Mode", value, typeof(ReplayMode), "set_Mode"); }
        }

        bool IBnReplayConfiguration.StartMonitorOnReplay
        {
            get { return (bool)dispatcher.PropertyGet(this, typeof(IBnReplayConfigurationInternal), "StartMonitorOnReplay", typeof(bool), "get_StartMonitorOnReplay"); }
            set { dispatcher.PropertySet(this, typeof(IBnReplayConfigurationInternal), "StartMonitorOnReplay", value, typeof(bool), "set_StartMonitorOnReplay"); }
        }

        #endregion
        #endregion

        #region Public
        #region Properties

        /// <summary>
        /// The key of the same internal replay that the owning BnReplay addresses. It is derived
        /// once, in the constructor.
        /// </summary>
        private string _key;// Key
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        [Browsable(true)]
        public string Key
        {
            get
            {
                return _key;
            }

            internal set
            {
                _key = value;
            }
        }

        private IBusAccessManager _keyaccess;// KeyAccess
        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        public IBusAccessManager KeyAccess
        {
            get
            {
                return _keyaccess;
            }

            internal set
            {
                _keyaccess = value;
            }
        }
        #endregion //Properties
        #region Functions

        /// <summary>
        /// Internal only: Gets the internal object currently referenced by this instance by a specified key. 
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Key">The key of the referenced value. You can get this value easiyl using GetKey(Object).</param>
        /// <returns>The collection of items referenced in this instance.</returns>
        ///
        public torneTec.BusNavigator.Automation.Internal.IBnReplay GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnReplay replay =
                (torneTec.BusNavigator.Automation.Internal.IBnReplay)KeyAccess.GetItem(Key);
            // A null result means the internal replay no longer exists for this key.
            if (replay == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }

            return replay;
        }

        /// <summary>
        /// Internal only: Gets the key of the referenced object for internal purposes. 
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Item">The internal object to get the key for.</param>
        /// <returns>The key of the referenced value.</returns>
        ///
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the name of the object.")]
        [Browsable(true)]
        public string Name
        {
            // The name is a constant. It is not stored on the internal replay and cannot be set.
            get { return "ReplayConfiguration"; }
        }

        /// <summary>
        /// The owning replay wrapper. Every setter reads its State and Activated, so it must be
        /// non-null before any setter is used.
        /// </summary>
        private IBnReplayInternal _parent;// Parent
        [Category("XmlDocSummary")]
        [Description("")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnReplayInternal Parent
        {
            get
            {
                return _parent;
            }

            set
            {
                _parent = value;
            }
        }

        #endregion //Functions
        #region IBnReplayConfiguration
        /// <summary>
        /// Gets or sets the full file path name of the logfile.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets the full file path name of the logfile.")]
        [Browsable(true)]
        public String LogFileFullPath
        {
            get
            {
                return GetItem(Key).LogFileFullPath;
            }

            set
            {
                // The path is checked before the state, so a null or empty path raises
                // ArgumentException even while the replay is running.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("LogFileFullPath should not be null or empty.");
                // Both conditions are required: the state must be Stopped and Activated must be
                // false. A stopped but still activated replay is rejected. Each check resolves the
                // internal replay through the parent.
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                GetItem(Key).LogFileFullPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the zero based index of the logfile section used for replay.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets the zero based index of the logfile section used for replay.")]
        [Browsable(true)]
        public int LogFileSection
        {
            get
            {
                // Maps to the internal ActiveSection. No range check is made here; the value is
                // passed on unchanged.
                return GetItem(Key).ActiveSection;
            }

            set
            {
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                GetItem(Key).ActiveSection = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of times to replay the selected log file.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets the number of times to replay the selected log file.")]
        [Browsable(true)]
        public int NumberOfPasses
        {
            get
            {
                return GetItem(Key).NumberOfPasses;
            }

            set
            {
                // No check for zero or negative counts here; the value goes to the internal replay
                // as given.
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                GetItem(Key).NumberOfPasses = value;
            }
        }

        /// <summary>
        /// Gets or sets the replay duration in seconds after which replay stops automatically.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets the replay duration in seconds after which replay stops automatically.")]
        [Browsable(true)]
        public double Duration
        {
            get
            {
                return GetItem(Key).Duration;
            }

            set
            {
                // Duration is in seconds and is not range-checked here.
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                GetItem(Key).Duration = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to stop replay automatically (according to duration or number of passes).
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets whether to stop replay automatically (according to duration or number of passes).")]
        [Browsable(true)]
        public ReplayMode Mode
        {
            get
            {
                // Maps the internal RepeatType to ReplayMode: RepeatOnDuration to rmDuration,
                // RepeatOnNumberOfPasses to rmNOP, NoRepeat to rmNoRepeat. Any other value throws
                // instead of picking a mode.
                switch(GetItem(Key).RepeatType)
                {
                    case torneTec.BusNavigator.Automation.RepeatType.RepeatOnDuration:
                        return ReplayMode.rmDuration;
                    case torneTec.BusNavigator.Automation.RepeatType.RepeatOnNumberOfPasses:
                        return ReplayMode.rmNOP;
                    case torneTec.BusNavigator.Automation.RepeatType.NoRepeat:
                        return ReplayMode.rmNoRepeat;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            set
            {
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                // Inverse of the getter mapping. An undefined ReplayMode value, such as one cast
                // from an int, throws after the state check has passed and leaves RepeatType
                // unchanged.
                switch(value)
                {
                    case ReplayMode.rmDuration:
                        GetItem(Key).RepeatType = torneTec.BusNavigator.Automation.RepeatType.RepeatOnDuration;
                        break;
                    case ReplayMode.rmNoRepeat:
                        GetItem(Key).RepeatType = torneTec.BusNavigator.Automation.RepeatType.NoRepeat;
                        break;
                    case ReplayMode.rmNOP:
                        GetItem(Key).RepeatType = torneTec.BusNavigator.Automation.RepeatType.RepeatOnNumberOfPasses;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to start/stop a related monitor with the replay Start() and Stop() calls.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets whether to start/stop a related monitor with the replay Start() and Stop() calls.")]
        [Browsable(true)]
        public bool StartMonitorOnReplay
        {
            get
            {
                // The public StartMonitorOnReplay maps to the internal StartMonitoringOnReplay.
                return GetItem(Key).StartMonitoringOnReplay;
            }

            set
            {
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                GetItem(Key).StartMonitoringOnReplay = value;
            }
        }

        #endregion //IBnReplayConfiguration
        #endregion // Public

        public BnReplayConfiguration(IBnReplayInternal parent,
           torneTec.BusNavigator.Automation.Internal.IBnReplay replay, IBusAccessManager keyAccess)
        {
            // Parent and KeyAccess are set first, because GetKey needs KeyAccess.
            Parent = parent;
            KeyAccess = keyAccess;
            Key = GetKey(replay);
        }
    }
}
