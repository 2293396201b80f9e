/*
 * Wraps one LIN hardware entry for COM automation and keeps only its serialization key. The live
 * hardware object is looked up through the IBusAccessManager whenever the name is read. The
 * constructor stores the parent and the access manager, derives the key, sets the bus type to LIN
 * and builds four child collections (physical bus accesses, monitors, loggers, filters) from the
 * hardware's controller, monitor, logging and filter lists; each child gets this object as parent.
 * The explicit IBnLINBusSystem members forward through an AutomationDispatcher, naming the
 * internal interface and the member, while the public properties return stored fields. Only the
 * name is read live; the child collections are built once, at construction.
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
    /// With no generated class interface, COM clients see IBnLINBusSystem as this class's default
    /// interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem)), ComVisible(true)]
    public class BnLINBusSystem : IBnLINBusSystemInternal, IBnLINBusSystem
    {
        /// <summary>
        /// One dispatcher per instance; each explicit IBnLINBusSystem member in this class calls it
        /// with the internal interface type and the member name.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;
        private string _key;
        private IBnLINFiltersInternal _filters;
        private IBnLINLoggersInternal _loggers;
        private IBnLINMonitorsInternal _monitors;
        private IBnPhysicalLINBusAccessesInternal _physicalbusaccesses;
        private IBusAccessManager _keyaccess;
        private IBnBusPlatformInternal _parent;

        public BnLINBusSystem(IBnBusPlatformInternal parent, torneTec.BusNavigator.Automation.Internal.IBnHardware hardware, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            // KeyAccess must be assigned before GetKey on the next line, which reads it to compute
            // the key.
            this.KeyAccess = keyAccess;
            this.Key = this.GetKey(hardware);
            this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btLIN;
            // hardware.Controllers feeds BnPhysicalLINBusAccesses. If that list is null, the
            // collection gets no key and works as a temporary, cache-only collection (see its
            // IsTemporary).
            this.PhysicalBusAccesses = new BnPhysicalLINBusAccesses(this, hardware.Controllers, keyAccess);
            this.Monitors = new BnLINMonitors(this, hardware.Monitors, keyAccess);
            this.Loggers = new BnLINLoggers(this, hardware.Loggings, keyAccess);
            // The children are created here and, apart from the internal setters, are not
            // replaced, so a list added to the hardware later is not picked up unless those
            // collections look it up by key.
            this.Filters = new BnLINFilters(this, hardware.Filters, keyAccess);
        }

        /// <summary>
        /// Looks up the live hardware object by key and treats a null result as the object no
        /// longer existing. For example, if the manager returns null for Key, reading Name throws
        /// NullReferenceException with "Object is not valid any more."
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnHardware GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnHardware target = (torneTec.BusNavigator.Automation.Internal.IBnHardware)this.KeyAccess.GetItem(Key, new object[0]);
            if (target == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return target;
        }

        /// <summary>
        /// The key is the manager's serialization info for the given object; the constructor uses
        /// it once, on the hardware.
        /// </summary>
        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Read-only through COM: there is no setter here or on the public Name, unlike the CAN
        /// filter wrapper, which allows renaming.
        /// </summary>
        string torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.Name
        {
            get
            {
                return (string)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "Name", typeof(string), "get_Name");
            }
        }

        /// <summary>
        /// The dispatcher is told to expect IBnBusPlatformInternal, and the result is cast to the
        /// public IBnBusPlatform, so the stored parent must implement both or the cast throws
        /// InvalidCastException.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.Parent
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "Parent", typeof(IBnBusPlatformInternal), "get_Parent");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.BusType
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.BusType)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "BusType", typeof(torneTec.ToolAutomation.ControlDeskNG.BusType), "get_BusType");
            }
        }

        /// <summary>
        /// As with Parent, the internal collection type is passed as the expected type and the
        /// result is cast to the public interface; Monitors, Loggers and Filters follow the same
        /// pattern.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalLINBusAccesses torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.PhysicalBusAccesses
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalLINBusAccesses)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "PhysicalBusAccesses", typeof(IBnPhysicalLINBusAccessesInternal), "get_PhysicalBusAccesses");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.Monitors
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "Monitors", typeof(IBnLINMonitorsInternal), "get_Monitors");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.Loggers
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "Loggers", typeof(IBnLINLoggersInternal), "get_Loggers");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnLINFilters torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem.Filters
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.IBnLINFilters)this.dispatcher.PropertyGet(this, typeof(IBnLINBusSystemInternal), "Filters", typeof(IBnLINFiltersInternal), "get_Filters");
            }
        }

        /// <summary>
        /// Set once in the constructor from the hardware object. Every live lookup, currently only
        /// Name, depends on this value staying the same.
        /// </summary>
        [Browsable(true), Description("Gets a unique key for this instance."), Category("XmlDocSummary")]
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

        [Description("Gets the name of the object."), Browsable(true), Category("XmlDocSummary")]
        public string Name
        {
            get
            {
                // Fetched through GetItem on each read, so it reflects the current hardware name
                // and throws once the key no longer resolves.
                return this.GetItem(this.Key).Name;
            }
        }

        [Category("XmlDocSummary"), Browsable(true), Description("Internal only: BusNavigator Serialization Service"), TypeConverter(typeof(ExpandableObjectConverter))]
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
        /// Stored exactly as the constructor received it; there is no null check.
        /// </summary>
        [Browsable(true), Category("XmlDocSummary"), Description("Gets the parent object."), TypeConverter(typeof(ExpandableObjectConverter))]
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
        /// The constructor sets btLIN. The setter is internal, so only code in this assembly can
        /// change it.
        /// </summary>
        [Browsable(true), Category("XmlDocSummary"), Description("Gets the type of a bus system.")]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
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
        /// Built from hardware.Controllers in the constructor; the other three collections follow
        /// the same pattern with their own hardware lists.
        /// </summary>
        [Description("Gets the physical bus accesses of a bus system."), GalviTia.Automation.Util.Hierarchy("IBnPhysicalLINBusAccess"), Browsable(true), Category("XmlDocSummary"), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnPhysicalLINBusAccessesInternal PhysicalBusAccesses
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

        [Category("XmlDocSummary"), GalviTia.Automation.Util.Hierarchy("IBnLINMonitor"), TypeConverter(typeof(ExpandableObjectConverter)), Browsable(true), Description("Gets the monitor collection.")]
        public IBnLINMonitorsInternal Monitors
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

        [Category("XmlDocSummary"), Browsable(true), TypeConverter(typeof(ExpandableObjectConverter)), Description("Gets the logger collection."), GalviTia.Automation.Util.Hierarchy("IBnLINLogger")]
        public IBnLINLoggersInternal Loggers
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

        [Description("Gets the filter collection."), Browsable(true), Category("XmlDocSummary"), GalviTia.Automation.Util.Hierarchy("IBnLINFilter"), TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLINFiltersInternal Filters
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
    }
}
