/*
 * Exposes a CAN replay's configuration to COM and .NET callers without holding the replay object
 * itself. Each instance keeps only a key string and a bus access manager, and each replay setting
 * resolves the current replay through KeyAccess.GetItem(Key) before reading or writing it. Setters
 * first require the parent replay to be stopped and not activated, throwing
 * InvalidOperationException otherwise. They then forward the value, and Mode is translated between
 * ReplayMode and RepeatType. The explicitly implemented IBnCANReplayConfiguration members pass
 * each get or set to an AutomationDispatcher, naming the matching property of
 * IBnCANReplayConfigurationInternal.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// No class interface is generated, so COM callers reach the members through
    /// IBnCANReplayConfiguration, which is marked as the default interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnCANReplayConfiguration))]
    public class BnCANReplayConfiguration : IBnCANReplayConfigurationInternal, IBnCANReplayConfiguration
    {
        /// <summary>
        /// Serialized reference to the replay, produced by GetKey in the constructor. Each replay
        /// setting is looked up again from this key on every access.
        /// </summary>
        private string _key;
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets a unique key for this instance.")]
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

        /// <summary>
        /// Manager that both produces the key and turns it back into the replay object. It must be
        /// set before GetKey or GetItem is called.
        /// </summary>
        private IBusAccessManager _keyaccess;
        
        [TypeConverter(typeof(ExpandableObjectConverter)),
         Browsable(true),
         Category("XmlDocSummary"),
         Description("Internal only: BusNavigator Serialization Service")]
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

        /// <summary>
        /// Get corresponding Item from Key.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnReplay GetItem(string Key)
        {
            // Resolves the key again on every call. The explicit cast throws InvalidCastException
            // if the resolved object is not an internal IBnReplay. A null result is turned into a
            // NullReferenceException, meaning the key no longer resolves to a replay.
            torneTec.BusNavigator.Automation.Internal.IBnReplay obj = (torneTec.BusNavigator.Automation.Internal.IBnReplay)KeyAccess.GetItem(Key);
            if (null == obj)
                throw new NullReferenceException("Object is not valid any more.");

            return obj;
        }

        /// <summary>
        /// Get Key from Item.
        /// </summary>
        public string GetKey(Object Item)
        {
            // Returns the manager's serialization info for the item, which is the string GetItem
            // later passes back to KeyAccess.GetItem.
            return KeyAccess.GetSerializationInfo(Item);
        }

        #region Interface IBnCANReplayConfiguration
        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets the name of the object.")]
        public string Name
        {
            get
            {
                // Fixed name, the same for every instance.
                return "ReplayConfiguration";
            }
        }

        /// <summary>
        /// Replay whose State and Activated values gate every setter. The checks read only this
        /// object, not the replay resolved from Key.
        /// </summary>
        private IBnCANReplayInternal _parent;
        [Browsable(true),
         TypeConverter(typeof(ExpandableObjectConverter)),
         Category("XmlDocSummary"),
         Description("")]
        public IBnCANReplayInternal Parent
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

        public BnCANReplayConfiguration(IBnCANReplayInternal parent, torneTec.BusNavigator.Automation.Internal.IBnReplay replay, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            // KeyAccess must be assigned before Key because GetKey calls through KeyAccess.
            // Swapping these two lines would call a method on a null manager and throw.
            this.KeyAccess = keyAccess;
            this.Key = GetKey(replay);
        }

        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets or sets the full file path name of the logfile.")]
        public string LogFileFullPath
        {
            get
            {
                return this.GetItem(Key).LogFileFullPath;
            }
            set
            {
                // The empty-value check runs before the state check, so a null or empty path is
                // rejected with ArgumentException even while the replay is running.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("LogFileFullPath should not be null or empty.");
                }

                // Either condition blocks the change. A stopped replay that is still activated
                // throws, and so does a deactivated replay whose State is not Stopped.
                if (Parent.State != RunState.Stopped || Parent.Activated)
                {
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                }

                this.GetItem(Key).LogFileFullPath = value;
            }
        }
        
        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets or sets the zero based index of the logfile section used for replay.")]
        public int LogFileSection
        {
            get
            {
                // LogFileSection is stored as the replay's ActiveSection. The setter passes the
                // value through with no range check, as the NumberOfPasses and Duration setters
                // do.
                return this.GetItem(Key).ActiveSection;
            }
            set
            {
                if (Parent.State != RunState.Stopped || Parent.Activated)
                {
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                }

                this.GetItem(Key).ActiveSection = value;
            }
        }
        
        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets or sets the number of times to replay the selected log file.")]
        public int NumberOfPasses
        {
            get
            {
                return this.GetItem(Key).NumberOfPasses;
            }
            set
            {
                if (Parent.State != RunState.Stopped || Parent.Activated)
                {
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                }

                this.GetItem(Key).NumberOfPasses = value;
            }
        }
        
        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets or sets the replay duration in seconds after which replay stops automatically.")]
        public double Duration
        {
            get
            {
                return this.GetItem(Key).Duration;
            }
            set
            {
                if (Parent.State != RunState.Stopped || Parent.Activated)
                {
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                }

                this.GetItem(Key).Duration = value;
            }
        }

        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets or sets whether to stop replay automatically (according to duration or number of passes).")]
        public ReplayMode Mode
        {
            get
            {
                // Maps each RepeatType to a ReplayMode; for example, RepeatOnNumberOfPasses gives
                // rmNOP. Any other RepeatType value throws ArgumentOutOfRangeException.
                switch (GetItem(Key).RepeatType)
                {
                    case RepeatType.NoRepeat:
                        return ReplayMode.rmNoRepeat;
                    case RepeatType.RepeatOnDuration:
                        return ReplayMode.rmDuration;
                    case RepeatType.RepeatOnNumberOfPasses:
                        return ReplayMode.rmNOP;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                if (Parent.State != RunState.Stopped || Parent.Activated)
                {
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                }

                // Applies the inverse mapping; for example, rmDuration writes RepeatOnDuration.
                // Because the state check runs first, an out-of-range ReplayMode raises
                // InvalidOperationException while the replay is active. It raises
                // ArgumentOutOfRangeException only once the replay is stopped and deactivated.
                switch (value)
                {
                    case ReplayMode.rmNoRepeat:
                        {
                            GetItem(Key).RepeatType = RepeatType.NoRepeat;
                            break;
                        }
                    case ReplayMode.rmDuration:
                        {
                            GetItem(Key).RepeatType = RepeatType.RepeatOnDuration;
                            break;
                        }
                    case ReplayMode.rmNOP:
                        {
                            GetItem(Key).RepeatType = RepeatType.RepeatOnNumberOfPasses;
                            break;
                        }
                    default:
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                }
            }
        }

        [Category("XmlDocSummary"),
         Browsable(true),
         Description("Gets or sets whether to start/stop a related monitor with the replay Start() and Stop() calls.")]
        public bool StartMonitorOnReplay
        {
            get
            {
                // The public StartMonitorOnReplay property maps to the replay's
                // StartMonitoringOnReplay property.
                return this.GetItem(Key).StartMonitoringOnReplay;
            }
            set
            {
                if (Parent.State != RunState.Stopped || Parent.Activated)
                {
                    throw new InvalidOperationException("Replay must be stopped and deactivated to configure it.");
                }

                this.GetItem(Key).StartMonitoringOnReplay = value;
            }
        }
        #endregion

        #region Interface IBnCANReplayConfigurationInternal
        /// <summary>
        /// Each instance creates one dispatcher at construction, and it serves all the explicit
        /// interface members below.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        /* Explicit interface member of IBnCANReplayConfiguration */

        string IBnCANReplayConfiguration.LogFileFullPath
        {
            get
            {
                // Asks the dispatcher for LogFileFullPath as declared on
                // IBnCANReplayConfigurationInternal, passing the expected type and the getter
                // name, then casts the returned object to string.
                return (string)dispatcher.PropertyGet(this, typeof(IBnCANReplayConfigurationInternal), "LogFileFullPath",
                    typeof(string), "get_LogFileFullPath");
            }
            set
            {
                // The value goes through the dispatcher with the same interface, property name and
                // type, plus the setter name, instead of calling the public setter directly.
                dispatcher.PropertySet(this, typeof(IBnCANReplayConfigurationInternal), "LogFileFullPath", value,
                    typeof(string), "set_LogFileFullPath");
            }
        }
        /* End of explicit interface member of IBnCANReplayConfiguration */

        /* Explicit interface member of IBnCANReplayConfiguration */

        int IBnCANReplayConfiguration.LogFileSection
        {
            get
            {
                // The (int) cast unboxes the dispatcher's result and throws InvalidCastException
                // unless the boxed value is exactly an int. The NumberOfPasses, Duration and
                // StartMonitorOnReplay getters unbox the same way.
                return (int)dispatcher.PropertyGet(this, typeof(IBnCANReplayConfigurationInternal), "LogFileSection",
                    typeof(int), "get_LogFileSection");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANReplayConfigurationInternal), "LogFileSection", value, typeof(int),
                    "set_LogFileSection");
            }
        }
        /* End of explicit interface member of IBnCANReplayConfiguration */

        /* Explicit interface member of IBnCANReplayConfiguration */

        int IBnCANReplayConfiguration.NumberOfPasses
        {
            get
            {
                return (int)dispatcher.PropertyGet(this, typeof(IBnCANReplayConfigurationInternal), "NumberOfPasses",
                    typeof(int), "get_NumberOfPasses");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANReplayConfigurationInternal), "NumberOfPasses", value, typeof(int),
                    "set_NumberOfPasses");
            }
        }
        /* End of explicit interface member of IBnCANReplayConfiguration */

        /* Explicit interface member of IBnCANReplayConfiguration */

        double IBnCANReplayConfiguration.Duration
        {
            get
            {
                return (double)dispatcher.PropertyGet(this, typeof(IBnCANReplayConfigurationInternal), "Duration",
                    typeof(double), "get_Duration");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANReplayConfigurationInternal), "Duration", value, typeof(double),
                    "set_Duration");
            }
        }
        /* End of explicit interface member of IBnCANReplayConfiguration */

        /* Explicit interface member of IBnCANReplayConfiguration */

        ReplayMode IBnCANReplayConfiguration.Mode
        {
            get
            {
                // Mode follows the same dispatcher pattern, with the result cast back to
                // ReplayMode.
                return (ReplayMode)dispatcher.PropertyGet(this, typeof(IBnCANReplayConfigurationInternal), "Mode",
                    typeof(ReplayMode), "get_Mode");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANReplayConfigurationInternal), "Mode", value, typeof(ReplayMode),
                    "set_Mode");
            }
        }
        /* End of explicit interface member of IBnCANReplayConfiguration */

        /* Explicit interface member of IBnCANReplayConfiguration */

        bool IBnCANReplayConfiguration.StartMonitorOnReplay
        {
            get
            {
                // StartMonitorOnReplay also goes through the dispatcher, naming the internal
                // interface's property and the bool type.
                return (bool)dispatcher.PropertyGet(this, typeof(IBnCANReplayConfigurationInternal), "StartMonitorOnReplay",
                    typeof(bool), "get_StartMonitorOnReplay");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANReplayConfigurationInternal), "StartMonitorOnReplay", value, typeof(bool),
                    "set_StartMonitorOnReplay");
            }
        }
        /* End of explicit interface member of IBnCANReplayConfiguration */

        #endregion
    }
}
