/*
 * Wraps one CAN monitoring filter for COM automation and keeps only a string key for it. The live
 * filter is looked up again through the IBusAccessManager each time its name is read or written.
 * The constructor derives that key, sets the bus type to CAN and builds monitor, logger and replay
 * collections from the filter's own child lists, giving each this object as parent and the same
 * access manager. Every explicit IBnCANFilter member goes through an AutomationDispatcher, naming
 * the internal interface and the member, while the public properties below return the stored
 * fields. Removal is handed to the owning collection when one was given.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using GalviTia.Automation.Util;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.ToolAutomation.ControlDeskNG;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterface None together with ComDefaultInterface means COM clients get no generated
    /// class interface and see IBnCANFilter as the default interface.
    /// </summary>
    [ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnCANFilter)), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class BnCANFilter : IBnCANFilterInternal, IBnCANFilter
    {
        /// <summary>
        /// Each wrapper creates its own dispatcher, and every explicit IBnCANFilter member below
        /// routes through it rather than reading fields directly.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        private BusType _bustype;
        private IBnCollectionClearRemoveInternal _collection;
        private string _key;
        private IBnCANLoggersInternal _loggers;
        private IBnCANMonitorsInternal _monitors;
        private IBnCANReplaysInternal _replays;
        private IBusAccessManager _keyaccess;
        private object _parent;

        public BnCANFilter(object parent, IBnMonitoringFilter monitoringFilter, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            // KeyAccess must be set before the next line, because GetKey reads it; in the other
            // order GetKey would dereference a null manager.
            this.KeyAccess = keyAccess;
            this.Key = this.GetKey(monitoringFilter);
            this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN;
            this.Collection = collection;
            // The three child collections share this keyAccess and take this filter as parent, so
            // they look up their own items through the same manager.
            this.Monitors = new BnCANMonitors(this, monitoringFilter.Monitors, keyAccess);
            this.Loggers = new BnCANLoggers(this, monitoringFilter.Loggings, keyAccess);
            this.Replays = new BnCANReplays(this, monitoringFilter.Replays, keyAccess);
        }

        /// <summary>
        /// Turns a key back into the live filter. A null result is treated as the filter no longer
        /// existing and becomes a NullReferenceException, so Name fails with an error instead of
        /// returning stale data once the filter is gone.
        /// </summary>
        public IBnMonitoringFilter GetItem(string Key)
        {
            IBnMonitoringFilter target = (IBnMonitoringFilter)this.KeyAccess.GetItem(Key, new object[0]);
            if (target == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return target;
        }

        /// <summary>
        /// The key is the manager's serialization info for the item. In this class it is computed
        /// once, in the constructor, and stored in Key.
        /// </summary>
        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Without a Collection this does nothing. With one, the collection is asked to remove this
        /// wrapper, so the collection decides what removal means.
        /// </summary>
        public void Remove()
        {
            if (this.Collection != null)
            {
                this.Collection.Remove(this);
            }
        }

        /// <summary>
        /// The field is not read here: this object, the internal interface type, the member name,
        /// the expected type and an accessor name go to the dispatcher, and the returned object is
        /// cast to string.
        /// </summary>
        string IBnCANFilter.Name
        {
            get
            {
                return (string)this.dispatcher.PropertyGet(this, typeof(IBnCANFilterInternal), "Name", typeof(string), "get_Name");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnCANFilterInternal), "Name", value, typeof(string), "set_Name");
            }
        }

        object IBnCANFilter.Parent
        {
            get
            {
                return this.dispatcher.PropertyGet(this, typeof(IBnCANFilterInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        BusType IBnCANFilter.BusType
        {
            get
            {
                return (BusType)this.dispatcher.PropertyGet(this, typeof(IBnCANFilterInternal), "BusType", typeof(BusType), "get_BusType");
            }
        }

        IBnCANMonitors IBnCANFilter.Monitors
        {
            get
            {
                // The dispatcher is told to expect the internal collection type, but the result is
                // cast to the public IBnCANMonitors. The returned object must implement both, or
                // the cast throws InvalidCastException; Loggers and Replays work the same way.
                return (IBnCANMonitors)this.dispatcher.PropertyGet(this, typeof(IBnCANFilterInternal), "Monitors", typeof(IBnCANMonitorsInternal), "get_Monitors");
            }
        }

        IBnCANLoggers IBnCANFilter.Loggers
        {
            get
            {
                return (IBnCANLoggers)this.dispatcher.PropertyGet(this, typeof(IBnCANFilterInternal), "Loggers", typeof(IBnCANLoggersInternal), "get_Loggers");
            }
        }

        IBnCANReplays IBnCANFilter.Replays
        {
            get
            {
                return (IBnCANReplays)this.dispatcher.PropertyGet(this, typeof(IBnCANFilterInternal), "Replays", typeof(IBnCANReplaysInternal), "get_Replays");
            }
        }

        void IBnCANFilter.Remove()
        {
            // The argument and type arrays are empty because Remove takes no parameters.
            this.dispatcher.MethodVoid(this, typeof(IBnCANFilterInternal), "Remove", new object[0], new Type[0], "Remove()");
        }

        [Description("Internal only."), Category("XmlDocSummary"), Browsable(true), TypeConverter(typeof(ExpandableObjectConverter))]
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

        [Category("XmlDocSummary"), Description("Gets a unique key for this instance."), Browsable(true)]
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

        [Browsable(true), Category("XmlDocSummary"), Description("Internal only: BusNavigator Serialization Service"), TypeConverter(typeof(ExpandableObjectConverter))]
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

        [Description("Gets or sets the name of the object."), Browsable(true), Category("XmlDocSummary")]
        public string Name
        {
            get
            {
                // Read live on every call, so a rename made elsewhere shows at once; GetItem
                // throws NullReferenceException if the filter can no longer be looked up.
                return this.GetItem(this.Key).Name;
            }
            set
            {
                // Null or empty names are rejected before the live filter is looked up, so an
                // invalid name throws ArgumentException even when the filter is gone.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Name should not be null or empty.");
                }
                this.GetItem(this.Key).Name = value;
            }
        }

        /// <summary>
        /// Typed as object, so the constructor accepts any parent without a type check.
        /// </summary>
        [Description("Gets the parent object."), Category("XmlDocSummary"), Browsable(true)]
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
        public BusType BusType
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

        [Description("Gets the monitor collection."), Browsable(true), Category("XmlDocSummary"), GalviTia.Automation.Util.Hierarchy("IBnCANMonitor"), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCANMonitorsInternal Monitors
        {
            get
            {
                return this._monitors;
            }
            internal set
            {
                this._monitors = value;
            }
        }

        [Description("Gets the logger collection."), Browsable(true), Category("XmlDocSummary"), GalviTia.Automation.Util.Hierarchy("IBnCANLogger"), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCANLoggersInternal Loggers
        {
            get
            {
                return this._loggers;
            }
            internal set
            {
                this._loggers = value;
            }
        }

        [Description("Gets the replay collection."), Browsable(true), Category("XmlDocSummary"), GalviTia.Automation.Util.Hierarchy("IBnCANReplay"), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCANReplaysInternal Replays
        {
            get
            {
                return this._replays;
            }
            internal set
            {
                this._replays = value;
            }
        }
    }
}
