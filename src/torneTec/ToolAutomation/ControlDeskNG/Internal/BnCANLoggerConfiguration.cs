/*
 * Wraps the host logging options of one CAN logger as a COM object that stores only a key for the
 * options item and re-reads that item through an IBusAccessManager on every property access. COM
 * calls arrive at explicit IBnCANLoggerConfiguration members, which forward each get and set to an
 * AutomationDispatcher together with the name of the matching internal accessor. The public
 * setters write straight into the options item. Before writing, they require the parent logger to
 * be stopped and not activated, so changes are only accepted between logging runs. Reads have no
 * such state condition.
 */
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnCANLoggerConfiguration))]
    [ComVisible(true)]
    public class BnCANLoggerConfiguration : IBnCANLoggerConfiguration, IBnCANLoggerConfigurationInternal
    {
        /// <summary>
        /// One dispatcher per instance, used by both the getters and setters of the explicit COM
        /// members.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        private string _key;
        private IBusAccessManager _keyaccess;
        private IBnCANLoggerInternal _parent;

        #region Internal ctor

        /// <summary>
        /// KeyAccess is assigned before GetKey(config) because GetKey reads it; the config
        /// reference itself is not kept, only its key.
        /// </summary>
        public BnCANLoggerConfiguration(IBnCANLoggerInternal parent, IBnHostLoggingOptions config, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            this.Key = GetKey(config);
        }

        #endregion Internal ctor

        #region IBnCANLoggerConfiguration

        /// <summary>
        /// Explicit COM accessors: gets and sets both pass through the dispatcher, which receives
        /// the internal interface type, the property name, the value for sets, its type and the
        /// accessor name such as set_LogFileFullPath.
        /// </summary>
        string IBnCANLoggerConfiguration.LogFileFullPath
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof(IBnCANLoggerConfigurationInternal), "LogFileFullPath", typeof(string), "get_LogFileFullPath");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANLoggerConfigurationInternal), "LogFileFullPath", value, typeof(string), "set_LogFileFullPath");
            }
        }

        double IBnCANLoggerConfiguration.Duration
        {
            get
            {
                return (double)dispatcher.PropertyGet(this, typeof(IBnCANLoggerConfigurationInternal), "Duration", typeof(double), "get_Duration");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANLoggerConfigurationInternal), "Duration", value, typeof(double), "set_Duration");
            }
        }

        bool IBnCANLoggerConfiguration.OverwriteMode
        {
            get
            {
                return (bool)dispatcher.PropertyGet(this, typeof(IBnCANLoggerConfigurationInternal), "OverwriteMode", typeof(bool), "get_OverwriteMode");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANLoggerConfigurationInternal), "OverwriteMode", value, typeof(bool), "set_OverwriteMode");
            }
        }

        #endregion IBnCANLoggerConfiguration

        #region IBnCANLoggerConfigurationInternal

        /// <summary>
        /// Serialization string of the options item, fixed after construction by the internal
        /// setter.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        [Browsable(true)]
        public string Key
        {
            get
            {
                return this._key;
            }
            internal set
            {
                this._key = value;
            }
        }

        [Category("XmlDocSummary")]
        [Description("Internal only: BusNavigator Serialization Service")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get
            {
                return this._keyaccess;
            }
            internal set
            {
                this._keyaccess = value;
            }
        }

        /// <summary>
        /// Turns a key back into the options item. When the access manager returns null, this
        /// throws NullReferenceException instead of handing null to the properties below, so every
        /// get or set on a stale key fails with "Object is not valid any more.".
        /// </summary>
        public IBnHostLoggingOptions GetItem(string Key)
        {
            IBnHostLoggingOptions value = (IBnHostLoggingOptions)this.KeyAccess.GetItem(Key);
            if (value == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return value;
        }

        /// <summary>
        /// The access manager's serialization info for an item acts as its key; GetItem is the
        /// reverse lookup.
        /// </summary>
        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        #endregion IBnCANLoggerConfigurationInternal

        #region IBnObject

        /// <summary>
        /// This setter is public, unlike those of Key and KeyAccess. All three property setters
        /// below read Parent.State and Parent.Activated, so a null parent makes every configuration
        /// write throw NullReferenceException.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the parent object.")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCANLoggerInternal Parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }

        /// <summary>
        /// Fixed text, not read from the options item, so it still works after the key stops
        /// resolving.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the name of the object.")]
        [Browsable(true)]
        public string Name
        {
            get
            {
                return "LoggerConfiguration";
            }
        }

        #endregion IBnObject

        #region Properties

        [Category("XmlDocSummary")]
        [Description("Gets or sets the full file path name of the logfile.")]
        [Browsable(true)]
        public string LogFileFullPath
        {
            get
            {
                return this.GetItem(this.Key).LogFileFullPath;
            }
            // The argument check runs first, so a null or empty path throws ArgumentException even
            // while the logger is running. Then comes the state guard: State == Stopped with
            // Activated == true still throws InvalidOperationException, and only a stopped,
            // deactivated parent lets the write through.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("LogFileFullPath should not be null or empty.");
                }
                if ((this.Parent.State != RunState.Stopped) || (this.Parent.Activated))
                {
                    throw new InvalidOperationException("Logger must be stopped and deactivated to configure it.");
                }
                this.GetItem(this.Key).LogFileFullPath = value;
            }
        }

        [Category("XmlDocSummary")]
        [Description("Gets or sets the logging duration in seconds after which logging stops automatically.")]
        [Browsable(true)]
        public double Duration
        {
            get
            {
                return this.GetItem(this.Key).Duration;
            }
            // Same state guard as LogFileFullPath; the value itself, in seconds, is written to the
            // options item as given.
            set
            {
                if ((this.Parent.State != RunState.Stopped) || (this.Parent.Activated))
                {
                    throw new InvalidOperationException("Logger must be stopped and deactivated to configure it.");
                }
                this.GetItem(this.Key).Duration = value;
            }
        }

        [Category("XmlDocSummary")]
        [Description("Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).")]
        [Browsable(true)]
        public bool OverwriteMode
        {
            get
            {
                return this.GetItem(this.Key).OverwriteEnabled;
            }
            set
            {
                if ((this.Parent.State != RunState.Stopped) || (this.Parent.Activated))
                {
                    throw new InvalidOperationException("Logger must be stopped and deactivated to configure it.");
                }
                this.GetItem(this.Key).OverwriteEnabled = value;
            }
        }

        #endregion Properties
    }
}
