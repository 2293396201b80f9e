/*
 * Wraps a bus monitor object from the internal object model so that it can be driven through COM
 * as a CAN monitor. The wrapper does not hold the monitor itself. It keeps the serialization key
 * that KeyAccess produces and resolves that key again through GetItem on every read or write, so
 * each access sees the current object or throws once the key no longer resolves. Parent, BusType,
 * Configuration and Collection are plain stored values set during construction. The explicit
 * IBnCANMonitor members, which COM clients reach through the default interface, do no work
 * themselves: each hands the call to the dispatcher, naming IBnCANMonitorInternal and the matching
 * member.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using torneTec.BusNavigator.Accessor;
    
    /// <summary>
    /// BnCANMonitor.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnCANMonitor))]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class BnCANMonitor : IBnCANMonitorInternal, IBnCANMonitor
    {
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get
            {
                return _key;
            }
            // Only code in this assembly can set this. The constructor fills it from
            // GetKey(monitor), and every monitor access below resolves through this value.
            internal set
            {
                _key = value;
            }
        }

        private string _key;

        /// <summary>
        /// Internal only: BnMonitor BusNavigator Serialization Service
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Internal only: BusNavigator Serialization Service")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess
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

        private torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;

        /// <summary>
        /// Resolves the key to the live monitor through KeyAccess and casts the result. A key that
        /// no longer resolves gives null, which becomes a NullReferenceException, so callers never
        /// receive a null monitor. A key that resolves to something other than an IBnMonitor makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnMonitor GetItem(string Key)
        {
            var item = (torneTec.BusNavigator.Automation.Internal.IBnMonitor)KeyAccess.GetItem(Key);
            if (item == null)
            {
                throw (new System.NullReferenceException("Object is not valid any more."));
            }
            return item;
        }

        /// <summary>
        /// Internal only: BnMonitor Serialization Service
        /// </summary>
        /// <param name="Item">Automation interface implementor</param>
        /// <returns>Returns the generated automation object if serialization succeeds, throws an exception otherwise.</returns>
        public string GetKey(object Item)
        {
            // Returns whatever string KeyAccess produces for the item. The constructor stores this
            // string as Key, so KeyAccess must already be set when this runs.
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets or sets the name of the object.")]
        public string Name
        {
            get
            {
                // The name is read from the freshly resolved monitor rather than cached, so a
                // rename made through another path shows up here.
                return (GetItem(Key)).Name;
            }
            set
            {
                // A null or empty name is refused before the monitor is resolved, so an invalid
                // name fails with ArgumentException even when the monitor is no longer valid.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentException("Name should not be null or empty.");
                }
                (GetItem(Key)).Name = value;
            }
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the parent object.")]
        public object Parent
        {
            get
            {
                return _parent;
            }
            internal set
            {
                _parent = value;
            }
        }

        private object _parent;

        /// <summary>
        /// Gets the type of a bus system.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the type of a bus system.")]
        public ControlDeskNG.BusType BusType
        {
            get
            {
                return _bustype;
            }

            // The constructor sets this to btCAN, and nothing else in this class changes it.
            internal set
            {
                _bustype = value;
            }
        }

        private ControlDeskNG.BusType _bustype;

        /// <summary>
        /// Gets current run state (Running, Stopped).
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets current run state (Running, Stopped).")]
        public ControlDeskNG.RunState State
        {
            get
            {
                // Maps the monitor's IsMonitoring flag to a run state: true gives Running and
                // false gives Stopped. No other RunState value is ever returned.
                if ((GetItem(Key)).IsMonitoring)
                {
                    return ControlDeskNG.RunState.Running;
                }
                else
                {
                    return ControlDeskNG.RunState.Stopped;
                }
            }
        }

        /// <summary>
        /// Gets the configuration object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the configuration object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCANMonitorConfigurationInternal Configuration
        {
            get
            {
                return _configuration;
            }

            internal set
            {
                _configuration = value;
            }
        }

        private IBnCANMonitorConfigurationInternal _configuration;

        /// <summary>
        /// Internal only.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Internal only.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCollectionClearRemoveInternal Collection
        {
            get
            {
                return _collection;
            }

            // Unlike the other stored members, this setter is public. Remove() works on whatever
            // collection is held here at the time of the call.
            set
            {
                _collection = value;
            }
        }

        private IBnCollectionClearRemoveInternal _collection;
    }


    /// <summary>
    /// BnCANMonitor.
    /// </summary>
    public partial class BnCANMonitor
    {
        /// <summary>
        /// Each wrapper owns its own dispatcher, and only the explicit IBnCANMonitor members below
        /// use it.
        /// </summary>
        private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="parent">Parent of this new object</param>
        /// <param name="monitor">Internal interface for monitor access</param>
        /// <param name="collection">Parent collection where this item is stored</param>
        /// <param name="keyAccess">Interface, to serialize and access the internal objects</param>
        
        public BnCANMonitor(object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitor monitor, IBnCollectionClearRemoveInternal collection, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
        {
            // The order matters: KeyAccess must be assigned before GetKey is called, because
            // GetKey serializes through it. Swapping these steps would call a method on a null
            // KeyAccess.
            Parent = parent;
            KeyAccess = keyAccess;

            Key = GetKey(monitor);

            BusType = BusType.btCAN;
            Collection = collection;

            // The configuration wrapper is built from the monitor object passed in, not from the
            // key. It is given the same KeyAccess instance.
            Configuration = new BnCANMonitorConfiguration(this, monitor.HostMonitoringOptions, KeyAccess);
            
        }

        /// <summary>
        /// Remove this item from parent collection.
        /// </summary>
        public void Remove()
        {
            // A wrapper created without a collection cannot remove itself, so the call returns
            // quietly instead of throwing.
            if (Collection == null)
            {
                return;
            }
            Collection.Remove(this);
        }

        /// <summary>
        /// Starts monitor.
        /// Restarts monitoring if monitor is already running.
        /// </summary>
        public void Start()
        {
            (GetItem(Key)).IsMonitoring  = true;

            // Error handling: Check results
            if (!(GetItem(Key)).IsMonitoring)
            {
                // The flag is read back from a fresh resolution after it is set. A monitor that
                // does not actually start is therefore reported as InvalidOperationException
                // rather than ignored. Setting true while the monitor is already running is passed
                // to the monitor unchanged.
                throw new InvalidOperationException("Start monitor failed.");
            }
        }

        /// <summary>
        /// Stops monitor.
        /// Does nothing if monitor is already stopped.
        /// </summary>
        public void Stop()
        {
            (GetItem(Key)).IsMonitoring = false;

            // Error handling: Check results
            if ((GetItem(Key)).IsMonitoring)
            {
                // This uses the same read-back as Start: if the monitor still reports monitoring
                // after the flag is cleared, the stop is treated as failed.
                throw new InvalidOperationException("Stop monitor failed.");
            }
        }
        
        /// <summary>
        /// Saves monitoring data to file.
        /// </summary>
        /// <param name="LogFileFullPath">Name of the log file.</param>
        /// <param name="LogFileFormat">Logfile format, ignored by CAN</param>
        public void SaveData(string LogFileFullPath, ControlDeskNG.LogFileFormat LogFileFormat)
        {
            // Precheck
            if (string.IsNullOrEmpty(LogFileFullPath))
            {
                // Only the path is checked here. LogFileFormat is accepted to match the interface
                // but is never passed to SaveMonitoringData.
                throw new System.ArgumentException("LogFileFullPath should not be null or empty.");
            }

            // Save file
            (GetItem(Key)).SaveMonitoringData(LogFileFullPath);
        }

        /// <summary>
        /// Loads monitoring data from file.
        /// </summary>
        /// <param name="LogFileFullPath">Name of the existing logfile</param>
        /// <param name="LogFileSection">Section of the logfile to load</param>
        public void LoadData(string LogFileFullPath, int LogFileSection)
        {
            // Precheck
            if (string.IsNullOrEmpty(LogFileFullPath))
            {
                throw new System.ArgumentException("LogFileFullPath should not be null or empty.");
            }
            // Existence is checked first, so a missing file fails with ArgumentException before
            // the monitor is resolved. LogFileSection is passed through without any range check.
            if (System.IO.File.Exists(LogFileFullPath) != true)
            {
                throw new System.ArgumentException("LogFileFullPath does not exist.");
            }

            // Load file
            (GetItem(Key)).LoadMonitoringData(LogFileFullPath, LogFileSection);
        }

        /// <summary>
        /// Both accessors pass IBnCANMonitorInternal, the property name, its type and the accessor
        /// name to the dispatcher instead of calling the public Name property directly.
        /// </summary>
        string torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof(IBnCANMonitorInternal), "Name", typeof(string), "get_Name");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANMonitorInternal), "Name", value, typeof(string), "set_Name");
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.Parent
        {
            get
            {
                return dispatcher.PropertyGet(this, typeof(IBnCANMonitorInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.BusType
        {
            get
            {
                return (ControlDeskNG.BusType)dispatcher.PropertyGet(this, typeof(IBnCANMonitorInternal), "BusType", typeof(ControlDeskNG.BusType), "get_BusType");
            }
        }

        ControlDeskNG.RunState torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.State
        {
            get
            {
                return (ControlDeskNG.RunState)dispatcher.PropertyGet(this, typeof(IBnCANMonitorInternal), "State", typeof(ControlDeskNG.RunState), "get_State");
            }
        }

        ControlDeskNG.IBnCANMonitorConfiguration torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.Configuration
        {
            get
            {
                // The dispatcher is given the internal configuration interface as the expected
                // type, and the result is then cast to the public interface. The returned object
                // must therefore implement IBnCANMonitorConfiguration for the cast to succeed.
                return (ControlDeskNG.IBnCANMonitorConfiguration)dispatcher.PropertyGet(this, typeof(IBnCANMonitorInternal), "Configuration", typeof(IBnCANMonitorConfigurationInternal), "get_Configuration");
            }
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.Remove()
        {
            // Parameterless methods pass empty argument and type arrays, together with a signature
            // string that names the method.
            dispatcher.MethodVoid(this, typeof(IBnCANMonitorInternal), "Remove", new object[0], new Type[0], "Remove()");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.Start()
        {
            dispatcher.MethodVoid(this, typeof(IBnCANMonitorInternal), "Start", new object[0], new Type[0], "Start()");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.Stop()
        {
            dispatcher.MethodVoid(this, typeof(IBnCANMonitorInternal), "Stop", new object[0], new Type[0], "Stop()");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.SaveData(string LogFileFullPath, ControlDeskNG.LogFileFormat LogFileFormat)
        {
            object[] arguments = new object[] { LogFileFullPath, LogFileFormat };
            Type[] argumentTypes = new Type[] { typeof(string), typeof(ControlDeskNG.LogFileFormat) };
            // Arguments and their types are listed in the same order as the public SaveData
            // parameters, with a matching signature string. Both values are handed on, even though
            // the public SaveData ignores the format.
            dispatcher.MethodVoid(this, typeof(IBnCANMonitorInternal), "SaveData", arguments, argumentTypes, "SaveData( String ,  LogFileFormat )");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitor.LoadData(string LogFileFullPath, int LogFileSection)
        {
            object[] arguments = new object[] { LogFileFullPath, LogFileSection };
            Type[] argumentTypes = new Type[] { typeof(string), typeof(int) };
            // LogFileSection is boxed as an int and described by typeof(int), mirroring the
            // parameter list of the public LoadData.
            dispatcher.MethodVoid(this, typeof(IBnCANMonitorInternal), "LoadData", arguments, argumentTypes, "LoadData( String ,  int )");
        }
    }
}
