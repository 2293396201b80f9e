using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// This is the COM-facing wrapper for one bus system. The explicit IBnBusSystem members only
    /// forward through the dispatcher to the public IBnBusSystemInternal members, so a new member
    /// needs both halves with matching names.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnBusSystem))]
    [ComVisible(true)]
    public class BnBusSystem : IBnBusSystem, IBnBusSystemInternal
    {
        /// <summary>
        /// Each wrapper owns its dispatcher, used only by the explicit interface members.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        /// <summary>
        /// Returns the name of the platform.
        /// </summary>
        string IBnBusSystem.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "Name", typeof( string ), "get_Name");
            }
        }

        /// <summary>
        /// Returns the parent object of the platform.
        /// </summary>
        IBnBusPlatform IBnBusSystem.Parent
        {
            get
            {
                // The dispatcher is asked for IBnBusPlatformInternal, but the result is cast to
                // IBnBusPlatform, so the parent object has to implement both interfaces or this
                // cast throws.
                return (IBnBusPlatform)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "Parent", typeof( IBnBusPlatformInternal ), "get_Parent");
            }
        }

        /// <summary>
        /// Returns the type of a bus system.
        /// </summary>
        BusType IBnBusSystem.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "BusType", typeof( BusType ), "get_BusType");
            }
        }

        /// <summary>
        /// Returns the physical bus accesses collection.
        /// </summary>
        IBnPhysicalBusAccesses IBnBusSystem.PhysicalBusAccesses
        {
            get
            {
                return (IBnPhysicalBusAccesses)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "PhysicalBusAccesses", typeof( IBnPhysicalBusAccessesInternal ), "get_PhysicalBusAccesses");
            }
        }

        /// <summary>
        /// Returns the monitor collection.
        /// </summary>
        IBnMonitors IBnBusSystem.Monitors
        {
            get
            {
                return (IBnMonitors)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "Monitors", typeof( IBnMonitorsInternal ), "get_Monitors");
            }
        }

        /// <summary>
        /// Returns the logger collection.
        /// </summary>
        IBnLoggers IBnBusSystem.Loggers
        {
            get
            {
                return (IBnLoggers)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "Loggers", typeof( IBnLoggersInternal ), "get_Loggers");
            }
        }

        /// <summary>
        /// Returns the filter collection.
        /// </summary>
        IBnFilters IBnBusSystem.Filters
        {
            get
            {
                return (IBnFilters)dispatcher.PropertyGet(this, typeof (IBnBusSystemInternal), "Filters", typeof( IBnFiltersInternal ), "get_Filters");
            }
        }

        /// <summary>
        /// <para>Returns a collection of IBnPhysicalBusAccess objects that contains all physical bus accesses for the specified bus type</para>
        /// <para>Using BusType.Unspecified yields all physical bus accesses.</para>
        /// </summary>
        IBnPhysicalBusAccesses IBnBusSystem.GetPhysicalBusAccesses(BusType BusType)
        {
            // The argument array, the type array and the signature text must describe the same
            // single BusType parameter as the internal GetPhysicalBusAccesses.
            return (IBnPhysicalBusAccesses)dispatcher.Method(this, typeof (IBnBusSystemInternal), "GetPhysicalBusAccesses", new object[1]{BusType}, new Type[1]{typeof( BusType )}, "GetPhysicalBusAccesses( BusType )");
        }

        /// <summary>
        /// <para>Returns a collection of IBnMonitor objects that contains all monitor settings pages for the specified bus type.</para>
        /// <para>Using BusType.Unspecified yields all monitor settings pages.</para>
        /// </summary>
        IBnMonitors IBnBusSystem.GetMonitors(BusType BusType)
        {
            return (IBnMonitors)dispatcher.Method(this, typeof (IBnBusSystemInternal), "GetMonitors", new object[1]{BusType}, new Type[1]{typeof( BusType )}, "GetMonitors( BusType )");
        }

        /// <summary>
        /// <para>Returns a collection of IBnLogger objects that contains all logger settings pages for the specified bus type.</para>
        /// <para>Using BusType.Unspecified yields all logger settings pages.</para>
        /// </summary>
        IBnLoggers IBnBusSystem.GetLoggers(BusType BusType)
        {
            return (IBnLoggers)dispatcher.Method(this, typeof (IBnBusSystemInternal), "GetLoggers", new object[1]{BusType}, new Type[1]{typeof( BusType )}, "GetLoggers( BusType )");
        }

        /// <summary>
        /// <para>Returns a collection of IBnFilter objects that contains all filter settings pages for a specified BusType.</para>
        /// <para>Using BusType.Unspecified yields all filter settings pages.</para>
        /// </summary>
        IBnFilters IBnBusSystem.GetFilters(BusType BusType)
        {
            return (IBnFilters)dispatcher.Method(this, typeof (IBnBusSystemInternal), "GetFilters", new object[1]{BusType}, new Type[1]{typeof( BusType )}, "GetFilters( BusType )");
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
            // Key is the serialization key of the hardware, fixed in the constructor. Name and
            // GetItem resolve through it.
            get { return _key; }

            internal set { _key = value; }
        }

        /// <summary>
        /// <para>Gets the name of the object.</para>
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the name of the object.")]
        public string Name
        {
            get
            {
                // The name is not stored. Every read resolves Key through KeyAccess, so it
                // reflects the current hardware name and throws once that object no longer exists.
                return GetItem(Key).Name;
            }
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
        public IBnHardware GetItem(string Key)
        {
            // A non-null result that is not an IBnHardware fails this cast with
            // InvalidCastException.
            var ret = (IBnHardware) KeyAccess.GetItem(Key);

            if (ret == null)
            {
                // A missing object is reported as an exception rather than a null return, so a
                // stale wrapper fails here instead of further on.
                throw new NullReferenceException("Object is not valid any more.");
            }

            return ret;
        }

        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// <para>Returns the parent object.</para>
        /// </summary>
        private IBnBusPlatformInternal _parent;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the parent object.")]
        public IBnBusPlatformInternal Parent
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
        /// <para>Gets the physical bus accesses collection.</para>
        /// </summary>
        private IBnPhysicalBusAccessesInternal _physicalbusaccesses;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy(@"IBnPhysicalBusAccess")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the physical bus accesses.")]
        public IBnPhysicalBusAccessesInternal PhysicalBusAccesses
        {
            get { return _physicalbusaccesses; }

            internal set { _physicalbusaccesses = value; }
        }

        /// <summary>
        /// <para>Gets the monitor collection.</para>
        /// </summary>
        private IBnMonitorsInternal _monitors;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy(@"IBnMonitor")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the monitor collection.")]
        public IBnMonitorsInternal Monitors
        {
            get { return _monitors; }

            internal set { _monitors = value; }
        }

        /// <summary>
        /// <para>Gets the logger collection.</para>
        /// </summary>
        private IBnLoggersInternal _loggers;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy(@"IBnLogger")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the logger collection.")]
        public IBnLoggersInternal Loggers
        {
            get { return _loggers; }

            internal set { _loggers = value; }
        }

        /// <summary>
        /// <para>Gets the filter collection.</para>
        /// </summary>
        private IBnFiltersInternal _filters;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy(@"IBnFilter")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the filter collection.")]
        public IBnFiltersInternal Filters
        {
            get { return _filters; }

            internal set { _filters = value; }
        }

        /// <summary>
        /// hardware must not be null, since its sub-collections are read below. The four child
        /// collections are built once here and share this wrapper as parent and the same key
        /// access.
        /// </summary>
        public BnBusSystem(IBnBusPlatformInternal parent, IBnHardware hardware, IBusAccessManager keyAccess)
        {
            Parent = parent;
            // KeyAccess has to be assigned before GetKey, which reads it.
            KeyAccess = keyAccess;
            Key = GetKey(hardware);
            // This placeholder means every bus type. BnBusSystems.CreateItem replaces it with the
            // concrete type right after construction.
            this.BusType = BusType.btALL;
            PhysicalBusAccesses = new BnPhysicalBusAccesses(this, hardware.Controllers, keyAccess);
            Monitors = new BnMonitors(this, hardware.Monitors, keyAccess);
            Loggers = new BnLoggers(this, hardware.Loggings, keyAccess);
            Filters = new BnFilters(this, hardware.Filters, keyAccess);
        }

        /// <summary>
        /// Returns a collection of IBnPhysicalBusAccess objects that contains all physical bus accesses for the specified bus type
        /// </summary>
        public IBnPhysicalBusAccessesInternal GetPhysicalBusAccesses(BusType BusType)
        {
            // Each call builds a new collection with no underlying child collection, filled only
            // with matching items. An empty source or no match gives an empty collection.
            var cln = new BnPhysicalBusAccesses(this, null, this.KeyAccess);

            foreach (var i in PhysicalBusAccesses)
            {
                // Every element must be a BnPhysicalBusAccess, since BusType and Key are read from
                // the concrete class. Any other implementation throws InvalidCastException.
                var item = (BnPhysicalBusAccess) i;

                // BusType names both the parameter and the enum; BusType.btALL is the enum member.
                // btALL matches every item, and any other value matches only items of exactly that
                // type.
                if (item.BusType == BusType || BusType == BusType.btALL)
                {
                    cln.AddExistingItem(item, item.Key);
                }
            }

            return cln;
        }

        /// <summary>
        /// Returns a collection of IBnMonitor objects that contains all monitor settings pages for the specified bus type.
        /// </summary>
        public IBnMonitorsInternal GetMonitors(BusType BusType)
        {
            // This applies the same filtering as GetPhysicalBusAccesses to monitors, and every
            // element must be a BnMonitor.
            var cln = new BnMonitors(this, null, this.KeyAccess);

            foreach (var i in Monitors)
            {
                var item = (BnMonitor) i;

                if (item.BusType == BusType || BusType == BusType.btALL)
                {
                    cln.AddExistingItem(item, item.Key);
                }
            }

            return cln;
        }

        /// <summary>
        /// Returns a collection of IBnLogger objects that contains all logger settings pages for the specified bus type.
        /// </summary>
        public IBnLoggersInternal GetLoggers(BusType BusType)
        {
            // This applies the same filtering as GetPhysicalBusAccesses to loggers, and every
            // element must be a BnLogger.
            var cln = new BnLoggers(this, null, this.KeyAccess);

            foreach (var i in Loggers)
            {
                var item = (BnLogger) i;

                if (item.BusType == BusType || BusType == BusType.btALL)
                {
                    cln.AddExistingItem(item, item.Key);
                }
            }

            return cln;
        }

        /// <summary>
        /// Returns a collection of IBnFilter objects that contains all filter settings pages for a specified BusType.
        /// </summary>
        public IBnFiltersInternal GetFilters(BusType BusType)
        {
            // This applies the same filtering as GetPhysicalBusAccesses to filters, and every
            // element must be a BnFilter.
            var cln = new BnFilters(this, null, this.KeyAccess);

            foreach (var i in Filters)
            {
                var item = (BnFilter) i;

                if (item.BusType == BusType || BusType == BusType.btALL)
                {
                    cln.AddExistingItem(item, item.Key);
                }
            }

            return cln;
        }
    }
}
