/*
 * Exposes one BusNavigator CAN logging object to COM automation clients. Only a key is kept. It is
 * made from the logging object in the constructor, and Name, Activated, State, Start and Stop turn
 * it back into the live BusNavigator object through GetItem each time they run. GetItem throws
 * once the key no longer resolves. The explicit IBnCANLogger members seen by COM hand each call to
 * an AutomationDispatcher, naming the matching IBnCANLoggerInternal member. Key, Parent, BusType,
 * Configuration and Collection are plain stored values, and Remove hands the wrapper to its owning
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Accessor;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// Implements IBnCANLoggerInternal interface.
    /// </summary>
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnCANLogger))]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BnCANLogger : IBnCANLogger, IBnCANLoggerInternal
    {
        /// <summary>
        /// Serialization key of the BusNavigator logging object. It is stored in place of the
        /// object and resolved again on every live access.
        /// </summary>
        private string _key;
        /// <summary>
        /// Both makes the key (GetKey) and resolves it (GetItem), so it must be assigned before any
        /// of those calls.
        /// </summary>
        private IBusAccessManager _keyaccess;
        private object _parent;
        private BusType _bustype;
        /// <summary>
        /// Built once in the constructor from the logging object's HostLoggingOptions.
        /// </summary>
        private IBnCANLoggerConfigurationInternal _configuration;
        /// <summary>
        /// Owning collection; it may be null, and then Remove does nothing.
        /// </summary>
        private IBnCollectionClearRemoveInternal _collection;

        /// <summary>
        /// Each instance has its own dispatcher, used only by the explicit IBnCANLogger members.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        /// <summary>
        /// Creates a new instance of the class BnCANLogger.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="logger">The logging object in BusNavigator.</param>
        /// <param name="collection">The collection object.</param>
        /// <param name="keyAccess">The KeyAccess object.</param>
        public BnCANLogger(object parent, IBnLogging logger, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            // KeyAccess has to be set before the Key line below, because GetKey reads KeyAccess;
            // swapping the two lines makes GetKey dereference a null field.
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            // The logger reference itself is not kept. Later reads get whatever object the key
            // resolves to at that moment, or an exception if it resolves to nothing.
            this.Key = GetKey(logger);
            // Fixed to CAN; nothing in this class changes it afterwards.
            this.BusType = BusType.btCAN;

            this.Collection = collection;

            // The configuration gets this wrapper as parent and the same key access manager, so it
            // resolves its own items through the same service.
            this.Configuration = new BnCANLoggerConfiguration(this, logger.HostLoggingOptions, this.KeyAccess);
        }

        #region IBnCANLogger Members
        /// <summary>
        /// COM-facing members: each passes this instance, the internal interface type, the member
        /// name, its declared type and the accessor name (for example "get_Name") to the
        /// dispatcher, then casts the returned object to the public type.
        /// </summary>
        string IBnCANLogger.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof(IBnCANLoggerInternal), "Name", typeof(string), "get_Name");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANLoggerInternal), "Name", value, typeof(string), "set_Name");
            }
        }

        object IBnCANLogger.Parent
        {
            get
            {
                return dispatcher.PropertyGet(this, typeof(IBnCANLoggerInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        BusType IBnCANLogger.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof(IBnCANLoggerInternal), "BusType", typeof(BusType), "get_BusType");
            }
        }

        bool IBnCANLogger.Activated
        {
            get
            {
                return (bool)dispatcher.PropertyGet(this, typeof(IBnCANLoggerInternal), "Activated", typeof(bool), "get_Activated");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnCANLoggerInternal), "Activated", value, typeof(bool), "set_Activated");
            }
        }

        RunState IBnCANLogger.State
        {
            get
            {
                return (RunState)dispatcher.PropertyGet(this, typeof(IBnCANLoggerInternal), "State", typeof(RunState), "get_State");
            }
        }

        IBnCANLoggerConfiguration IBnCANLogger.Configuration
        {
            get
            {
                // The dispatcher is given the internal configuration type, but the result is cast
                // to IBnCANLoggerConfiguration. The returned object must implement both
                // interfaces, or the cast throws InvalidCastException.
                return (IBnCANLoggerConfiguration)dispatcher.PropertyGet(this, typeof(IBnCANLoggerInternal), "Configuration", typeof(IBnCANLoggerConfigurationInternal), "get_Configuration");
            }
        }

        void IBnCANLogger.Remove()
        {
            // Methods without parameters pass empty argument and type arrays plus a signature
            // string such as "Remove()".
            dispatcher.MethodVoid(this, typeof(IBnCANLoggerInternal), "Remove", new object[0], new Type[0], "Remove()");
        }

        void IBnCANLogger.Start()
        {
            dispatcher.MethodVoid(this, typeof(IBnCANLoggerInternal), "Start", new object[0], new Type[0], "Start()");
        }

        void IBnCANLogger.Stop()
        {
            dispatcher.MethodVoid(this, typeof(IBnCANLoggerInternal), "Stop", new object[0], new Type[0], "Stop()");
        }
        #endregion

        #region IBnCANLoggerInternal Members
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        [Browsable(true)]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Description("Internal only: BusNavigator Serialization Service")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Gets the BusNavigator logging object for the given key.
        /// </summary>
        public IBnLogging GetItem(string Key)
        {
            // A null result means the BusNavigator object behind the key is gone; it is reported
            // as NullReferenceException with its own message. If the key resolves to some other
            // type, the cast throws InvalidCastException instead.
            IBnLogging item = (IBnLogging)KeyAccess.GetItem(Key, new object[0]);
            if (item == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return item;
        }

        /// <summary>
        /// Gets the key of the given BusNavigator object.
        /// </summary>
        public string GetKey(object Item)
        {
            // The key is the serialization string the access manager produces for the item.
            // GetItem expects exactly that string back.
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
                // No caching: each read resolves the key again, so a rename made inside
                // BusNavigator shows up at once.
                return GetItem(Key).Name;
            }
            set
            {
                // Both null and "" are rejected before any lookup, but a whitespace-only name such
                // as " " passes the check.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentException("Name should not be null or empty.");
                }
                GetItem(Key).Name = value;
            }
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the parent object.")]
        public object Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Gets the type of a bus system.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the type of a bus system.")]
        public BusType BusType
        {
            get { return _bustype; }
            internal set { _bustype = value; }
        }

        /// <summary>
        /// Gets or sets the activated flag.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets or sets the activated flag.")]
        public bool Activated
        {
            // Activated is the BusNavigator Enabled flag, read and written live through the key.
            get { return GetItem(Key).Enabled; }
            set { GetItem(Key).Enabled = value; }
        }

        /// <summary>
        /// Gets current run state (Running, Stopped).
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets current run state (Running, Stopped).")]
        public RunState State
        {
            get
            {
                // Only a true IsLoggingRunning gives Running; every other case reports Stopped.
                if (GetItem(Key).IsLoggingRunning)
                {
                    return RunState.Running;
                }
                return RunState.Stopped;
            }
        }

        /// <summary>
        /// Gets the configuration object.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Gets the configuration object.")]
        [Category("XmlDocSummary")]
        public IBnCANLoggerConfigurationInternal Configuration
        {
            get { return _configuration; }
            internal set { _configuration = value; }
        }

        /// <summary>
        /// Internal only.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Internal only.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return _collection; }
            // Unlike the other stored properties, the setter is public, so the owning collection
            // can be replaced or cleared after construction.
            set { _collection = value; }
        }

        /// <summary>
        /// Remove the current object from collection.
        /// </summary>
        /// <!--IBnCANLogger.Remove.Vis-->
        public void Remove()
        {
            // With no collection this is a silent no-op; otherwise the collection receives this
            // wrapper and decides what removal means.
            if (Collection != null)
            {
                Collection.Remove(this);
            }
        }

        /// <summary>
        /// Starts logging one time.
        /// </summary>
        /// <!--IBnCANLogger.Start.Vis-->
        public void Start()
        {
            // Has to be activated before method call
            if (!this.Activated)
            {
                // Start requires Enabled to be true; Activated resolves the key, so a stale key
                // throws here before any start is tried.
                throw new System.InvalidOperationException("Logger is not activated.");
            }


            // Start logging - set flag IsLoggingRunning of BusNavigator
            this.GetItem(this.Key).IsLoggingRunning = true;

            // check if done:
            if (this.GetItem(this.Key).IsLoggingRunning != true)
            {
                throw new System.InvalidOperationException("Start logger failed.");
            }
        }

        /// <summary>
        /// Stops logging pocess.
        /// </summary>
        /// <!--IBnCANLogger.Stop.Vis-->
        public void Stop()
        {
            // Has to be activated before method call
            if (!this.Activated)
            {
                // Stop is refused on a deactivated logger, even if that logger still reports
                // IsLoggingRunning as true.
                throw new System.InvalidOperationException("Logger is not activated.");
            }

            // Stop logging - reset flag IsLoggingRunning of BusNavigator
            this.GetItem(this.Key).IsLoggingRunning = false;

            // check if done:
            if (this.GetItem(this.Key).IsLoggingRunning != false)
            {
                // A fresh lookup that still reads true means BusNavigator did not stop logging.
                throw new System.InvalidOperationException("Stop logger failed.");
            }
        }
        #endregion
    }

}
