/*
 * Exposes three logging options of a FlexRay logger to automation clients: log file path, duration
 * and overwrite mode. The wrapper stores no option values itself. It keeps a serialization key
 * taken at construction and resolves that key through the access manager on every read and write,
 * so the values live in the internal options object. Writes are refused unless the parent logger
 * is stopped and not activated. COM callers reach the explicit interface members, which hand each
 * access to a dispatcher with the internal interface and property name.
 */
using System;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Accessor;
using Intern=torneTec.BusNavigator.Automation.Internal;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// With no class interface generated and IBnFlexRayLoggerConfiguration as the default, COM
    /// clients see only that interface. Their calls therefore land in the explicit implementations
    /// rather than in the public properties.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnFlexRayLoggerConfiguration))]
    public class BnFlexRayLoggerConfiguration : IBnFlexRayLoggerConfigurationInternal, IBnFlexRayLoggerConfiguration
    {
        /// <summary>
        /// Serialization key of the wrapped options object, set once in the constructor; every
        /// option access looks the object up again by this key.
        /// </summary>
        private string _key;
        /// <summary>
        /// These System.ComponentModel attributes describe how the property is listed in a property
        /// grid.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        /// <summary>
        /// Access manager that turns internal objects into keys and keys back into objects; it must
        /// be set before GetKey or GetItem is called.
        /// </summary>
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
        /// <returns>The internal object (IBnHostLoggingOptions)</returns>
        public Intern.IBnHostLoggingOptions GetItem(string Key)
        {
            // The result is cast to the internal options type, so a key that resolves to another
            // kind of object throws InvalidCastException here.
            Intern.IBnHostLoggingOptions r = (Intern.IBnHostLoggingOptions)KeyAccess.GetItem(Key);
            // A null lookup means the key no longer resolves; it becomes an exception so callers
            // never receive a null options object.
            if (r == null)
            {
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
            // The constructor uses this to derive Key from the options object it is given.
            return KeyAccess.GetSerializationInfo(Item);
        }
        
        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets the name of the object.")]
        public string Name
        {
            // Fixed text that does not consult the options object, so it still answers after the
            // key stops resolving.
            get { return "LoggerConfiguration"; }
        }

        /// <summary>
        /// Logger that owns this configuration; the setters read its State and Activated flags, so
        /// it must be set before any option is written.
        /// </summary>
        private IBnFlexRayLoggerInternal _parent;
        [Category("XmlDocSummary")]
        [Browsable(true), Description(""),
         TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayLoggerInternal Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Gets or sets the full file path name of the logfile.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets or sets the full file path name of the logfile.")]
        public string LogFileFullPath
        {
            // Read from the options object on every call, so a value changed there by other code
            // shows up here with no copy to refresh.
            get { return GetItem(Key).LogFileFullPath; }
            set
            {
                // The argument check runs before the state check, so a null or empty path is
                // reported as ArgumentException even while the logger is running.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("LogFileFullPath should not be null or empty.");
                }
                // Both conditions must hold: state Stopped and not activated. A stopped logger
                // that is still activated is rejected too.
                if ((Parent.State != RunState.Stopped) || (Parent.Activated))
                {
                    throw new InvalidOperationException(
                        "Logger must be stopped and deactivated to configure it.");
                }
                // Reached only after both checks pass, so a rejected write leaves the stored path
                // unchanged.
                GetItem(Key).LogFileFullPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the logging duration in seconds after which logging stops automatically.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets or sets the logging duration in seconds after which logging stops automatically.")]
        public double Duration
        {
            // The value in seconds is passed through as given; this setter applies only the state
            // check.
            get { return GetItem(Key).Duration; }
            set
            {
                if ((Parent.State != RunState.Stopped) || (Parent.Activated))
                {
                    throw new InvalidOperationException(
                        "Logger must be stopped and deactivated to configure it.");
                }
                GetItem(Key).Duration = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).")]
        public bool OverwriteMode
        {
            // The public OverwriteMode name maps onto the OverwriteEnabled option of the internal
            // object.
            get { return GetItem(Key).OverwriteEnabled; }
            set
            {
                if ((Parent.State != RunState.Stopped) || (Parent.Activated))
                {
                    throw new InvalidOperationException(
                        "Logger must be stopped and deactivated to configure it.");
                }
                GetItem(Key).OverwriteEnabled = value;
            }
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="parent">Parent object.</param>
        /// <param name="config">FlexRay logging configuration.</param>
        /// <param name="keyAccess">Serialization service.</param>
        public BnFlexRayLoggerConfiguration(IBnFlexRayLoggerInternal parent, Intern.IBnHostLoggingOptions config, IBusAccessManager keyAccess)
        {
            Parent = parent;
            // Order matters here: KeyAccess must be assigned before GetKey runs, because GetKey
            // calls into it. Only the key of the options object is kept, not the object itself.
            KeyAccess = keyAccess;
            Key = GetKey(config);
        }

        #region auto generated methods/properties

        /// <summary>
        /// One dispatcher per wrapper instance; every explicit interface member below goes through
        /// it.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
	    
		// Internal implementation in class <b>BnFlexRayLoggerConfiguration</b> for interface <b>IBnFlexRayLoggerConfiguration</b>.
        // Interface is accessed using implicit object access (standard language mapping).
        
        System.String IBnFlexRayLoggerConfiguration.@LogFileFullPath
	    {
	        get
	        {
	            // The dispatcher receives this object, the internal interface type, the property
	            // name, its type and the accessor name. Its result is cast back to string for the
	            // COM caller.
	            return (System.String)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayLoggerConfigurationInternal),
	                                                                                             "LogFileFullPath",
	                                                                                            typeof(string),
	                                                                                             "get_LogFileFullPath");
	        }
	        set
	        {
	            // Writes pass the new value and its type along with the same description of the
	            // property.
	            dispatcher.PropertySet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayLoggerConfigurationInternal),
	                                                                                             "LogFileFullPath",
	                                                                                             value,typeof(string),
	                                                                                             "set_LogFileFullPath");
	        }
	    }
        
        System.Double IBnFlexRayLoggerConfiguration.@Duration
	    {
	        get
	        {
	            // Same pattern as for the path, with the result unboxed to double; a null result
	            // would throw on unboxing.
	            return (System.Double)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayLoggerConfigurationInternal),
	                                                                                             "Duration",
	                                                                                            typeof(double),
	                                                                                             "get_Duration");
	        }
	        set
	        {
	            dispatcher.PropertySet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayLoggerConfigurationInternal),
	                                                                                             "Duration",
	                                                                                             value,typeof(double),
	                                                                                             "set_Duration");
	        }
	    }
        
        System.Boolean IBnFlexRayLoggerConfiguration.@OverwriteMode
	    {
	        get
	        {
	            // Same pattern for the bool overwrite flag, under the public property name
	            // OverwriteMode.
	            return (System.Boolean)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayLoggerConfigurationInternal),
	                                                                                             "OverwriteMode",
	                                                                                            typeof(bool),
	                                                                                             "get_OverwriteMode");
	        }
	        set
	        {
	            dispatcher.PropertySet(this,
	                                                                                             
	                                                                                            typeof(IBnFlexRayLoggerConfigurationInternal),
	                                                                                             "OverwriteMode",
	                                                                                             value,typeof(bool),
	                                                                                             "set_OverwriteMode");
	        }
	    }
	    #endregion
    }
}
