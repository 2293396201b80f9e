using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using IBnMonitor = torneTec.BusNavigator.Automation.Internal.IBnMonitor;
    /// <summary>
    /// Wraps one internal monitor by serialization key, as BnFlexRayLogger does. Unlike the logger,
    /// Start and Stop here have no activation check.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnFlexRayMonitor))]
    [ComVisible(true)]
    public class BnFlexRayMonitor : IBnFlexRayMonitorInternal, IBnFlexRayMonitor
    {
        private string _key;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        private IBusAccessManager _keyaccess;
        [Category("XmlDocSummary")]
        [Browsable(true), TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Internal only: BusNavigator Serialization Service")]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Internal only: Retrieve the internal object for the given serialization key.
        /// </summary>
        /// <param name="Key">The serialization key.</param>
        /// <returns>The internal object (IBnMonitor)</returns>
        public IBnMonitor GetItem(string Key)
        {
            // The key is resolved on every call. A null result means the monitor no longer exists,
            // and an object of another type makes the cast throw InvalidCastException.
            IBnMonitor r = (IBnMonitor)KeyAccess.GetItem(Key);
            if (r == null)
            {
                // This is the same "object is gone" signal the logger wrappers use.
                throw new NullReferenceException("Object is not valid any more.");
            }
            return r;
        }

        /// <summary>
        /// Internal only: Retrieve the serialization key for an internal object.
        /// </summary>
        /// <param name="Item">The internal object.</param>
        /// <returns>The serialization key.</returns>
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets or sets the name of the object.")]
        public string Name
        {
            get { return GetItem(Key).Name; }
            set
            {
                // Null and empty names are rejected before the internal object is looked up.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Name should not be null or empty.");
                }
                GetItem(Key).Name = value;
            }
        }

        private object _parent;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets the parent object.")]
        public object Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        private BusType _bustype;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets the type of a bus system.")]
        public BusType BusType
        {
            get { return _bustype; }
            internal set { _bustype = value; }
        }

        /// <summary>
        /// Gets current run state (Running, Stopped).
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets current run state (Running, Stopped).")]
        public RunState State
        {
            get
            {
                // Only two states are reported: IsMonitoring true reads as Running, anything else
                // as Stopped.
                return GetItem(Key).IsMonitoring ? RunState.Running : RunState.Stopped;
            }
        }

        private IBnFlexRayMonitorConfigurationInternal _configuration;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets the configuration object."),
         TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayMonitorConfigurationInternal Configuration
        {
            get { return _configuration; }
            internal set { _configuration = value; }
        }

        private IBnCollectionClearRemoveInternal _collection;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Internal only."),
         TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return _collection; }
            set { _collection = value; }
        }

        /// <summary>
        /// Initializes a new instance of class <b>BnFlexRayMonitor</b>.
        /// </summary>
        /// <param name="parent">Parent element</param>
        /// <param name="monitor">Internal monitor reference</param>
        /// <param name="collection">Monitor collection</param>
        /// <param name="keyAccess">Generates serialization keys.</param>
        public BnFlexRayMonitor(object parent, IBnMonitor monitor, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            Parent = parent;
            KeyAccess = keyAccess;
            // KeyAccess must already be assigned here, because GetKey dereferences it.
            Key = GetKey(monitor);
            BusType = BusType.btFlexRay;
            Collection = collection;
            // The configuration gets this wrapper as parent and the same KeyAccess, so it also
            // reaches the internal monitoring options by key.
            Configuration = new BnFlexRayMonitorConfiguration(this, monitor.HostMonitoringOptions, KeyAccess);
        }

        /// <summary>
        /// Removes this monitor from a monitor collection.
        /// </summary>
        public void Remove()
        {
            // A monitor built without a collection is not removed anywhere, and no error is
            // raised.
            if (Collection != null)
            {
                Collection.Remove(this);
            }
        }

        /// <summary>
        /// Starts the monitoring.
        /// </summary>
        public void Start()
        {
            // The flag is written and then read back through a fresh lookup. A refused change
            // surfaces only as this exception.
            GetItem(Key).IsMonitoring = true;
            if (!GetItem(Key).IsMonitoring)
            {
                throw new InvalidOperationException("Start monitor failed.");
            }
        }

        /// <summary>
        /// Stops the monitoring.
        /// </summary>
        public void Stop()
        {
            // Same read-back check as in Start, with the expected value inverted.
            GetItem(Key).IsMonitoring = false;
            if (GetItem(Key).IsMonitoring)
            {
                throw new InvalidOperationException("Stop monitor failed.");
            }
        }

        /// <summary>
        /// Saves the BusNavigator monitoring data to a measurement data file.
        /// In tool testing mode it saves the generated mock data to the specified file.
        /// </summary>
        /// <param name="LogFileFullPath">The absolute path to the measurement data file including file name and file extension. 
        /// The file only contains the data that was gathered during the start/stop sequence.</param>
        /// <param name="LogFileFormat">Log file format.</param>
        public void SaveData(string LogFileFullPath, LogFileFormat LogFileFormat)
        {
            // Only null and empty paths are rejected here. Whether the file can be written is
            // decided by SaveMonitoringData.
            if (String.IsNullOrEmpty(LogFileFullPath))
            {
                throw new ArgumentException("LogFileFullPath should not be null or empty.");
            }
            GetItem(Key).SaveMonitoringData(LogFileFullPath);
        }

        /// <summary>
        /// Loads the specified BusNavigator monitoring data file.
        /// In tool testing mode it checks if the given file exists and loads
        /// the mock values from it.
        /// </summary>
        /// <param name="LogFileFullPath">The absolute path to the measurement data file that was recorded with the bus monitor. 
        /// This measurement data can be loaded into the bus monitor to emulate a bus simulation during ECU development.
        /// In contrast to the Logger object you can load only binary data (*.mldx)with the Monitor. 
        /// The measurement can be based on one or more .mldx  files, delivered as compressed .USmatlab or .zip file.</param>
        /// <param name="LogFileSection">Section number (0 = Complete file, > 0 = Single section from file). The measurement file is divided 
        /// into several parts; each one named by triggers during the record. To select one of these parts, use the LogFileSection property. 
        /// To access the complete log file (if, for example, no triggers were set during the record), use 0 for LogFileSection.</param>
        public void LoadData(string LogFileFullPath, int LogFileSection)
        {
            if (String.IsNullOrEmpty(LogFileFullPath))
            {
                throw new ArgumentException("LogFileFullPath should not be null or empty.");
            }
            // File.Exists also returns false for a directory, a malformed path or a path the
            // process cannot read. All of these end here as ArgumentException.
            if (!System.IO.File.Exists(LogFileFullPath))
            {
                throw new ArgumentException("LogFileFullPath does not exist.");
            }
            // LogFileSection is passed on unchecked: 0 selects the complete file, and a value
            // above 0 selects one section. Negative values are not filtered here.
            GetItem(Key).LoadMonitoringData(LogFileFullPath, LogFileSection);
        }

        #region auto generated methods/properties

        /// <summary>
        /// Every explicit IBnFlexRayMonitor member in this region passes its call to this
        /// dispatcher, giving IBnFlexRayMonitorInternal, the member name and the value or parameter
        /// types.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        // Internal implementation in class <b>BnFlexRayMonitor</b> for interface <b>IBnFlexRayMonitor</b>.
        // Interface is accessed using implicit object access (standard language mapping).

        string IBnFlexRayMonitor.@Name
	    {
	        get
	        {
	            // The value type and the "get_Name" signature given here have to match the public
	            // Name property above.
	            return (String)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Name",
	                                                                                            typeof(string),
	                                                                                             "get_Name");
	        }
	        set
	        {
	            dispatcher.PropertySet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Name",
	                                                                                             value,typeof(string),
	                                                                                             "set_Name");
	        }
	    }
        
        object IBnFlexRayMonitor.@Parent
	    {
	        get
	        {
	            return dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Parent",
	                                                                                            typeof(object),
	                                                                                             "get_Parent");
	        }
	    }
        
        BusType IBnFlexRayMonitor.@BusType
	    {
	        get
	        {
	            // The value is cast back to BusType, so the dispatcher must return the enum value,
	            // not its underlying integer.
	            return (BusType)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "BusType",
	                                                                                            typeof(BusType),
	                                                                                             "get_BusType");
	        }
	    }
        
        RunState IBnFlexRayMonitor.@State
	    {
	        get
	        {
	            return (RunState)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "State",
	                                                                                            typeof(RunState),
	                                                                                             "get_State");
	        }
	    }
        
        IBnFlexRayMonitorConfiguration IBnFlexRayMonitor.@Configuration
	    {
	        get
	        {
	            // The dispatcher is asked for the internal configuration type, and the result is
	            // cast to the public interface. The configuration object must implement both, or
	            // the cast throws InvalidCastException.
	            return (IBnFlexRayMonitorConfiguration)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Configuration",
	                                                                                            typeof(IBnFlexRayMonitorConfigurationInternal),
	                                                                                             "get_Configuration");
	        }
	    }
        
        void IBnFlexRayMonitor.@Remove()
	    {
	    // For methods without parameters, both arrays stay empty. Argument and type arrays must
	    // always have the same length and order.
	    object[] _internalargs = new object[]{};
        Type[] _internaltypes = new Type[]{};
	         dispatcher.MethodVoid(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Remove",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "Remove()");
	    }
        
        void IBnFlexRayMonitor.@Start()
	    {
	    object[] _internalargs = new object[]{};
        Type[] _internaltypes = new Type[]{};
	         dispatcher.MethodVoid(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Start",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "Start()");
	    }
        
        void IBnFlexRayMonitor.@Stop()
	    {
	    object[] _internalargs = new object[]{};
        Type[] _internaltypes = new Type[]{};
	         dispatcher.MethodVoid(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "Stop",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "Stop()");
	    }
        
        void IBnFlexRayMonitor.@SaveData( System.String LogFileFullPath,  LogFileFormat LogFileFormat)
	    {
	    // The arguments and their types are listed in the same order as the public SaveData
	    // parameters, path first, then format.
	    object[] _internalargs = new object[]{LogFileFullPath,  LogFileFormat};
        Type[] _internaltypes = new Type[]{typeof(string), typeof(LogFileFormat)};
	         dispatcher.MethodVoid(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "SaveData",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "SaveData( String ,  LogFileFormat )");
	    }
        
        void IBnFlexRayMonitor.@LoadData( System.String LogFileFullPath,  System.Int32 LogFileSection)
	    {
	    // The types are string and int, in the order of the public LoadData(string, int) above.
	    // Changing either signature requires changing this list to match.
	    object[] _internalargs = new object[]{LogFileFullPath,  LogFileSection};
        Type[] _internaltypes = new Type[]{typeof(string), typeof(int)};
	         dispatcher.MethodVoid(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayMonitorInternal),
	                                                                                             "LoadData",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "LoadData( String ,  int )");
	    }
	    #endregion
    }
}
