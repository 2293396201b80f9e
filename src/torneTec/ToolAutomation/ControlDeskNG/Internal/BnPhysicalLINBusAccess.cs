/*
 * Exposes one BusNavigator LIN controller to COM clients as a physical bus access. Only a key made
 * from the controller is kept, and Name resolves it back through GetItem on each read. The
 * constructor builds monitor, logger and filter collection wrappers from the controller's
 * Monitors, Loggings and Filters, once, with this object as their parent. Everything except Name
 * is a stored value. The explicit IBnPhysicalLINBusAccess members route each read through an
 * AutomationDispatcher to the matching IBnPhysicalLINBusAccessInternal member. This type exposes
 * no setters or commands to COM clients.
 */
using System;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Accessor;
using GalviTia.Automation.Util;
using System.ComponentModel;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// Implements IBnPhysicalLINBusAccessInternal interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnPhysicalLINBusAccess))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BnPhysicalLINBusAccess : IBnPhysicalLINBusAccessInternal, IBnPhysicalLINBusAccess
    {
        /// <summary>
        /// Serialization key of the BusNavigator controller; only Name resolves it after
        /// construction.
        /// </summary>
        private string _key;
        private IBusAccessManager _keyaccess;
        /// <summary>
        /// Typed as the internal LIN bus system, while the COM-facing Parent casts it to the public
        /// IBnLINBusSystem.
        /// </summary>
        private IBnLINBusSystemInternal _parent;
        private BusType _bustype;
        /// <summary>
        /// The three collections are filled in the constructor and have only internal setters.
        /// </summary>
        private IBnLINMonitorsInternal _monitors;
        private IBnLINLoggersInternal _loggers;
        private IBnLINFiltersInternal _filters;

        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        /// <summary>
        /// Creates a new instance of the class BnPhysicalLINBusAccess.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="controller">The controller of BusNavigator.</param>
        /// <param name="collection">The collection object.</param>
        /// <param name="keyAccess">The KeyAccess object.</param>
        public BnPhysicalLINBusAccess(IBnLINBusSystemInternal parent, IBnController controller, IBnPhysicalLINBusAccessesInternal collection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            // Must be assigned before the next line, because GetKey reads KeyAccess.
            this.KeyAccess = keyAccess;
            this.Key = GetKey(controller);
            // Fixed to LIN.
            this.BusType = BusType.btLIN;

            // Each collection receives this object as parent and the same key access manager. They
            // are built from the controller passed in, not from a lookup by key.
            this.Monitors = new BnLINMonitors(this, controller.Monitors, keyAccess);
            this.Loggers = new BnLINLoggers(this, controller.Loggings, keyAccess);
            this.Filters = new BnLINFilters(this, controller.Filters, keyAccess);

        }

        #region IBnPhysicalLINBusAccessInternal Members
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the name of the object.")]
        public string Name
        {
            // Read-only here, unlike the filter and logger wrappers. Each read resolves the key,
            // so it throws once the controller is gone.
            get { return GetItem(Key).Name; }
        }

        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        [Category("XmlDocSummary")]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Gets the BusNavigator controller for the given key.
        /// </summary>
        public IBnController GetItem(string Key)
        {
            // A null result is reported as NullReferenceException; a key that resolves to another
            // type throws InvalidCastException from the cast.
            IBnController item = (IBnController)KeyAccess.GetItem(Key, new object[0]);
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
            // The returned string is the key GetItem expects.
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Gets the parent object.")]
        [Category("XmlDocSummary")]
        public IBnLINBusSystemInternal Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Gets the type of a bus system.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the type of a bus system.")]
        public BusType BusType
        {
            get { return _bustype; }
            internal set { _bustype = value; }
        }

        /// <summary>
        /// Gets the monitor collection.
        /// </summary>
        [Description("Gets the monitor collection.")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("XmlDocSummary")]
        [Hierarchy("IBnLINMonitor")]
        public IBnLINMonitorsInternal Monitors
        {
            get { return _monitors; }
            internal set { _monitors = value; }
        }

        /// <summary>
        /// Gets the logger collection.
        /// </summary>
        [Hierarchy("IBnLINLogger")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Gets the logger collection.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        public IBnLINLoggersInternal Loggers
        {
            get { return _loggers; }
            internal set { _loggers = value; }
        }

        /// <summary>
        /// Gets the filter collection.
        /// </summary>
        [Browsable(true)]
        [Description("Gets the filter collection.")]
        [Category("XmlDocSummary")]
        [Hierarchy("IBnLINFilter")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLINFiltersInternal Filters
        {
            get { return _filters; }
            internal set { _filters = value; }
        }
        #endregion

        #region IBnPhysicalLINBusAccess Members
        /// <summary>
        /// COM-facing read-only members: each passes the internal interface, the member name, its
        /// type and the getter name to the dispatcher, then casts the result.
        /// </summary>
        string IBnPhysicalLINBusAccess.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessInternal), "Name", typeof(string), "get_Name");
            }
        }

        IBnLINBusSystem IBnPhysicalLINBusAccess.Parent
        {
            get
            {
                // The parent object must implement both IBnLINBusSystemInternal and
                // IBnLINBusSystem for this cast to succeed.
                return (IBnLINBusSystem)dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessInternal), "Parent", typeof(IBnLINBusSystemInternal), "get_Parent");
            }
        }

        BusType IBnPhysicalLINBusAccess.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessInternal), "BusType", typeof(BusType), "get_BusType");
            }
        }

        IBnLINMonitors IBnPhysicalLINBusAccess.Monitors
        {
            get
            {
                return (IBnLINMonitors)dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessInternal), "Monitors", typeof(IBnLINMonitorsInternal), "get_Monitors");
            }
        }

        IBnLINLoggers IBnPhysicalLINBusAccess.Loggers
        {
            get
            {
                return (IBnLINLoggers)dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessInternal), "Loggers", typeof(IBnLINLoggersInternal), "get_Loggers");
            }
        }

        IBnLINFilters IBnPhysicalLINBusAccess.Filters
        {
            get
            {
                // As with Monitors and Loggers, the filter collection must implement both its
                // internal and public interfaces.
                return (IBnLINFilters)dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessInternal), "Filters", typeof(IBnLINFiltersInternal), "get_Filters");
            }
        }
        #endregion
    }
}
