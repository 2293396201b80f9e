/*
 * Wraps a single LIN logging object for COM clients. It holds only the logging's serialization key
 * and resolves the live object through the access manager on every read or write of the name, the
 * enabled flag and the running state. The bus type is fixed to LIN, and the configuration wrapper
 * is built once at construction from the logging's host options. Start and Stop require the logger
 * to be activated and read the running flag back to confirm the change. COM-facing members forward
 * through the automation dispatcher to the internal interface, and Remove hands the wrapper to its
 * owning collection.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using torneTec.BusNavigator.Accessor;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger)), ComVisible(true)]
    public class BnLINLogger : torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger, IBnLINLoggerInternal
    {
        private string _key;
        private IBusAccessManager _keyaccess;
        private object _parent;
        private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;
        private IBnLINLoggerConfigurationInternal _configuration;
        /// <summary>
        /// The collection that owns this wrapper. Remove delegates to it and does nothing when it
        /// is null.
        /// </summary>
        private IBnCollectionClearRemoveInternal _collection;
        private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

        /// <summary>
        /// The key is taken from the logging object once. The object itself is used only to pass
        /// its HostLoggingOptions to the configuration wrapper, which is not rebuilt later.
        /// </summary>
        public BnLINLogger(object parent, torneTec.BusNavigator.Automation.Internal.IBnLogging logger, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            this.Key = this.GetKey(logger);
            this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btLIN;
            this.Collection = collection;
            this.Configuration = new BnLINLoggerConfiguration(this, logger.HostLoggingOptions, this.KeyAccess);
        }

        /// <summary>
        /// Throws NullReferenceException instead of returning null once the key no longer resolves,
        /// so every property that reads the live object fails the same way for a deleted logging.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnLogging GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnLogging opaqueObject = (torneTec.BusNavigator.Automation.Internal.IBnLogging) this.KeyAccess.GetItem(Key, new object[0]);
            if (opaqueObject == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return opaqueObject;
        }

        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// What removal does is decided by the collection. This wrapper keeps its key, and its
        /// later lookups throw once the underlying item can no longer be resolved.
        /// </summary>
        public void Remove()
        {
            if (this.Collection != null)
            {
                this.Collection.Remove(this);
            }
        }

        /// <summary>
        /// Sets the running flag on the underlying logging and reads it back. If the underlying
        /// object did not keep the change, the call throws instead of returning silently.
        /// </summary>
        public void Start()
        {
            if (!this.Activated)
            {
                throw new InvalidOperationException("Logger is not activated.");
            }
            // Each GetItem call resolves the key again, so the check reads the current state of
            // the live object.
            this.GetItem(this.Key).IsLoggingRunning = true;
            if (!this.GetItem(this.Key).IsLoggingRunning)
            {
                throw new InvalidOperationException("Start logger failed.");
            }
        }

        public void Stop()
        {
            // Stop has the same activation precondition as Start, so a deactivated logger cannot
            // be stopped through this method even if it reports Running.
            if (!this.Activated)
            {
                throw new InvalidOperationException("Logger is not activated.");
            }
            this.GetItem(this.Key).IsLoggingRunning = false;
            if (this.GetItem(this.Key).IsLoggingRunning)
            {
                throw new InvalidOperationException("Stop logger failed.");
            }
        }

        /// <summary>
        /// The explicit members below forward each COM access through the dispatcher against
        /// IBnLINLoggerInternal, naming the property or method and its type.
        /// </summary>
        string torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Name
        {
            get
            {
                return (string) this.dispatcher.PropertyGet(this, typeof(IBnLINLoggerInternal), "Name", typeof(string), "get_Name");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnLINLoggerInternal), "Name", value, typeof(string), "set_Name");
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Parent
        {
            get
            {
                return this.dispatcher.PropertyGet(this, typeof(IBnLINLoggerInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.BusType
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.BusType) this.dispatcher.PropertyGet(this, typeof(IBnLINLoggerInternal), "BusType", typeof(torneTec.ToolAutomation.ControlDeskNG.BusType), "get_BusType");
            }
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Activated
        {
            get
            {
                return (bool) this.dispatcher.PropertyGet(this, typeof(IBnLINLoggerInternal), "Activated", typeof(bool), "get_Activated");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnLINLoggerInternal), "Activated", value, typeof(bool), "set_Activated");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.RunState torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.State
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.RunState) this.dispatcher.PropertyGet(this, typeof(IBnLINLoggerInternal), "State", typeof(torneTec.ToolAutomation.ControlDeskNG.RunState), "get_State");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggerConfiguration torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Configuration
        {
            get
            {
                // The dispatcher is given the internal configuration type, and its result is cast
                // to the public configuration interface.
                return (torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggerConfiguration) this.dispatcher.PropertyGet(this, typeof(IBnLINLoggerInternal), "Configuration", typeof(IBnLINLoggerConfigurationInternal), "get_Configuration");
            }
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Remove()
        {
            this.dispatcher.MethodVoid(this, typeof(IBnLINLoggerInternal), "Remove", new object[0], new Type[0], "Remove()");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Start()
        {
            this.dispatcher.MethodVoid(this, typeof(IBnLINLoggerInternal), "Start", new object[0], new Type[0], "Start()");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger.Stop()
        {
            this.dispatcher.MethodVoid(this, typeof(IBnLINLoggerInternal), "Stop", new object[0], new Type[0], "Stop()");
        }

        [Browsable(true), Description("Gets a unique key for this instance."), Category("XmlDocSummary")]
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

        [TypeConverter(typeof(ExpandableObjectConverter)), Category("XmlDocSummary"), Browsable(true), Description("Internal only: BusNavigator Serialization Service")]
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
        /// Read from and written to the underlying logging. The setter rejects a null or empty name
        /// with ArgumentException before touching the logging.
        /// </summary>
        [Browsable(true), Category("XmlDocSummary"), Description("Gets or sets the name of the object.")]
        public string Name
        {
            get
            {
                return this.GetItem(this.Key).Name;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Name should not be null or empty.");
                }
                this.GetItem(this.Key).Name = value;
            }
        }

        [Description("Gets the parent object."), Browsable(true), Category("XmlDocSummary")]
        public object Parent
        {
            get
            {
                return this._parent;
            }
            internal set
            {
                this._parent = value;
            }
        }

        [Category("XmlDocSummary"), Description("Gets the type of a bus system."), Browsable(true)]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
        {
            get
            {
                return this._bustype;
            }
            internal set
            {
                this._bustype = value;
            }
        }

        /// <summary>
        /// Maps directly to the underlying logging's Enabled flag, which Start and Stop require to
        /// be true.
        /// </summary>
        [Category("XmlDocSummary"), Browsable(true), Description("Gets or sets the activated flag.")]
        public bool Activated
        {
            get
            {
                return this.GetItem(this.Key).Enabled;
            }
            set
            {
                this.GetItem(this.Key).Enabled = value;
            }
        }

        /// <summary>
        /// Only two states are reported: Running when the underlying running flag is true, and
        /// Stopped otherwise.
        /// </summary>
        [Description("Gets current run state (Running, Stopped)."), Browsable(true), Category("XmlDocSummary")]
        public torneTec.ToolAutomation.ControlDeskNG.RunState State
        {
            get
            {
                if (this.GetItem(this.Key).IsLoggingRunning)
                {
                    return torneTec.ToolAutomation.ControlDeskNG.RunState.Running;
                }
                return torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped;
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter)), Description("Gets the configuration object."), Browsable(true), Category("XmlDocSummary")]
        public IBnLINLoggerConfigurationInternal Configuration
        {
            get
            {
                return this._configuration;
            }
            internal set
            {
                this._configuration = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter is public, so the owning collection can be
        /// replaced or set to null after construction.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter)), Description("Internal only."), Category("XmlDocSummary"), Browsable(true)]
        public IBnCollectionClearRemoveInternal Collection
        {
            get
            {
                return this._collection;
            }
            set
            {
                this._collection = value;
            }
        }
    }
}
