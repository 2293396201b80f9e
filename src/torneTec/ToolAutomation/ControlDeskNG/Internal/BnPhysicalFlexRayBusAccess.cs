/*
 * COM-visible FlexRay bus access object that refers to one controller by key and does not hold the
 * controller itself. The constructor records the controller's key from the key access manager, and
 * Name later resolves that key back to the controller on each read. The explicit
 * IBnPhysicalFlexRayBusAccess members do not read fields directly; each one forwards to the
 * dispatcher by naming the matching internal property and getter, then casts the result to the
 * public type. The monitor, logger and filter collections are built once in the constructor from
 * the controller's own collections and share the same key access manager.
 */
using GalviTia.Automation.Util;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnPhysicalFlexRayBusAccess))]
    public class BnPhysicalFlexRayBusAccess : IBnPhysicalFlexRayBusAccess, IBnPhysicalFlexRayBusAccessInternal
    {

        /// <summary>
        /// Each instance gets its own dispatcher, and every explicit public property read is routed
        /// through it.
        /// </summary>
        IAutomationDispatcher dispatcher = new AutomationDispatcher();
        #region IBnPhysicalFlexRayBusAccess Members

        string torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccess.Name
        {
            get
            {
                // Passes the internal interface type, the property name, the expected result type
                // and the getter name, then casts the returned object to string.
                return ((string)(dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessInternal), "Name", typeof(string), "get_Name")));
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccess.Parent
        {
            get
            {
                // The expected type given is the internal parent interface, but the cast is to the
                // public IBnFlexRayBusSystem, so the returned object must implement the public
                // interface or the cast throws InvalidCastException.
                return ((IBnFlexRayBusSystem)(dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessInternal), "Parent", typeof(IBnFlexRayBusSystemInternal), "get_Parent")));
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccess.BusType
        {
            get
            {
                // BusType is a value type, so this cast unboxes, and a null result would throw
                // NullReferenceException.
                return ((BusType)(dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessInternal), "BusType", typeof(BusType), "get_BusType")));
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayMonitors torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccess.Monitors
        {
            get
            {
                return ((IBnFlexRayMonitors)(dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessInternal), "Monitors", typeof(IBnFlexRayMonitorsInternal), "get_Monitors")));
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayLoggers torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccess.Loggers
        {
            get
            {
                return ((IBnFlexRayLoggers)(dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessInternal), "Loggers", typeof(IBnFlexRayLoggersInternal), "get_Loggers")));
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayFilters torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccess.Filters
        {
            get
            {
                return ((IBnFlexRayFilters)(dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessInternal), "Filters", typeof(IBnFlexRayFiltersInternal), "get_Filters")));
            }
        }

        #endregion

        #region IBnPhysicalFlexRayBusAccessInternal Members
        /// <summary>
        /// The serialization key of the wrapped controller, computed once in the constructor; Name
        /// and GetItem resolve it through KeyAccess.
        /// </summary>
        private string _key;
        [Browsable(true), Category("XmlDocSummary"), Description("Gets a unique key for this instance.")]
        public string Key { get { return _key; } internal set { _key = value; } }

        [Browsable(true), Category("XmlDocSummary"), Description("Gets the name of the object.")]
        public string Name
        {
            get
            {
                // No name is cached: each read resolves Key through GetItem, which throws if the
                // controller can no longer be found.
                return this.GetItem(this.Key).Name;
            }
        }

        private torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;
        [Browsable(true), Category("XmlDocSummary"), Description("Internal only: BusNavigator Serialization Service"), TypeConverter(typeof(ExpandableObjectConverter))]
        public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess { get { return _keyaccess; } internal set { _keyaccess = value; } }

        /// <summary>
        /// Resolves a key through KeyAccess and casts the result to IBnController. A null result
        /// becomes a NullReferenceException saying the object is no longer valid, while a non-null
        /// object of another type fails the cast with InvalidCastException.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnController GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnController item = (torneTec.BusNavigator.Automation.Internal.IBnController)this.KeyAccess.GetItem(Key);
            if ((item == null))
            {
                throw new global::System.NullReferenceException("Object is not valid any more.");
            }
            return item;
        }
        /// <summary>
        /// Maps an object to its key string through the key access manager; the constructor calls
        /// this only after KeyAccess is set.
        /// </summary>
        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        private IBnFlexRayBusSystemInternal _parent;
        [Browsable(true), Category("XmlDocSummary"), Description("Gets the parent object."), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayBusSystemInternal Parent { get { return _parent; } internal set { _parent = value; } }
        private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;
        [Browsable(true), Category("XmlDocSummary"), Description("Gets the type of a bus system.")]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType { get { return _bustype; } internal set { _bustype = value; } }

        
        private IBnFlexRayMonitorsInternal _monitors;
        /// <summary>
        /// The Hierarchy attributes tag each collection property with a node name equal to its
        /// single-item interface name.
        /// </summary>
        [Hierarchy("IBnFlexRayMonitor"), Browsable(true), Category("XmlDocSummary"), Description("Gets the monitor collection."), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayMonitorsInternal Monitors { get { return _monitors; } internal set { _monitors = value; } }
        private IBnFlexRayLoggersInternal _loggers;
        [Hierarchy("IBnFlexRayLogger"), Browsable(true), Category("XmlDocSummary"), Description("Gets the logger collection."), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayLoggersInternal Loggers { get { return _loggers; } internal set { _loggers = value; } }
        private IBnFlexRayFiltersInternal _filters;
        [Hierarchy("IBnFlexRayFilter"), Browsable(true), Category("XmlDocSummary"), Description("Gets the filter collection."), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayFiltersInternal Filters { get { return _filters; } internal set { _filters = value; } }
        #endregion

        /// <summary>
        /// Order matters here: KeyAccess must be assigned before GetKey runs, because GetKey reads
        /// it, and a null keyAccess makes that call throw. The bus type is always FlexRay. Each
        /// child collection gets this object as parent, the matching controller collection and the
        /// same keyAccess; the controller's Loggings collection feeds Loggers.
        /// </summary>
        public BnPhysicalFlexRayBusAccess (IBnFlexRayBusSystemInternal parent, torneTec.BusNavigator.Automation.Internal.IBnController controller, IBnPhysicalFlexRayBusAccessesInternal collection, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            this.Key = this.GetKey(controller);
            this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btFlexRay;
            this.Monitors = new BnFlexRayMonitors(this, controller.Monitors, keyAccess);
            this.Loggers = new BnFlexRayLoggers(this, controller.Loggings, keyAccess);
            this.Filters = new BnFlexRayFilters(this, controller.Filters, keyAccess);
        }
    }
}
