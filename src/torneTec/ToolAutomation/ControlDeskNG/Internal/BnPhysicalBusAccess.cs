/*
 * Wraps a controller from the bus navigator model as a COM-visible physical bus access. Only the
 * controller's serialization key is kept, and the controller is looked up again through the access
 * manager whenever Name is read. The constructor builds four child collections (monitors, loggers,
 * replays and filters) from the controller's own collections, and the Get methods copy the
 * matching items of those into new collections built with a null source. The explicit interface
 * members route every public call through the automation dispatcher to the internal members.
 */
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using System;
using System.ComponentModel;
using torneTec.ToolAutomation.ControlDeskNG;
using GalviTia.Automation.Util;
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnPhysicalBusAccess))]
    public class BnPhysicalBusAccess : IBnPhysicalBusAccessInternal, IBnPhysicalBusAccess
    {
        /// <summary>
        /// Serialization key of the controller, taken from GetKey in the constructor; it is the
        /// only link back to the live controller object.
        /// </summary>
        private string _key;
        private IBusAccessManager _keyaccess;
        private IBnBusSystemInternal _parent;
        /// <summary>
        /// The constructor sets btALL here, and the Get methods treat btALL as a filter that
        /// matches every item.
        /// </summary>
        private BusType _bustype;
        private IBnMonitorsInternal _monitors;
        private IBnLoggersInternal _loggers;
        private IBnReplaysInternal _replays;
        private IBnFiltersInternal _filters;

        #region Automation Dispatcher
        /// <summary>
        /// Used only by the explicit IBnPhysicalBusAccess members at the end of the class.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        #endregion

        #region ContructorsIBnPhysicalBusAccess
        /// <summary>
        /// The methods of constructor IBnPhysicalBusAccess()
        /// </summary>
        public BnPhysicalBusAccess(
            IBnBusSystemInternal parent,
            IBnController controller,
            IBnPhysicalCANBusAccessesInternal collection,
            IBusAccessManager keyAccess)
        {
            Parent = parent;
            // KeyAccess must be assigned before the next line, because GetKey reads it to
            // serialize the controller.
            KeyAccess = keyAccess;
            // A null controller fails at the latest on the first child collection, which reads
            // controller.Monitors.
            Key = GetKey(controller);
            BusType = BusType.btALL;

            // Every child collection gets this object as parent and shares the same key access
            // manager, so keys stay comparable across the hierarchy.
            Monitors = new BnMonitors(this, controller.Monitors, keyAccess);
            Loggers = new BnLoggers(this, controller.Loggings, keyAccess);
            Replays = new BnReplays(this, controller.Replays, keyAccess);
            Filters = new BnFilters(this, controller.Filters, keyAccess);
        }


        #endregion

        #region InternalInterfaceMethodsIBnPhysicalBusAccess
        /// <summary>
        /// The methods of interface IBnPhysicalBusAccess
        /// </summary>
        public IBnMonitorsInternal GetMonitors(BusType BusType)
        {
            // The result is a new collection built with a null source and filled from Monitors;
            // the existing wrapper objects are reused, not recreated. Example: if Monitors holds
            // three monitors typed btCAN, btLIN and btCAN, GetMonitors(btCAN) yields the two CAN
            // monitors under their keys and GetMonitors(btALL) yields all three.
            BnMonitors monitors = new BnMonitors(this, null, KeyAccess);
            // The foreach casts each element to BnMonitor, so an element of any other type raises
            // InvalidCastException.
            foreach (BnMonitor current in Monitors)
            {
                // The parameter has the same name as its type: BusType.btALL names the enum
                // member, and the comparison uses the parameter, not this object's own BusType
                // property.
                if (current.BusType == BusType || BusType == BusType.btALL)
                {
                    monitors.AddExistingItem(current, current.Key);
                }
            }
            return monitors;
        }

        public IBnLoggersInternal GetLoggers(BusType BusType)
        {
            // Same filtering as GetMonitors, applied to the logger collection.
            BnLoggers loggers = new BnLoggers(this, null, KeyAccess);
            foreach (BnLogger current in Loggers)
            {
                if (current.BusType == BusType || BusType == BusType.btALL)
                {
                    loggers.AddExistingItem(current, current.Key);
                }
            }
            return loggers;
        }

        public IBnReplaysInternal GetReplays(BusType BusType)
        {
            // Same filtering as GetMonitors, applied to the replay collection.
            BnReplays replays = new BnReplays(this, null, KeyAccess);
            foreach (BnReplay current in Replays)
            {
                if (current.BusType == BusType || BusType == BusType.btALL)
                {
                    replays.AddExistingItem(current, current.Key);
                }
            }
            return replays;
        }

        public IBnFiltersInternal GetFilters(BusType BusType)
        {
            // Same filtering as GetMonitors, applied to the filter collection.
            BnFilters filters = new BnFilters(this, null, KeyAccess);
            foreach (BnFilter current in Filters)
            {
                if (current.BusType == BusType || BusType == BusType.btALL)
                {
                    filters.AddExistingItem(current, current.Key);
                }
            }
            return filters;
        }

        #endregion


        #region PropertiesIBnPhysicalBusAccess
        /// <summary>
        /// The properties of interface IBnPhysicalBusAccess
        /// </summary>
        [Description("Gets a unique key for this instance.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        [Description("Gets the name of the object.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public string Name
        {
            get
            {
                // The controller is looked up on every read, so this throws once the access
                // manager no longer resolves the stored key.
                return GetItem(Key).Name;
            }
        }

        [Description("Internal only: BusNavigator Serialization Service")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }
        /// <summary>
        /// Returns the internal controller object for a serialized key.
        /// </summary>
        /// <returns>Underlying internal object instance</returns>
        public IBnController GetItem(string Key)
        {
            // The cast raises InvalidCastException if the key resolves to an object that is not a
            // controller; a null result is turned into the exception below.
            IBnController result = (IBnController)KeyAccess.GetItem(Key);
            if (result == null)
                throw new System.NullReferenceException("Object is not valid any more.");

            return result;
        }
        public string GetKey(object Item)
        {
            // Converts any model object to the string key that GetItem accepts later.
            return KeyAccess.GetSerializationInfo(Item);
        }

        [Description("Gets the parent object.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnBusSystemInternal Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        [Description("Gets the type of a bus system.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public BusType BusType
        {
            // Fixed to btALL by the constructor, since the internal setter is not called anywhere
            // else in this class.
            get { return _bustype; }
            internal set { _bustype = value; }
        }

        [Description("Gets the monitor collection.")]
        [Browsable(true)]
        [Hierarchy("IBnMonitor")]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnMonitorsInternal Monitors
        {
            get { return _monitors; }
            internal set { _monitors = value; }
        }

        [Description("Gets the logger collection.")]
        [Browsable(true)]
        [Hierarchy("IBnLogger")]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLoggersInternal Loggers
        {
            get { return _loggers; }
            internal set { _loggers = value; }
        }
        /// <summary>
        /// Return the collection of replay objects for this bus object.
        /// </summary>
        [Description("Gets the replay collection.")]
        [Browsable(true)]
        [Hierarchy("IBnReplay")]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnReplaysInternal Replays
        {
            get { return _replays; }
            internal set { _replays = value; }
        }

        [Description("Gets the filter collection.")]
        [Browsable(true)]
        [Hierarchy("IBnFilter")]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFiltersInternal Filters
        {
            get { return _filters; }
            internal set { _filters = value; }
        }



        #endregion

        #region InterfaceMethodsIBnPhysicalBusAccess

        string IBnPhysicalBusAccess.Name
        {
            get
            {
                // Each explicit member passes the dispatcher the internal interface, the member
                // name, the internal return type and the accessor name, and then casts whatever
                // comes back to the public type.
                return (string)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "Name", typeof(string), "get_Name");
            }
        }

        IBnBusSystem IBnPhysicalBusAccess.Parent
        {
            get
            {
                // The dispatcher is asked for the internal parent type, and the result is cast to
                // IBnBusSystem, so the parent object must implement both interfaces.
                return (IBnBusSystem)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "Parent", typeof(IBnBusSystemInternal), "get_Parent");
            }
        }

        BusType IBnPhysicalBusAccess.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "BusType", typeof(BusType), "get_BusType");
            }
        }

        IBnMonitors IBnPhysicalBusAccess.Monitors
        {
            get
            {
                // The same pattern applies to each child collection: the internal collection type
                // is requested and the result is cast to the public collection interface.
                return (IBnMonitors)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "Monitors", typeof(IBnMonitorsInternal), "get_Monitors");
            }
        }

        IBnLoggers IBnPhysicalBusAccess.Loggers
        {
            get
            {
                return (IBnLoggers)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "Loggers", typeof(IBnLoggersInternal), "get_Loggers");
            }
        }

        IBnReplays IBnPhysicalBusAccess.Replays
        {
            get
            {
                return (IBnReplays)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "Replays", typeof(IBnReplaysInternal), "get_Replays");
            }
        }

        IBnFilters IBnPhysicalBusAccess.Filters
        {
            get
            {
                return (IBnFilters)dispatcher.PropertyGet(this, typeof(IBnPhysicalBusAccessInternal), "Filters", typeof(IBnFiltersInternal), "get_Filters");
            }
        }

        IBnMonitors IBnPhysicalBusAccess.GetMonitors(BusType BusType)
        {
            // The argument array and the parameter type array must line up with the internal
            // GetMonitors signature; a single BusType goes in both.
            return (IBnMonitors)dispatcher.Method(this, typeof(IBnPhysicalBusAccessInternal), "GetMonitors", new object[] { BusType }, new Type[] { typeof(BusType) }, "GetMonitors( BusType )");
        }

        IBnLoggers IBnPhysicalBusAccess.GetLoggers(BusType BusType)
        {
            // Routed in the same way as GetMonitors, with the internal GetLoggers signature.
            return (IBnLoggers)dispatcher.Method(this, typeof(IBnPhysicalBusAccessInternal), "GetLoggers", new object[] { BusType }, new Type[] { typeof(BusType) }, "GetLoggers( BusType )");
        }

        IBnReplays IBnPhysicalBusAccess.GetReplays(BusType BusType)
        {
            // Routed in the same way as GetMonitors, with the internal GetReplays signature.
            return (IBnReplays)dispatcher.Method(this, typeof(IBnPhysicalBusAccessInternal), "GetReplays", new object[] { BusType }, new Type[] { typeof(BusType) }, "GetReplays( BusType )");
        }

        IBnFilters IBnPhysicalBusAccess.GetFilters(BusType BusType)
        {
            // Routed in the same way as GetMonitors, with the internal GetFilters signature.
            return (IBnFilters)dispatcher.Method(this, typeof(IBnPhysicalBusAccessInternal), "GetFilters", new object[] { BusType }, new Type[] { typeof(BusType) }, "GetFilters( BusType )");
        }

        #endregion
    }
}
