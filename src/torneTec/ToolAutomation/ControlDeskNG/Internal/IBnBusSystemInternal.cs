using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnBusSystem.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnBusSystem.")]
	public interface IBnBusSystemInternal
	{
		/// <summary>
		/// Gets the name of the object.
		/// </summary>
		[Description("Gets the name of the object.")]
		string Name { get; }

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnBusPlatformInternal Parent { get; }

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Description("Gets the type of a bus system.")]
		BusType BusType { get; }

		/// <summary>
		/// Gets the physical bus accesses.
		/// </summary>
		[Description("Gets the physical bus accesses.")]
		IBnPhysicalBusAccessesInternal PhysicalBusAccesses { get; }

		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		[Description("Gets the monitor collection.")]
		IBnMonitorsInternal Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnLoggersInternal Loggers { get; }

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnFiltersInternal Filters { get; }

		/// <summary>
		/// Returns a collection of IBnPhysicalBusAccess objects that contains all physical bus accesses for the specified bus type.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Returns a collection of IBnPhysicalBusAccess objects that contains all physical bus accesses for the specified bus type.")]
		IBnPhysicalBusAccessesInternal GetPhysicalBusAccesses(BusType BusType);

		/// <summary>
		/// Returns a collection of IBnMonitor objects that contains all monitor settings pages for the specified bus type.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Returns a collection of IBnMonitor objects that contains all monitor settings pages for the specified bus type.")]
		IBnMonitorsInternal GetMonitors(BusType BusType);

		/// <summary>
		/// Returns a collection of IBnLogger objects that contains all logger settings pages for the specified bus type.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Returns a collection of IBnLogger objects that contains all logger settings pages for the specified bus type.")]
		IBnLoggersInternal GetLoggers(BusType BusType);

		/// <summary>
		/// Returns a collection of IBnFilter objects that contains all filter settings pages for a specified BusType.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Returns a collection of IBnFilter objects that contains all filter settings pages for a specified BusType.")]
		IBnFiltersInternal GetFilters(BusType BusType);
	}
}
