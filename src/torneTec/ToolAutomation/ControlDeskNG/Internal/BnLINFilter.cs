/*
 * Exposes one BusNavigator LIN monitoring filter to COM automation clients. As with the other
 * wrappers, only a key made from the filter is kept, and Name resolves it again through GetItem on
 * each access. The constructor also builds monitor and logger collection wrappers from the
 * filter's Monitors and Loggings, once. Those wrappers then stay fixed for this object's lifetime.
 * The explicit IBnLINFilter members route every call through an AutomationDispatcher to the
 * matching IBnLINFilterInternal member. Remove hands the filter to its owning collection.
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
    /// Implements IBnLINFilterInternal interface.
    /// </summary>
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnLINFilter))]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BnLINFilter : IBnLINFilterInternal, IBnLINFilter
    {
        /// <summary>
        /// Serialization key of the BusNavigator monitoring filter; Name resolves it on each
        /// access.
        /// </summary>
        private string _key;
        private IBusAccessManager _keyaccess;
        private object _parent;
        private BusType _bustype;
        /// <summary>
        /// Created in the constructor with this filter as parent and never replaced through any
        /// public setter.
        /// </summary>
        private IBnLINMonitorsInternal _monitors;
        private IBnLINLoggersInternal _loggers;
        /// <summary>
        /// Owning collection; null makes Remove a no-op.
        /// </summary>
        private IBnCollectionClearRemoveInternal _collection;

        /// <summary>
        /// Used only by the explicit IBnLINFilter members.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        /// <summary>
        /// Creates a new instance of the class BnLINFilter.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="monitoringFilter">The monitoring filter object in BusNavigator.</param>
        /// <param name="collection">The collection object.</param>
        /// <param name="keyAccess">The KeyAccess object.</param>
        public BnLINFilter(object parent, IBnMonitoringFilter monitoringFilter, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            // Must precede the next line, because GetKey reads KeyAccess.
            this.KeyAccess = keyAccess;
            this.Key = GetKey(monitoringFilter);
            // Fixed to LIN for this wrapper.
            this.BusType = BusType.btLIN;

            // The collection argument is stored as given, so it may be null.
            this.Collection = collection;

            // Both child collections take this filter as parent and share the same key access
            // manager. They are built from the filter object passed in, before any later lookup by
            // key.
            this.Monitors = new BnLINMonitors(this, monitoringFilter.Monitors, keyAccess);
            this.Loggers = new BnLINLoggers(this, monitoringFilter.Loggings, keyAccess);
        }

        #region IBnLINFilterInternal Members
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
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
        /// Gets the BusNavigator monitoring filter for the given key.
        /// </summary>
        public IBnMonitoringFilter GetItem(string Key)
        {
            // A null result means the filter no longer exists in BusNavigator, reported as
            // NullReferenceException. A key that resolves to another type throws
            // InvalidCastException from the cast.
            IBnMonitoringFilter item = (IBnMonitoringFilter)KeyAccess.GetItem(Key, new object[0]);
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
            // Produces the string that GetItem later accepts.
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        [Browsable(true)]
        [Description("Gets or sets the name of the object.")]
        [Category("XmlDocSummary")]
        public string Name
        {
            get
            {
                // Read live from BusNavigator on each access, so it can throw if the filter has
                // been deleted there.
                return GetItem(Key).Name;
            }
            set
            {
                // null and "" are refused before the lookup; a name made only of spaces still
                // passes.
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
        [Description("Gets the parent object.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public object Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Gets the type of a bus system.
        /// </summary>
        [Description("Gets the type of a bus system.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        public BusType BusType
        {
            get { return _bustype; }
            internal set { _bustype = value; }
        }

        /// <summary>
        /// Gets the monitor collection.
        /// </summary>
        [Hierarchy("IBnLINMonitor")]
        [Description("Gets the monitor collection.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLINMonitorsInternal Monitors
        {
            get { return _monitors; }
            internal set { _monitors = value; }
        }

        /// <summary>
        /// Gets the logger collection.
        /// </summary>
        [Description("Gets the logger collection.")]
        [Hierarchy("IBnLINLogger")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLINLoggersInternal Loggers
        {
            get { return _loggers; }
            internal set { _loggers = value; }
        }

        /// <summary>
        /// Internal only.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Internal only.")]
        [Category("XmlDocSummary")]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return _collection; }
            // Public setter, so the owning collection can be swapped or cleared after
            // construction.
            set { _collection = value; }
        }

        /// <summary>
        /// Removes the filter from current collection.
        /// </summary>
        /// <!--IBnLINFilter.Remove.Vis-->
        public void Remove()
        {
            // Without a collection nothing happens and no error is raised.
            if (Collection != null)
            {
                Collection.Remove(this);
            }
        }
        #endregion

        #region IBnLINFilter Members
        /// <summary>
        /// COM-facing members: each passes this instance, the internal interface, the member name,
        /// its type and the accessor name to the dispatcher, then casts the result to the public
        /// type.
        /// </summary>
        string IBnLINFilter.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof(IBnLINFilterInternal), "Name", typeof(string), "get_Name");
            }
            set
            {
                dispatcher.PropertySet(this, typeof(IBnLINFilterInternal), "Name", value, typeof(string), "set_Name");
            }
        }

        object IBnLINFilter.Parent
        {
            get
            {
                return dispatcher.PropertyGet(this, typeof(IBnLINFilterInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        BusType IBnLINFilter.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof(IBnLINFilterInternal), "BusType", typeof(BusType), "get_BusType");
            }
        }

        IBnLINMonitors IBnLINFilter.Monitors
        {
            get
            {
                // The internal collection type is given to the dispatcher, and the result is cast
                // to IBnLINMonitors. The object must implement both interfaces, or the cast
                // throws.
                return (IBnLINMonitors)dispatcher.PropertyGet(this, typeof(IBnLINFilterInternal), "Monitors", typeof(IBnLINMonitorsInternal), "get_Monitors");
            }
        }

        IBnLINLoggers IBnLINFilter.Loggers
        {
            get
            {
                // The same dual-interface requirement holds for the logger collection.
                return (IBnLINLoggers)dispatcher.PropertyGet(this, typeof(IBnLINFilterInternal), "Loggers", typeof(IBnLINLoggersInternal), "get_Loggers");
            }
        }

        void IBnLINFilter.Remove()
        {
            // The empty arrays and the "Remove()" signature describe a call with no parameters.
            dispatcher.MethodVoid(this, typeof(IBnLINFilterInternal), "Remove", new object[0], new Type[0], "Remove()");
        }
        #endregion
    }
}
