/*
 * Exposes one CAN bus system of a hardware setup as a COM object that keeps only a string key for
 * its hardware item and looks that item up again through an IBusAccessManager whenever live data
 * such as the name is needed. The constructor derives the key, fixes the bus type to CAN and
 * builds the child collections for physical bus accesses, monitors, loggers and filters. Each
 * child gets this object as its parent, the matching hardware sub-collection and the same access
 * manager. COM clients read through explicit IBnCANBusSystem getters that pass the call to an
 * AutomationDispatcher. Code in the same assembly uses the public members directly.
 */
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// No class interface is generated, so COM sees IBnCANBusSystem as the default interface; Key,
    /// KeyAccess and the lookup helpers are reachable only through the internal interface or the
    /// public members.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnCANBusSystem))]
    [ComVisible(true)]
    public class BnCANBusSystem : IBnCANBusSystem, IBnCANBusSystemInternal
    {
        /// <summary>
        /// Each instance creates its own dispatcher; every explicit COM getter below passes this
        /// instance, the internal interface type and the name of the internal getter to it.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        private string _key;
        private IBusAccessManager _keyaccess;
        private IBnBusPlatformInternal _parent;
        private BusType _bustype;
        private IBnPhysicalCANBusAccessesInternal _physicalbusaccesses;
        private IBnCANMonitorsInternal _monitors;
        private IBnCANLoggersInternal _loggers;
        private IBnCANFiltersInternal _filters;

        #region Internal ctor

        /// <summary>
        /// The hardware argument is not stored in a field; only the key derived from it survives,
        /// so later reads depend on the access manager still resolving that key.
        /// </summary>
        public BnCANBusSystem(IBnBusPlatformInternal parent, IBnHardware hardware, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            // Depends on the previous line: GetKey reads this.KeyAccess, so swapping these two
            // steps would throw a NullReferenceException on the null manager.
            this.Key = GetKey(hardware);
            this.BusType = BusType.btCAN;
            // Children are built last, after Key and BusType are set, and each one receives one
            // hardware sub-collection (controllers, monitors, loggings, filters) plus the shared
            // access manager.
            this.PhysicalBusAccesses = new BnPhysicalCANBusAccesses(this, hardware.Controllers, keyAccess);
            this.Monitors = new BnCANMonitors(this, hardware.Monitors, keyAccess);
            this.Loggers = new BnCANLoggers(this, hardware.Loggings, keyAccess);
            this.Filters = new BnCANFilters(this, hardware.Filters, keyAccess);
        }

        #endregion Internal ctor

        #region IBnCANBusSystem

        /// <summary>
        /// Explicit COM members: each getter hands the property name, the internal interface type,
        /// the declared result type and the getter name to the dispatcher, then casts the returned
        /// object to the public interface type.
        /// </summary>
        string IBnCANBusSystem.Name
        {
            get
            {
                return (string)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "Name", typeof(string), "get_Name");
            }
        }

        /// <summary>
        /// The dispatcher is told the result type is IBnBusPlatformInternal, but the value is cast
        /// to IBnBusPlatform, so the parent object must implement the public interface as well or
        /// this cast throws InvalidCastException.
        /// </summary>
        IBnBusPlatform IBnCANBusSystem.Parent
        {
            get
            {
                return (IBnBusPlatform)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "Parent", typeof(IBnBusPlatformInternal), "get_Parent");
            }
        }

        BusType IBnCANBusSystem.BusType
        {
            get
            {
                return (BusType)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "BusType", typeof(BusType), "get_BusType");
            }
        }

        IBnPhysicalCANBusAccesses IBnCANBusSystem.PhysicalBusAccesses
        {
            get
            {
                return (IBnPhysicalCANBusAccesses)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "PhysicalBusAccesses", typeof(IBnPhysicalCANBusAccessesInternal), "get_PhysicalBusAccesses");
            }
        }

        IBnCANMonitors IBnCANBusSystem.Monitors
        {
            get
            {
                return (IBnCANMonitors)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "Monitors", typeof(IBnCANMonitorsInternal), "get_Monitors");
            }
        }

        IBnCANLoggers IBnCANBusSystem.Loggers
        {
            get
            {
                return (IBnCANLoggers)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "Loggers", typeof(IBnCANLoggersInternal), "get_Loggers");
            }
        }

        IBnCANFilters IBnCANBusSystem.Filters
        {
            get
            {
                return (IBnCANFilters)dispatcher.PropertyGet(this, typeof(IBnCANBusSystemInternal), "Filters", typeof(IBnCANFiltersInternal), "get_Filters");
            }
        }

        #endregion IBnCANBusSystem

        #region IBnCANBusSystemInternal

        /// <summary>
        /// Holds the access manager's serialization string for the hardware item, assigned once in
        /// the constructor; the internal setter keeps code outside the assembly from changing it.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        [Browsable(true)]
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

        [Category("XmlDocSummary")]
        [Description("Internal only: BusNavigator Serialization Service")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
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
        /// Maps a key back to its hardware item. A null result is turned into a
        /// NullReferenceException with the message "Object is not valid any more." rather than
        /// being returned, so callers never receive null. The cast also throws if the key resolves
        /// to an object that is not IBnHardware.
        /// </summary>
        public IBnHardware GetItem(string Key)
        {
            IBnHardware value = (IBnHardware)this.KeyAccess.GetItem(Key);
            if (value == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return value;
        }

        /// <summary>
        /// The serialization info the access manager produces for an item serves as that item's
        /// key; GetItem performs the reverse mapping.
        /// </summary>
        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        #endregion IBnCANBusSystemInternal

        #region IBnObject

        [Category("XmlDocSummary")]
        [Description("Gets the parent object.")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnBusPlatformInternal Parent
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

        /// <summary>
        /// Not cached: each read resolves the hardware item by Key again, so the name follows the
        /// current item and throws once the key no longer resolves.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the name of the object.")]
        [Browsable(true)]
        public string Name
        {
            get
            {
                return this.GetItem(this.Key).Name;
            }
        }

        #endregion IBnObject

        #region Properties

        /// <summary>
        /// Set to btCAN in the constructor; the internal setter is the only other way to change it.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the type of a bus system.")]
        [Browsable(true)]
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

        /// <summary>
        /// This and the three collection properties below return the objects created in the
        /// constructor; internal setters allow replacement inside the assembly, and COM reaches
        /// them only through the explicit getters above.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the physical bus accesses of a bus system.")]
        [Browsable(true)]
        [Hierarchy("IBnPhysicalCANBusAccess")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnPhysicalCANBusAccessesInternal PhysicalBusAccesses
        {
            get
            {
                return this._physicalbusaccesses;
            }
            internal set
            {
                this._physicalbusaccesses = value;
            }
        }

        [Category("XmlDocSummary")]
        [Description("Gets the monitor collection.")]
        [Browsable(true)]
        [Hierarchy("IBnCANMonitor")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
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

        [Category("XmlDocSummary")]
        [Description("Gets the logger collection.")]
        [Browsable(true)]
        [Hierarchy("IBnCANLogger")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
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

        [Category("XmlDocSummary")]
        [Description("Gets the filter collection.")]
        [Browsable(true)]
        [Hierarchy("IBnCANFilter")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCANFiltersInternal Filters
        {
            get
            {
                return this._filters;
            }
            internal set
            {
                this._filters = value;
            }
        }

        #endregion Properties
    }
}
