/*
 * Wraps a controller item as a CAN bus access object for automation and COM clients. The
 * constructor derives the controller's key, fixes the bus type to CAN, and builds four child
 * collections for monitors, loggers, replays and filters. Each is built from the matching
 * controller collection, with this object as parent and the same key access service. Name is the
 * only value read live from the controller; the other properties return references held since
 * construction. The explicit IBnPhysicalCANBusAccess members route every read through an
 * AutomationDispatcher and cast the internal objects it returns to their public interfaces.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using GalviTia.Automation.Util;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.ToolAutomation.ControlDeskNG;


namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// ClassInterfaceType.None with this default interface means COM clients see only the
    /// IBnPhysicalCANBusAccess members, which are the dispatcher-routed explicit implementations
    /// below.
    /// </summary>
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.None),
    ComDefaultInterface(typeof(IBnPhysicalCANBusAccess))]
    
    public class BnPhysicalCANBusAccess:IBnPhysicalCANBusAccessInternal, IBnPhysicalCANBusAccess
    {
#region IComProperties

        /// <summary>
        /// Key of the controller item, assigned in the constructor.
        /// </summary>
        private string _key;

        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [DescriptionAttribute("Gets the name of the object.")]
        public  string Name { get { return this.GetItem(this.Key).Name; } }
        
        
        private torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [CategoryAttribute("XmlDocSummary")]
        [DescriptionAttribute("Internal only: BusNavigator Serialization Service")]
        public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Looks the controller up by key on every call; a null result means it is gone and is
        /// turned into NullReferenceException.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnController GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnController retValue = ((torneTec.BusNavigator.Automation.Internal.IBnController)(this.KeyAccess.GetItem(Key)));
            if ((retValue == null))
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return retValue;
        }

        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }



        private IBnCANBusSystemInternal _parent;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [DescriptionAttribute("Gets the parent object.")]
        public IBnCANBusSystemInternal Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Set to btCAN by the constructor; only code in the same assembly can assign it through
        /// the internal setter.
        /// </summary>
        private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;

        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [DescriptionAttribute("Gets the type of a bus system.")]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
        {
            get { return _bustype; }
            internal set { _bustype = value; }
        }

        private IBnCANMonitorsInternal _monitors;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [Hierarchy("IBnCANMonitor")]  
        [DescriptionAttribute("Gets the monitor collection.")]  
        public IBnCANMonitorsInternal Monitors
        {
            get { return _monitors; }
            internal set { _monitors = value; }
        }

        private IBnCANLoggersInternal _loggers;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [Hierarchy("IBnCANLogger")]
        [DescriptionAttribute("Gets the logger collection.")]
        public IBnCANLoggersInternal Loggers
        {
            get { return _loggers; }
            internal set { _loggers = value; }
        }

        private IBnCANReplaysInternal _replays;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [Hierarchy("IBnCANReplay")]
        [DescriptionAttribute("Gets the replay collection.")]
        public IBnCANReplaysInternal Replays
        {
            get { return _replays; }
            internal set { _replays = value; }
        }

        private IBnCANFiltersInternal _filters;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [Hierarchy("IBnCANFilter")]
        [DescriptionAttribute("Gets the filter collection.")]
        public IBnCANFiltersInternal Filters
        {
            get { return _filters; }
            internal set { _filters = value; }
        }
        #endregion

        //Constructor
        public BnPhysicalCANBusAccess(IBnCANBusSystemInternal parent, torneTec.BusNavigator.Automation.Internal.IBnController controller, IBnPhysicalCANBusAccessesInternal collection, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
        {
            Parent = parent;
            // KeyAccess is assigned before GetKey, which uses it to compute the controller key.
            KeyAccess = keyAccess;
            Key = GetKey(controller);

            this.BusType = BusType.btCAN;

            // Each collection receives this object as parent, the controller's own collection and
            // the shared key access. The logger collection is built from the controller's
            // Loggings.
            Monitors = new BnCANMonitors(this, controller.Monitors, keyAccess);

            Loggers = new BnCANLoggers(this, controller.Loggings, keyAccess);

            Replays = new BnCANReplays(this, controller.Replays, keyAccess);

            Filters = new BnCANFilters(this, controller.Filters, keyAccess);
        }

#region Dynamic Automation Dispatch

        /// <summary>
        /// One dispatcher per instance keeps its delegate cache bound to this object, so constant
        /// keys such as get_Name cannot reach another bus access.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        string IBnPhysicalCANBusAccess.Name
        {
            // Dispatched by name against IBnPhysicalCANBusAccessInternal, so it runs the public
            // Name getter above on the main thread, including its controller lookup.
            get { return (System.String)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "Name", typeof(System.String), "get_Name"); }
        }

        IBnCANBusSystem IBnPhysicalCANBusAccess.Parent
        {
            // The dispatcher builds a Func<IBnCANBusSystemInternal>; the cast to IBnCANBusSystem
            // only succeeds if the returned parent also implements the public interface.
            get { return (IBnCANBusSystem)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "Parent", typeof(IBnCANBusSystemInternal), "get_Parent"); }
        }

        BusType IBnPhysicalCANBusAccess.BusType
        {
            // BusType comes back boxed and is unboxed to the enum.
            get { return (BusType)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "BusType", typeof(ControlDeskNG.BusType), "get_BusType"); }
        }

        IBnCANMonitors IBnPhysicalCANBusAccess.Monitors
        {
            // Collections come back as the same objects built in the constructor, cast from their
            // internal to their public interface; the same holds for Loggers, Replays and Filters.
            get { return (IBnCANMonitors)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "Monitors", typeof(IBnCANMonitorsInternal), "get_Monitors"); }
        }

        IBnCANLoggers IBnPhysicalCANBusAccess.Loggers
        {
            get { return (IBnCANLoggers)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "Loggers", typeof(IBnCANLoggersInternal), "get_Loggers"); }
        }

        IBnCANReplays IBnPhysicalCANBusAccess.Replays
        {
            get { return (IBnCANReplays)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "Replays", typeof(IBnCANReplaysInternal), "get_Replays"); }
        }

        IBnCANFilters IBnPhysicalCANBusAccess.Filters
        {
            get { return (IBnCANFilters)dispatcher.PropertyGet(this, typeof(IBnPhysicalCANBusAccessInternal), "Filters", typeof(IBnCANFiltersInternal), "get_Filters"); }
        }


#endregion

    }
}
