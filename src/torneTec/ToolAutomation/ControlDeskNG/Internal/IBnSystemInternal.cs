using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnSystem.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnSystem.")]
	public interface IBnSystemInternal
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
		IBnBusNavigatorInternal Parent { get; }

		/// <summary>
		/// Gets the collection of the individual platforms of the system.
		/// </summary>
		[Description("Gets the collection of the individual platforms of the system.")]
		IBnBusPlatformsInternal BusPlatforms { get; }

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
		/// Gets all bus platforms with the specified bus type.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all bus platforms with the specified bus type.")]
		IBnBusPlatformsInternal GetBusPlatforms(BusType BusType);

		/// <summary>
		/// Gets all monitors in this system.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all monitors in this system.")]
		IBnMonitorsInternal GetMonitors(BusType BusType);

		/// <summary>
		/// Gets all loggers in this system.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all loggers in this system.")]
		IBnLoggersInternal GetLoggers(BusType BusType);

		/// <summary>
		/// Gets all filters in this system.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all filters in this system.")]
		IBnFiltersInternal GetFilters(BusType BusType);

		/// <summary>
		/// Gets all monitors in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all monitors in the whole bus communication.")]
		IBnMonitorsInternal GetAllMonitors(BusType BusType);

		/// <summary>
		/// Gets all loggers in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all loggers in the whole bus communication.")]
		IBnLoggersInternal GetAllLoggers(BusType BusType);

		/// <summary>
		/// Gets all replays in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all replays in the whole bus communication.")]
		IBnReplaysInternal GetAllReplays(BusType BusType);

		/// <summary>
		/// Gets all filters in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all filters in the whole bus communication.")]
		IBnFiltersInternal GetAllFilters(BusType BusType);
	}
}
