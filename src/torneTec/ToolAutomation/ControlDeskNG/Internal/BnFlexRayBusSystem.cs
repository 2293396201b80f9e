/*
 * Presents one FlexRay hardware item as a bus system to automation and COM clients. It keeps only
 * a key from the access manager and looks the hardware up again whenever Name is read. The
 * constructor derives the key, sets the bus type to btFlexRay and builds four child collections
 * from the hardware's Controllers, Monitors, Loggings and Filters lists. No property here has a
 * public setter. The explicit IBnFlexRayBusSystem members pass each read to the dispatcher under
 * IBnFlexRayBusSystemInternal and cast the result to the public interface type.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using GalviTia.Automation.Util;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation.Internal;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM clients see IBnFlexRayBusSystem as the default interface, so their calls land on the
    /// explicit implementations at the end of the class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506")]
    public class BnFlexRayBusSystem : torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayBusSystemInternal, torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem
    {
        /// <summary>
        /// Each instance has its own dispatcher, which only the explicit interface members use.
        /// </summary>
        IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #region IComInteropProvider

        /// <summary>
        /// Serialization string for the wrapped hardware, produced in the constructor. Name and
        /// GetItem resolve the hardware from it, so no direct reference to the hardware is kept.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }
        private string _key;
        
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the name of the object.")]
        public string Name
        {
            get
            {
				// The hardware is looked up on every read, so this throws once the key no longer
				// resolves. Name has no setter through either interface.
				return GetItem(Key).Name;
            }
        }

        
        /// <summary>
        /// Has to be set before Key, because GetKey calls through it.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [DescriptionAttribute("Internal only: BusNavigator Serialization Service")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }
        private IBusAccessManager _keyaccess;

        /// <summary>
        /// Casts the object that KeyAccess returns for the given key to IBnHardware; an object of
        /// another type throws InvalidCastException.
        /// </summary>
        public IBnHardware GetItem(string Key)
        {
            IBnHardware value = (IBnHardware)KeyAccess.GetItem(Key);

            // Null means the hardware behind the key is gone; the method throws with that message
            // instead of returning null.
            if (value == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }

            return value;
        }

        /// <summary>
        /// The constructor uses this once to derive Key from the hardware object.
        /// </summary>
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        #endregion

        #region IBnFlexRayBusSystem
        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the parent object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformInternal Parent
        {
            // Typed as the internal platform interface; the explicit Parent further down exposes
            // it as IBnBusPlatform.
            get { return _parent; }
            
            internal set { _parent = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformInternal _parent;


        /// <summary>
        /// Gets the type of a bus system.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the type of a bus system.")]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
        {
            // The constructor sets this to btFlexRay, and nothing in this class changes it
            // afterwards.
            get { return _bustype; }
            
            internal set { _bustype = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;
        
        /// <summary>
        /// Gets the physical bus accesses of a bus system.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the physical bus accesses of a bus system.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnPhysicalFlexRayBusAccess")]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnPhysicalFlexRayBusAccessesInternal PhysicalBusAccesses
        {
            get { return _physicalbusaccesses; }
            
            internal set { _physicalbusaccesses = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.Internal.IBnPhysicalFlexRayBusAccessesInternal _physicalbusaccesses;
        
        /// <summary>
        /// Gets the monitor collection.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the monitor collection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnFlexRayMonitor")]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayMonitorsInternal Monitors
        {
            get { return _monitors; }
            
            internal set { _monitors = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayMonitorsInternal _monitors;
        
        /// <summary>
        /// Gets the logger collection.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the logger collection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnFlexRayLogger")]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayLoggersInternal Loggers
        {
            get { return _loggers; }
            
            internal set { _loggers = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayLoggersInternal _loggers;
        
        /// <summary>
        /// Gets the filter collection.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the filter collection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnFlexRayFilter")]
        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayFiltersInternal Filters
        {
            get { return _filters; }
            
            internal set { _filters = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayFiltersInternal _filters;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the BnFlexRayBusSystem class.
        /// </summary>
        public BnFlexRayBusSystem(IBnBusPlatformInternal parent, IBnHardware hardware, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            // KeyAccess is assigned before GetKey runs on the next line; in the other order,
            // GetKey would call through a null access manager.
            this.KeyAccess = keyAccess;
            this.Key = GetKey(hardware);

            // The bus type is fixed to btFlexRay whatever hardware is passed in.
            this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btFlexRay;

            // Each child gets this system as its parent and shares the access manager. The
            // hardware's lists are read here, once, so hardware must not be null. Physical bus
            // accesses come from the Controllers list.
            this.PhysicalBusAccesses = new BnPhysicalFlexRayBusAccesses(this, hardware.Controllers, keyAccess);
            this.Monitors = new BnFlexRayMonitors(this, hardware.Monitors, keyAccess);
            // The logger collection is fed from the hardware's Loggings list.
            this.Loggers = new BnFlexRayLoggers(this, hardware.Loggings, keyAccess);
            this.Filters = new BnFlexRayFilters(this, hardware.Filters, keyAccess);
        }
        #endregion

		#region IComInteropProvider

		#region IBnFlexRayBusSystem
		string torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.Name
		{
			get
			{
				// The dispatcher result is cast to string; the interface offers no setter, just as
				// the public property has none.
				return ((string)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "Name", typeof(string), "get_Name")));
			}
		}
		
		/// <summary>
		/// Gets the parent object.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.Parent
		{
			get
			{
				// The internal parent type is named to the dispatcher, and the result is cast to
				// IBnBusPlatform; that cast must succeed for the returned object.
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "Parent", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformInternal), "get_Parent")));
			}
		}
		
		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.BusType
		{
			get
			{
				return ((torneTec.ToolAutomation.ControlDeskNG.BusType)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "BusType", typeof(torneTec.ToolAutomation.ControlDeskNG.BusType), "get_BusType")));
			}
		}
		
		/// <summary>
		/// Gets the physical bus accesses of a bus system.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccesses torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.PhysicalBusAccesses
		{
			get
			{
				// Each collection getter follows this pattern: it names the internal collection
				// type to the dispatcher and casts the result to the public collection interface.
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalFlexRayBusAccesses)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "PhysicalBusAccesses", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnPhysicalFlexRayBusAccessesInternal), "get_PhysicalBusAccesses")));
			}
		}
		
		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayMonitors torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.Monitors
		{
			get
			{
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayMonitors)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "Monitors", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayMonitorsInternal), "get_Monitors")));
			}
		}
		
		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayLoggers torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.Loggers
		{
			get
			{
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayLoggers)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "Loggers", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayLoggersInternal), "get_Loggers")));
			}
		}
		
		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayFilters torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem.Filters
		{
			get
			{
				// Filters follows the same pattern: IBnFlexRayFiltersInternal is named to the
				// dispatcher, and IBnFlexRayFilters is returned.
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayFilters)(dispatcher.PropertyGet(this, typeof(IBnFlexRayBusSystemInternal), "Filters", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFlexRayFiltersInternal), "get_Filters")));
			}
		}
		#endregion

		#endregion

	}
}
