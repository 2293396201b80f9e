/*
 * Wraps one logging item for automation clients and represents it only by a key string, resolving
 * the live item through the key access manager on every call. The explicit interface members pass
 * this object, the internal interface type, the member name, the declared type and a signature
 * string to the dispatcher. The public members do the work by looking up the item with
 * GetItem(Key) and reading or writing its Enabled, Name and IsLoggingRunning values. The
 * constructor must set KeyAccess before computing Key, and Start and Stop both require the logger
 * to be activated.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    [ComDefaultInterface(typeof(IBnFlexRayLogger))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class BnFlexRayLogger : IBnFlexRayLogger, IBnFlexRayLoggerInternal
    {
        /// <summary>
        /// Each instance gets its own dispatcher, used only by the explicit interface members
        /// below.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        /// <summary>
        /// Gets or sets the name of the logger.
        /// </summary>
        string IBnFlexRayLogger.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof (IBnFlexRayLoggerInternal), "Name", typeof( string ), "get_Name");
            }
            set
            {
                // The public setter reached through this call rejects null or empty names before
                // touching the item.
                dispatcher.PropertySet(this, typeof (IBnFlexRayLoggerInternal), "Name", value, typeof( string ), "set_Name");
            }
        }

        /// <summary>
        /// Returns the parent object of the logger.
        /// </summary>
        object IBnFlexRayLogger.Parent
        {
            get
            {
                // The parent is typed as object, so the caller must know the concrete type of
                // whatever was passed to the constructor.
                return dispatcher.PropertyGet(this, typeof (IBnFlexRayLoggerInternal), "Parent", typeof( object ), "get_Parent");
            }
        }

        /// <summary>
        /// Returns the type of a bus system.
        /// </summary>
        BusType IBnFlexRayLogger.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof (IBnFlexRayLoggerInternal), "BusType", typeof( BusType ), "get_BusType");
            }
        }

        /// <summary>
        /// Gets or sets the activated flag.
        /// </summary>
        bool IBnFlexRayLogger.Activated
        {
            get
            {
                return (bool)dispatcher.PropertyGet(this, typeof (IBnFlexRayLoggerInternal), "Activated", typeof( bool ), "get_Activated");
            }
            set
            {
                dispatcher.PropertySet(this, typeof (IBnFlexRayLoggerInternal), "Activated", value, typeof( bool ), "set_Activated");
            }
        }

        /// <summary>
        /// Returns the current run state.
        /// </summary>
        RunState IBnFlexRayLogger.State
        {
            get
            {
                return (RunState)dispatcher.PropertyGet(this, typeof (IBnFlexRayLoggerInternal), "State", typeof( RunState ), "get_State");
            }
        }

        /// <summary>
        /// Returns the configuration object.
        /// </summary>
        IBnFlexRayLoggerConfiguration IBnFlexRayLogger.Configuration
        {
            get
            {
                // The declared type is the internal configuration interface, and the result is
                // then cast to the public one, so the stored configuration must implement both.
                return (IBnFlexRayLoggerConfiguration)dispatcher.PropertyGet(this, typeof (IBnFlexRayLoggerInternal), "Configuration", typeof( IBnFlexRayLoggerConfigurationInternal ), "get_Configuration");
            }
        }

        /// <summary>
        /// Removes the logger from its collection.
        /// </summary>
        void IBnFlexRayLogger.Remove()
        {
            // Calls go in through the dispatcher with an empty argument array and an empty type
            // array, matching the parameterless public method.
            dispatcher.MethodVoid(this, typeof (IBnFlexRayLoggerInternal), "Remove", new object[0], new Type[0], "Remove()");
        }

        /// <summary>
        /// Starts the logger.
        /// </summary>
        void IBnFlexRayLogger.Start()
        {
            dispatcher.MethodVoid(this, typeof (IBnFlexRayLoggerInternal), "Start", new object[0], new Type[0], "Start()");
        }

        /// <summary>
        /// Stops the logger.
        /// </summary>
        void IBnFlexRayLogger.Stop()
        {
            dispatcher.MethodVoid(this, typeof (IBnFlexRayLoggerInternal), "Stop", new object[0], new Type[0], "Stop()");
        }

        /// <summary>
        /// <para>Gets a unique key for this instance.</para>
        /// </summary>
        private string _key;

        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }

            // Set once in the constructor from GetKey; every later lookup through GetItem uses
            // this value.
            internal set { _key = value; }
        }

        /// <summary>
        /// <para>Internal only: BusNavigator Serialization Service</para>
        /// </summary>
        private IBusAccessManager _keyaccess;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Internal only: BusNavigator Serialization Service")]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }

            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// <para>Internal only.</para>
        /// </summary>
        public IBnLogging GetItem(string Key)
        {
            // The explicit cast throws InvalidCastException if the key resolves to an object that
            // is not an IBnLogging.
            var ret = (IBnLogging) KeyAccess.GetItem(Key);

            // A null result means the key no longer resolves to an item, for example after the
            // item was removed, and it is reported as a NullReferenceException rather than
            // returned.
            if (ret == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }

            return ret;
        }

        public string GetKey(object Item)
        {
            // The string returned here becomes the Key that GetItem later passes back to the same
            // manager.
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// <para>Gets or sets the name of the object.</para>
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets or sets the name of the object.")]
        public string Name
        {
            get
            {
                // The name is never cached; each read resolves the item again, so it throws once
                // the item is gone.
                return GetItem(Key).Name;
            }
            set
            {
                // The empty check runs before the lookup, so an invalid name gives
                // ArgumentException even when the item is no longer valid.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Name should not be null or empty.");
                }

                GetItem(Key).Name = value;
            }
        }

        /// <summary>
        /// <para>Returns the parent object.</para>
        /// </summary>
        private object _parent;

        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the parent object.")]
        public object Parent
        {
            get { return _parent; }

            internal set { _parent = value; }
        }

        /// <summary>
        /// <para>Returns the type of a bus system.</para>
        /// </summary>
        private BusType _bustype;

        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the type of a bus system.")]
        public BusType BusType
        {
            get { return _bustype; }

            internal set { _bustype = value; }
        }

        /// <summary>
        /// <para>Gets or sets the activated flag.</para>
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets or sets the activated flag.")]
        public bool Activated
        {
            get
            {
                // Activated has no field of its own and maps directly onto the item's Enabled
                // flag.
                return GetItem(Key).Enabled;
            }
            set
            {
                GetItem(Key).Enabled = value;
            }
        }

        /// <summary>
        /// <para>Gets the current run state.</para>
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets current run state (Running, Stopped).")]
        public RunState State
        {
            get
            {
                // Only two states are produced: IsLoggingRunning true gives Running, and anything
                // else gives Stopped.
                if (GetItem(Key).IsLoggingRunning)
                {
                    return RunState.Running;
                }

                return RunState.Stopped;
            }
        }

        /// <summary>
        /// <para>Gets the configuration object.</para>
        /// </summary>
        private IBnFlexRayLoggerConfigurationInternal _configuration;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the configuration object.")]
        public IBnFlexRayLoggerConfigurationInternal Configuration
        {
            get { return _configuration; }

            internal set { _configuration = value; }
        }

        /// <summary>
        /// <para>Internal only.</para>
        /// </summary>
        private IBnCollectionClearRemoveInternal _collection;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Internal only.")]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return _collection; }

            // Unlike the other properties, this setter is public, so code outside the assembly can
            // attach or detach the owning collection.
            set { _collection = value; }
        }

        public BnFlexRayLogger(object parent, IBnLogging logger, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            Parent = parent;
            // KeyAccess has to be assigned before the next line, because GetKey reads it.
            KeyAccess = keyAccess;
            Key = GetKey(logger);
            // The bus type is fixed to FlexRay, whatever is passed in.
            this.BusType = BusType.btFlexRay;
            Collection = collection;
            // The configuration wraps the logger's host logging options and receives this logger
            // as its parent.
            Configuration = new BnFlexRayLoggerConfiguration(this, logger.HostLoggingOptions, KeyAccess);
        }

        /// <summary>
        /// Removes the logger from its collection.
        /// </summary>
        public void Remove()
        {
            // With no collection attached, Remove does nothing and raises no error.
            if (Collection != null)
            {
                Collection.Remove(this);
            }
        }

        /// <summary>
        /// Starts the logger.
        /// </summary>
        public void Start()
        {
            // Checking Activated does its own lookup, so a stale key throws NullReferenceException
            // here before the activation check can fail.
            if (!Activated)
            {
                throw new InvalidOperationException("Logger is not activated.");
            }

            // Setting IsLoggingRunning is the request to start logging; the following separate
            // lookup reads the flag back to see if the item accepted it.
            GetItem(Key).IsLoggingRunning = true;

            // If the item still reports not running after the write, the start counts as failed
            // and InvalidOperationException is thrown.
            if (!GetItem(Key).IsLoggingRunning)
            {
                throw new InvalidOperationException("Start logger failed.");
            }
        }

        /// <summary>
        /// Stops the logger.
        /// </summary>
        public void Stop()
        {
            // Stop needs the same activation as Start, so a logger deactivated while running
            // cannot be stopped through this method.
            if (!Activated)
            {
                throw new InvalidOperationException("Logger is not activated.");
            }

            GetItem(Key).IsLoggingRunning = false;

            // Mirrors Start: the flag is read back after writing false, and a value that is still
            // true raises InvalidOperationException.
            if (GetItem(Key).IsLoggingRunning)
            {
                throw new InvalidOperationException("Stop logger failed.");
            }
        }
    }
}
