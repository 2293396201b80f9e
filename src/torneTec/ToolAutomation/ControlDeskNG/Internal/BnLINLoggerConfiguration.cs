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
    /// With ClassInterfaceType.None, COM clients see no generated class interface. They reach this
    /// object through IBnLINLoggerConfiguration, which the explicit implementations below route
    /// through the dispatcher.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnLINLoggerConfiguration))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BnLINLoggerConfiguration : IBnLINLoggerConfiguration, IBnLINLoggerConfigurationInternal
    {
        /// <summary>
        /// Each instance owns its own dispatcher. None is shared between configurations.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #region Explicit Interface Implementations

        #region IBnLINLoggerConfiguration

        string IBnLINLoggerConfiguration.LogFileFullPath
        {
            // The string arguments name the public property below and its accessors, together with
            // the internal interface type. They must be kept in step with those members when
            // either side is renamed.
            get { return (string)dispatcher.PropertyGet(this, typeof(IBnLINLoggerConfigurationInternal), "LogFileFullPath", typeof(string), "get_LogFileFullPath"); }
            set { dispatcher.PropertySet(this, typeof(IBnLINLoggerConfigurationInternal), "LogFileFullPath", value, typeof(string), "set_LogFileFullPath"); }
        }

        double IBnLINLoggerConfiguration.Duration
        {
            get { return (double)dispatcher.PropertyGet(this, typeof(IBnLINLoggerConfigurationInternal), "Duration", typeof(double), "get_Duration"); }
            set { dispatcher.PropertySet(this, typeof(IBnLINLoggerConfigurationInternal), "Duration", value, typeof(double), "set_Duration"); }
        }

        bool IBnLINLoggerConfiguration.OverwriteMode
        {
            get { return (bool)dispatcher.PropertyGet(this, typeof(IBnLINLoggerConfigurationInternal), "OverwriteMode", typeof(bool), "get_OverwriteMode"); }
            set { dispatcher.PropertySet(this, typeof(IBnLINLoggerConfigurationInternal), "OverwriteMode", value, typeof(bool), "set_OverwriteMode"); }
        }

        #endregion
        #endregion

        #region Public
        #region Properties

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

            // Assigned in the constructor from GetKey. Changing it afterwards retargets every
            // property to a different options object.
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
        public torneTec.BusNavigator.Automation.Internal.IBnHostLoggingOptions GetItem(string Key)
        {
            // Resolves the options object from the key on every call instead of caching it. If the
            // key no longer resolves, the null result becomes an exception, so callers never get a
            // null config.
            torneTec.BusNavigator.Automation.Internal.IBnHostLoggingOptions config =
                (torneTec.BusNavigator.Automation.Internal.IBnHostLoggingOptions)KeyAccess.GetItem(Key);
            if (config == null)
            {
                // Thrown both when the key no longer resolves and when KeyAccess returns something
                // other than null that is still a null reference after the cast.
                throw new System.NullReferenceException("Object is not valid any more.");
            }

            return config;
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
            // Fixed value. It does not depend on the key or the parent.
            get { return "LoggerConfiguration"; }
        }

        private IBnLINLoggerInternal _parent;// Parent
        [Category("XmlDocSummary")]
        [Description("")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLINLoggerInternal Parent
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
        #region IBnLINLoggerConfiguration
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
                // Only LogFileFullPath validates its value. Duration and OverwriteMode pass any
                // value through once the state check succeeds.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("LogFileFullPath should not be null or empty.");
                // Setters check this only after the value check and before GetItem, so a rejected
                // call leaves the options unchanged. Getters have no such check and can be read
                // while the logger is running.
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Logger must be stopped and deactivated to configure it.");
                GetItem(Key).LogFileFullPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the logging duration in seconds after which logging stops automatically.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets the logging duration in seconds after which logging stops automatically.")]
        [Browsable(true)]
        public double Duration
        {
            get
            {
                return GetItem(Key).Duration;
            }

            set
            {
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Logger must be stopped and deactivated to configure it.");
                GetItem(Key).Duration = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).")]
        [Browsable(true)]
        public bool OverwriteMode
        {
            get
            {
                return GetItem(Key).OverwriteEnabled;
            }

            set
            {
                if (Parent.State != torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped || Parent.Activated)
                    throw new InvalidOperationException("Logger must be stopped and deactivated to configure it.");
                // The public name OverwriteMode maps to OverwriteEnabled on the options object.
                GetItem(Key).OverwriteEnabled = value;
            }
        }

        #endregion //IBnLINLoggerConfiguration
        #endregion // Public

        public BnLINLoggerConfiguration(IBnLINLoggerInternal parent,
           torneTec.BusNavigator.Automation.Internal.IBnHostLoggingOptions config, IBusAccessManager keyAccess)
        {
            Parent = parent;
            KeyAccess = keyAccess;
            // Must run after KeyAccess is assigned, because GetKey reads KeyAccess. Only the key
            // is kept, not the options object itself, so every later access goes back through
            // KeyAccess.
            Key = GetKey(config);
        }
    }
}
