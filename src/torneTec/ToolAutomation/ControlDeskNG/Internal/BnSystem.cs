/*
 * BnSystem stands for one system entry of a bus configuration, which it refers to by a string key
 * and not by holding the configuration object. The key is resolved through the shared
 * IBusAccessManager each time the configuration data is needed. The constructor builds four child
 * collections from the configuration: platforms, monitors, loggers and filters. Every child gets
 * this object as its parent and the same key access. The query methods build new collections with
 * a null configuration and fill them with existing children; the GetAll methods walk down through
 * filters, platforms, bus systems and physical bus accesses. The explicit IBnSystem members send
 * each call through the dispatcher to the matching IBnSystemInternal member.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Automation.Internal;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.ToolAutomation.ControlDeskNG;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Represents a bus A Bus Navigator system. A bus navigator system is a system containing all signals, messages and nodes belonging to one real-time system. A configured application, which has no I/O board, but uses real of virtual bus devices can have one or more BnSystems as well.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), System.Runtime.InteropServices.ComVisible(true)]
	[ComDefaultInterface(typeof(IBnSystem))]
	public class BnSystem : IBnSystemInternal, IBnSystem
	{
		/// <summary>
		/// Each instance has its own dispatcher, which is used only by the explicit IBnSystem
		/// members at the end of the class.
		/// </summary>
		IAutomationDispatcher dispatcher = new AutomationDispatcher();
		#region Constructors

		/// <summary>
		/// Internal constructor.
		/// </summary>
		public BnSystem(IBnBusNavigatorInternal parent, IBnBusConfiguration configuration, IBnSystemsInternal collection, IBusAccessManager keyAccess)
		{

			// The order matters: KeyAccess must be assigned before GetKey runs, because GetKey
			// calls KeyAccess.GetSerializationInfo, and with a null _keyaccess that call would
			// fail.
			this.Parent = parent;
			this.KeyAccess = keyAccess;
			// The key is taken from the whole configuration object, so Name and GetBusPlatforms
			// can find this system's entry again later.
			this.Key = GetKey(configuration);
			// The children are built after Key and KeyAccess are set, and each one receives this
			// object as its parent, the matching sub-list of the configuration and the same key
			// access.
			this.BusPlatforms = new BnBusPlatforms(this, configuration.Processors, keyAccess);
			this.Monitors = new BnMonitors(this, configuration.Monitors, keyAccess);
			this.Loggers = new BnLoggers(this, configuration.Loggings, keyAccess);
			this.Filters = new BnFilters(this, configuration.Filters, keyAccess);
		}

		#endregion

		#region members

			/// <summary>
			/// This stays null until the constructor assigns it, and the whole class depends on it
			/// to reach the configuration data.
			/// </summary>
			string _key = null;

			IBusAccessManager _keyaccess = null;

			IBnBusNavigatorInternal _parent;
			IBnBusPlatformsInternal _busplatforms;
			IBnMonitorsInternal _monitors;
			IBnLoggersInternal _loggers;
			IBnFiltersInternal _filters;

		#endregion

		#region IBnSystem implementation

		/// <summary>
		/// Gets the name of the object.
		/// </summary>
		[Browsable(true), Category("XmlDocSummary"), Description("Gets the name of the object.")]
		public string Name
		{
			get
			{


				// The name is not cached: each read resolves the key again, so it throws once the
				// configuration item can no longer be found.
				return GetItem(this.Key).Name;
			}
		}

		/// <summary>
		/// Internal only: BusNavigator Serialization Service
		/// </summary>
		[Browsable(true), Category("XmlDocSummary"), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), Description("Internal only: BusNavigator Serialization Service")]
		public IBusAccessManager KeyAccess
		{
			get
			{
				// This is the shared key-to-object service, and it is handed on to every child
				// collection and every filtered result collection.
				return _keyaccess;
			}
			internal set
			{
				_keyaccess = value;
			}
		}

		/// <summary>
		/// Internal only: BusNavigator Serialization Service
		/// </summary>
		public IBnBusConfiguration GetItem(string Key)
		{


			// The direct cast throws InvalidCastException if the service returns an object that is
			// not an IBnBusConfiguration.
			IBnBusConfiguration result = (IBnBusConfiguration)KeyAccess.GetItem(Key);
			// A null result means the key no longer maps to a live item, and this is reported as a
			// NullReferenceException with a message rather than a null return.
			if (result == null)
				throw new NullReferenceException("Object is not valid any more.");

			return result;
		}

		/// <summary>
		/// Internal only: BusNavigator Serialization Service
		/// </summary>
		public string GetKey(object Item)
		{


			// Works only once KeyAccess is set, which is why the constructor assigns KeyAccess
			// before it calls this method.
			return KeyAccess.GetSerializationInfo(Item);
		}


		/// <summary>
		/// Internal only: BusNavigator Serialization Service
		/// </summary>
		[Browsable(true), Category("XmlDocSummary"), Description("Gets a unique key for this instance.")]
		public string Key
		{
			get
			{
				return _key;
			}
			internal set
			{
				_key = value;
			}
		}

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Browsable(true), Category("XmlDocSummary"), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), Description("Gets the parent object.")]
		public IBnBusNavigatorInternal Parent
		{
			get
			{
				return _parent;
			}
			internal set
			{
				_parent = value;
			}
		}

		/// <summary>
		/// Gets the collection of the individual platforms of the system.
		/// </summary>
		[Browsable(true),
		GalviTia.Automation.Util.Hierarchy("IBnPlatform"),
		Category("XmlDocSummary"),
		TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
		Description("Gets the collection of the individual platforms of the system.")]
		public IBnBusPlatformsInternal BusPlatforms
		{
			get
			{
				return _busplatforms;
			}
			internal set
			{
				_busplatforms = value;
			}
		}

		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		[Browsable(true), GalviTia.Automation.Util.Hierarchy("IBnMonitor"), Category("XmlDocSummary"), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), Description("Gets the monitor collection.")]
		public IBnMonitorsInternal Monitors
		{
			get
			{
				return _monitors;
			}
			internal set
			{
				_monitors = value;
			}
		}

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Browsable(true), GalviTia.Automation.Util.Hierarchy("IBnLogger"), Category("XmlDocSummary"), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), Description("Gets the logger collection.")]
		public IBnLoggersInternal Loggers
		{
			get
			{
				return _loggers;
			}
			internal set
			{
				_loggers = value;
			}
		}

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Browsable(true), GalviTia.Automation.Util.Hierarchy("IBnFilter"), Category("XmlDocSummary"), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), Description("Gets the filter collection.")]
		public IBnFiltersInternal Filters
		{
			get
			{
				return _filters;
			}
			internal set
			{
				_filters = value;
			}
		}


		/// <summary>
		/// Gets all bus platforms with the specified bus type.
		/// </summary>
		public IBnBusPlatformsInternal GetBusPlatforms(BusType BusType)
		{
			// This call throws if the system's own key no longer resolves, and that happens before
			// any platform is examined.
			IBnBusConfiguration baseItem = GetItem(this.Key);

			// The result starts empty because it gets a null configuration, and it is filled only
			// with platform objects that already exist, each under its own key.
			BnBusPlatforms result = new BnBusPlatforms(this, null, KeyAccess);
			foreach (BnBusPlatform element in BusPlatforms)
			{
				// A platform is kept only if it has at least one bus system of the requested type.
				// Here btALL gets no special handling; what it matches depends on GetBusSystems.
				if (element.GetBusSystems(BusType).Count > 0)
				{
					result.AddExistingItem(element, element.Key);
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all monitors in this system.
		/// </summary>
		public IBnMonitorsInternal GetMonitors(BusType BusType)
		{


			// This builds a new collection each time it is called, so changes to the returned
			// collection are not the same as changes to Monitors.
			BnMonitors result = new BnMonitors(this, null, KeyAccess);
			foreach (BnMonitor element in Monitors)
			{
				// btALL matches every monitor; any other value keeps only monitors whose BusType
				// is equal to it. For example, GetMonitors(btALL) returns all entries of Monitors.
				if (element.BusType == BusType || BusType == BusType.btALL)
				{
					result.AddExistingItem(element, element.Key);
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all loggers in this system.
		/// </summary>
		public IBnLoggersInternal GetLoggers(BusType BusType)
		{


			BnLoggers result = new BnLoggers(this, null, KeyAccess);
			foreach (BnLogger element in Loggers)
			{
				// Uses the same matching rule as GetMonitors: btALL keeps every logger, and any
				// other value needs an exact match.
				if (element.BusType == BusType || BusType == BusType.btALL)
				{
					result.AddExistingItem(element, element.Key);
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all filters in this system.
		/// </summary>
		public IBnFiltersInternal GetFilters(BusType BusType)
		{


			BnFilters result = new BnFilters(this, null, KeyAccess);
			foreach (BnFilter element in Filters)
			{
				// Uses the same rule again, and the GetAll methods call this to choose which
				// system-level filters they search.
				if (element.BusType == BusType || BusType == BusType.btALL)
				{
					result.AddExistingItem(element, element.Key);
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all monitors, in the whole bus communication.
		/// </summary>
		public IBnMonitorsInternal GetAllMonitors(BusType BusType)
		{


			// Monitors are collected in this order: the system's own monitors first, then monitors
			// under the system-level filters, then, for each platform and bus system, the bus
			// system's monitors, its filters' monitors, each physical bus access's monitors and
			// the monitors of that access's filters.
			BnMonitors result = new BnMonitors(this, null, KeyAccess);
			foreach (BnMonitor monitor in GetMonitors(BusType))
			{
				result.AddExistingItem(monitor, monitor.Key);
			}
			foreach (BnFilter filter in GetFilters(BusType))
			{
				foreach (BnMonitor monitor in filter.GetMonitors(BusType))
				{
					result.AddExistingItem(monitor, monitor.Key);
				}
			}
			// GetBusPlatforms has already dropped platforms with no bus system of this type, and
			// GetBusSystems below filters again per platform.
			foreach (BnBusPlatform busPlatform in GetBusPlatforms(BusType))
			{
				foreach (BnBusSystem busSystem in busPlatform.GetBusSystems(BusType))
				{
					foreach (BnMonitor monitor in busSystem.GetMonitors(BusType))
					{
						result.AddExistingItem(monitor, monitor.Key);
					}
					foreach (BnFilter filter in busSystem.GetFilters(BusType))
					{
						foreach (BnMonitor monitor in filter.GetMonitors(BusType))
						{
							result.AddExistingItem(monitor, monitor.Key);
						}
					}
					// Physical bus accesses are the deepest level searched, and they are reached
					// only through bus systems.
					foreach (BnPhysicalBusAccess busAccess in busSystem.GetPhysicalBusAccesses(BusType))
					{
						foreach (BnMonitor monitor in busAccess.GetMonitors(BusType))
						{
							result.AddExistingItem(monitor, monitor.Key);
						}
						foreach (BnFilter filter in busAccess.GetFilters(BusType))
						{
							foreach (BnMonitor monitor in filter.GetMonitors(BusType))
							{
								result.AddExistingItem(monitor, monitor.Key);
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all loggers, in the whoel bus communication.
		/// </summary>
		public IBnLoggersInternal GetAllLoggers(BusType BusType)
		{


			// Follows the same path as GetAllMonitors, but with loggers: the system's own loggers,
			// the system filters, then bus systems, their filters, physical bus accesses and the
			// filters of those accesses.
			BnLoggers result = new BnLoggers(this, null, KeyAccess);
			foreach (BnLogger logger in GetLoggers(BusType))
			{
				result.AddExistingItem(logger, logger.Key);
			}
			foreach (BnFilter filter in GetFilters(BusType))
			{
				foreach (BnLogger logger in filter.GetLoggers(BusType))
				{
					result.AddExistingItem(logger, logger.Key);
				}
			}
			foreach (BnBusPlatform busPlatform in GetBusPlatforms(BusType))
			{
				foreach (BnBusSystem busSystem in busPlatform.GetBusSystems(BusType))
				{
					foreach (BnLogger logger in busSystem.GetLoggers(BusType))
					{
						result.AddExistingItem(logger, logger.Key);
					}
					foreach (BnFilter filter in busSystem.GetFilters(BusType))
					{
						foreach (BnLogger logger in filter.GetLoggers(BusType))
						{
							result.AddExistingItem(logger, logger.Key);
						}
					}
					foreach (BnPhysicalBusAccess busAccess in busSystem.GetPhysicalBusAccesses(BusType))
					{
						foreach (BnLogger logger in busAccess.GetLoggers(BusType))
						{
							result.AddExistingItem(logger, logger.Key);
						}
						foreach (BnFilter filter in busAccess.GetFilters(BusType))
						{
							foreach (BnLogger logger in filter.GetLoggers(BusType))
							{
								result.AddExistingItem(logger, logger.Key);
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all replays, in the whole bus communication.
		/// </summary>
		public IBnReplaysInternal GetAllReplays(BusType BusType)
		{


			// There is no system-level replay collection, so replays come only from filters and
			// from physical bus accesses.
			BnReplays result = new BnReplays(this, null, KeyAccess);
			foreach (BnFilter filter in GetFilters(BusType))
			{
				foreach (BnReplay replay in filter.GetReplays(BusType))
				{
					result.AddExistingItem(replay, replay.Key);
				}
			}
			foreach (BnBusPlatform busPlatform in GetBusPlatforms(BusType))
			{
				foreach (BnBusSystem busSystem in busPlatform.GetBusSystems(BusType))
				{
					foreach (BnFilter filter in busSystem.GetFilters(BusType))
					{
						foreach (BnReplay replay in filter.GetReplays(BusType))
						{
							result.AddExistingItem(replay, replay.Key);
						}
					}
					foreach (BnPhysicalBusAccess busAccess in busSystem.GetPhysicalBusAccesses(BusType))
					{
						foreach (BnReplay replay in busAccess.GetReplays(BusType))
						{
							result.AddExistingItem(replay, replay.Key);
						}
						foreach (BnFilter filter in busAccess.GetFilters(BusType))
						{
							foreach (BnReplay replay in filter.GetReplays(BusType))
							{
								result.AddExistingItem(replay, replay.Key);
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Gets all filters, in the whole bus communication.
		/// </summary>
		public IBnFiltersInternal GetAllFilters(BusType BusType)
		{


			// Only filters held directly by the system, by bus systems and by physical bus
			// accesses are gathered; the code does not look for filters inside other filters.
			BnFilters result = new BnFilters(this, null, KeyAccess);
			foreach (BnFilter filter in GetFilters(BusType))
			{
				result.AddExistingItem(filter, filter.Key);
			}
			foreach (BnBusPlatform busPlatform in GetBusPlatforms(BusType))
			{
				foreach (BnBusSystem busSystem in busPlatform.GetBusSystems(BusType))
				{
					foreach (BnFilter filter in busSystem.GetFilters(BusType))
					{
						result.AddExistingItem(filter, filter.Key);
					}
					foreach (BnPhysicalBusAccess busAccess in busSystem.GetPhysicalBusAccesses(BusType))
					{
						foreach (BnFilter filter in busAccess.GetFilters(BusType))
						{
							result.AddExistingItem(filter, filter.Key);
						}
					}
				}
			}
			return result;
		}

		#endregion


		#region IBnSystem explicit implementation

			/// <summary>
			/// Each explicit property passes this object, the internal interface, the member name,
			/// the internal return type and the accessor name to the dispatcher. It then casts the
			/// result to the public interface type.
			/// </summary>
			string IBnSystem.Name
			{
				get
				{
					// The dispatcher is given the name of IBnSystemInternal's Name, so the public
					// interface reaches the same getter, which resolves the key again.
					return (string)dispatcher.PropertyGet(this, typeof(IBnSystemInternal), "Name", typeof(string), "get_Name");
				}
			}

			IBnBusNavigator IBnSystem.Parent
			{
				get
				{
					// The internal return type IBnBusNavigatorInternal is passed, and the result
					// is cast to the public IBnBusNavigator.
					return (IBnBusNavigator)dispatcher.PropertyGet(this, typeof(IBnSystemInternal), "Parent", typeof(IBnBusNavigatorInternal), "get_Parent");
				}
			}

			IBnBusPlatforms IBnSystem.BusPlatforms
			{
				get
				{
					return (IBnBusPlatforms)dispatcher.PropertyGet(this, typeof(IBnSystemInternal), "BusPlatforms", typeof(IBnBusPlatformsInternal), "get_BusPlatforms");
				}
			}

			IBnMonitors IBnSystem.Monitors
			{
				get
				{
					return (IBnMonitors)dispatcher.PropertyGet(this, typeof(IBnSystemInternal), "Monitors", typeof(IBnMonitorsInternal), "get_Monitors");
				}
			}

			IBnLoggers IBnSystem.Loggers
			{
				get
				{
					return (IBnLoggers)dispatcher.PropertyGet(this, typeof(IBnSystemInternal), "Loggers", typeof(IBnLoggersInternal), "get_Loggers");
				}
			}

			IBnFilters IBnSystem.Filters
			{
				get
				{
					return (IBnFilters)dispatcher.PropertyGet(this, typeof(IBnSystemInternal), "Filters", typeof(IBnFiltersInternal), "get_Filters");
				}
			}

			/// <summary>
			/// Methods also pass their argument values and the matching parameter types, so the
			/// dispatcher can choose the right internal overload; the last string is the signature
			/// text.
			/// </summary>
			IBnBusPlatforms IBnSystem.GetBusPlatforms(BusType BusType)
			{
				return (IBnBusPlatforms)dispatcher.Method(this, typeof(IBnSystemInternal), "GetBusPlatforms", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetBusPlatforms( BusType )");
			}

			IBnMonitors IBnSystem.GetMonitors(BusType BusType)
			{
				return (IBnMonitors)dispatcher.Method(this, typeof(IBnSystemInternal), "GetMonitors", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetMonitors( BusType )");
			}

			IBnLoggers IBnSystem.GetLoggers(BusType BusType)
			{
				return (IBnLoggers)dispatcher.Method(this, typeof(IBnSystemInternal), "GetLoggers", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetLoggers( BusType )");
			}

			IBnFilters IBnSystem.GetFilters(BusType BusType)
			{
				return (IBnFilters)dispatcher.Method(this, typeof(IBnSystemInternal), "GetFilters", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetFilters( BusType )");
			}

			IBnMonitors IBnSystem.GetAllMonitors(BusType BusType)
			{
				// The public GetAllMonitors reaches the full hierarchy walk above through the
				// dispatcher, with the same BusType argument.
				return (IBnMonitors)dispatcher.Method(this, typeof(IBnSystemInternal), "GetAllMonitors", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetAllMonitors( BusType )");
			}

			IBnLoggers IBnSystem.GetAllLoggers(BusType BusType)
			{
				return (IBnLoggers)dispatcher.Method(this, typeof(IBnSystemInternal), "GetAllLoggers", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetAllLoggers( BusType )");
			}

			IBnReplays IBnSystem.GetAllReplays(BusType BusType)
			{
				return (IBnReplays)dispatcher.Method(this, typeof(IBnSystemInternal), "GetAllReplays", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetAllReplays( BusType )");
			}

			IBnFilters IBnSystem.GetAllFilters(BusType BusType)
			{
				// Like the other forwarded methods, the result is cast to the public IBnFilters
				// type, so the object the dispatcher returns must implement that interface.
				return (IBnFilters)dispatcher.Method(this, typeof(IBnSystemInternal), "GetAllFilters", new Object[]{BusType}, new Type[]{typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetAllFilters( BusType )");
			}

		#endregion


	}
}
