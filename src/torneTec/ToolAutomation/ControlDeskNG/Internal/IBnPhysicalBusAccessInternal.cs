using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnPhysicalBusAccess.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnPhysicalBusAccess.")]
	public interface IBnPhysicalBusAccessInternal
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
		IBnBusSystemInternal Parent { get; }

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Description("Gets the type of a bus system.")]
		BusType BusType { get; }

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
		/// Gets the replay collection.
		/// </summary>
		[Description("Gets the replay collection.")]
		IBnReplaysInternal Replays { get; }

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnFiltersInternal Filters { get; }

		/// <summary>
		/// Gets the monitors of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the monitors of the indicated bus type.")]
		IBnMonitorsInternal GetMonitors(BusType BusType);

		/// <summary>
		/// Gets the loggers of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the loggers of the indicated bus type.")]
		IBnLoggersInternal GetLoggers(BusType BusType);

		/// <summary>
		/// Gets the replays of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the replays of the indicated bus type.")]
		IBnReplaysInternal GetReplays(BusType BusType);

		/// <summary>
		/// Gets the filters of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the filters of the indicated bus type.")]
		IBnFiltersInternal GetFilters(BusType BusType);
	}
}
