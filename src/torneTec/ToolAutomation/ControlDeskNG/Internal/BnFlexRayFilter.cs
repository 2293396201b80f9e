/*
 * Exposes one FlexRay monitoring filter through COM. It keeps only a key, not the filter itself,
 * and resolves that key through an access manager each time the name is read or written. Calls
 * through IBnFlexRayFilter are explicit implementations that pass this object, the internal
 * interface type and the get_, set_ or method name to a dispatcher. The constructor must set
 * KeyAccess before it computes Key. It also wraps the filter's monitors and loggings in child
 * collections that share the same access manager, and removal goes through the owning collection
 * when one was given.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.ToolAutomation.ControlDeskNG.Internal;


namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnFlexRayFilter))]
    public class BnFlexRayFilter : IBnFlexRayFilter, IBnFlexRayFilterInternal
    {
        /// <summary>
        /// Each instance gets its own dispatcher, and every explicit interface member goes through
        /// it instead of reading the backing fields directly.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        //Backing fields of direct properties
        private string _key = default(string);
        private IBusAccessManager _keyaccess = default(IBusAccessManager);
        private object _parent = default(object);
        private BusType _bustype = default(BusType);
        private IBnFlexRayMonitorsInternal _monitors = default(IBnFlexRayMonitorsInternal);
        private IBnFlexRayLoggersInternal _loggers = default(IBnFlexRayLoggersInternal);
        private IBnCollectionClearRemoveInternal _collection = default(IBnCollectionClearRemoveInternal);

        #region helpers for explicit object interface implementation (Interface Implementations)

        #region Implementation of IBnFlexRayFilter
        string IBnFlexRayFilter.Name
        { 
            // The string cast needs the dispatcher to return a string or null; any other type
            // throws InvalidCastException here.
            get { return (string)dispatcher.PropertyGet(this, typeof(IBnFlexRayFilterInternal), "Name", typeof(string), "get_Name"); }
            set { dispatcher.PropertySet(this, typeof(IBnFlexRayFilterInternal), "Name", value, typeof(string), "set_Name"); }
        }
        object IBnFlexRayFilter.Parent
        { 
            get { return dispatcher.PropertyGet(this, typeof(IBnFlexRayFilterInternal), "Parent", typeof(object), "get_Parent"); }
        }
        BusType IBnFlexRayFilter.BusType
        { 
            // The unboxing cast needs a boxed BusType from the dispatcher; null or any other type
            // throws here.
            get { return (BusType)dispatcher.PropertyGet(this, typeof(IBnFlexRayFilterInternal), "BusType", typeof(BusType), "get_BusType"); }
        }
        IBnFlexRayMonitors IBnFlexRayFilter.Monitors
        { 
            // The dispatcher is asked for the internal collection type and the result is cast to
            // the public interface, so the returned object must implement both.
            get { return (IBnFlexRayMonitors)dispatcher.PropertyGet(this, typeof(IBnFlexRayFilterInternal), "Monitors", typeof(IBnFlexRayMonitorsInternal), "get_Monitors"); }
        }
        IBnFlexRayLoggers IBnFlexRayFilter.Loggers
        { 
            get { return (IBnFlexRayLoggers)dispatcher.PropertyGet(this, typeof(IBnFlexRayFilterInternal), "Loggers", typeof(IBnFlexRayLoggersInternal), "get_Loggers"); }
        }
        void IBnFlexRayFilter.Remove()
        {
            // Passes empty argument and type arrays because Remove takes no parameters.
            dispatcher.MethodVoid(this, typeof(IBnFlexRayFilterInternal), "Remove", new object[]{ }, new Type[]{}, "Remove()");
        }

        #endregion

        #endregion

        #region Implementation of IBnFlexRayFilter


        /// <summary>Gets a unique key for this instance.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }
    
        /// <summary>Internal only: BusNavigator Serialization Service</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Internal only: BusNavigator Serialization Service")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }
    
        public torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter GetItem(string Key)
        {
            // If the access manager returns null for the key, the code throws a
            // NullReferenceException with a message, so every Name access fails once the filter
            // can no longer be found. A non-null result that is not a monitoring filter fails the
            // cast instead.
            var item = (torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter)KeyAccess.GetItem(Key);
            if (item == null) throw new NullReferenceException("Object is not valid any more.");
            return item;
        }
    
        public string GetKey(object Item)
        {
            // Produces the key that GetItem later resolves; the constructor relies on this pairing
            // to find the same filter again.
            return KeyAccess.GetSerializationInfo(Item);
        }
    
        /// <summary>Gets or sets the name of the object.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets or sets the name of the object.")]
        public string Name
        {
            get
            {
                // Looks up the current filter on every read, so the value reflects renames made
                // through any other path.
                return GetItem(Key).Name;
            }
            set
            {
                // The check runs before the lookup, so a null or empty name throws
                // ArgumentException even when the key no longer resolves.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentException("Name should not be null or empty.");
                }
                GetItem(Key).Name = value;
            }
        }
    
        /// <summary>Gets the parent object.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the parent object.")]
        public object Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }
    
        /// <summary>Gets the type of a bus system.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the type of a bus system.")]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
        {
            get { return _bustype; }
            internal set { _bustype = value; }
        }
    
        /// <summary>Gets the monitor collection.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the monitor collection.")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnFlexRayMonitor")]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayMonitorsInternal Monitors
        {
            get { return _monitors; }
            internal set { _monitors = value; }
        }
    
        /// <summary>Gets the logger collection.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the logger collection.")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnFlexRayLogger")]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayLoggersInternal Loggers
        {
            get { return _loggers; }
            internal set { _loggers = value; }
        }
    
        /// <summary>Internal only.</summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Internal only.")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return _collection; }
            set { _collection = value; }
        }

        #endregion

        #region Constructor

        public BnFlexRayFilter(object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter monitoringFilter, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            Parent = parent;
            KeyAccess = keyAccess;
            // Needs KeyAccess from the line above; if the two lines were swapped, GetKey would
            // call into a null access manager.
            Key = GetKey(monitoringFilter);
            // Always set to FlexRay, whatever bus type the wrapped filter reports.
            BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btFlexRay;
            
			// Collection may be null, and then Remove does nothing. The monitor and logger
			// wrappers below get this object as parent and the same access manager, so their items
			// resolve keys the same way.
			Collection = collection;
			//MonitorWrapper => Monitors
			Monitors = new BnFlexRayMonitors(this, monitoringFilter.Monitors, keyAccess);
			//LoggerWrapper => Loggers
			Loggers = new BnFlexRayLoggers(this, monitoringFilter.Loggings, keyAccess);
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Removes this object from collection.
        /// </summary>
        public void Remove()
        {
            // With no owning collection the call returns without effect, and the object and its
            // key stay as they were.
            if (Collection != null)
            {
                Collection.Remove(this);
            }
        }

        #endregion
        
    }
}
