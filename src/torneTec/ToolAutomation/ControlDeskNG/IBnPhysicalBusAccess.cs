using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single physical bus access.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single physical bus access.")]
	public interface IBnPhysicalBusAccess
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
		IBnBusSystem Parent { get; }

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Description("Gets the type of a bus system.")]
		BusType BusType { get; }

		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		[Description("Gets the monitor collection.")]
		IBnMonitors Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnLoggers Loggers { get; }

		/// <summary>
		/// Gets the replay collection.
		/// </summary>
		[Description("Gets the replay collection.")]
		IBnReplays Replays { get; }

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnFilters Filters { get; }

		/// <summary>
		/// Gets the monitors of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the monitors of the indicated bus type.")]
		IBnMonitors GetMonitors(BusType BusType);

		/// <summary>
		/// Gets the loggers of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the loggers of the indicated bus type.")]
		IBnLoggers GetLoggers(BusType BusType);

		/// <summary>
		/// Gets the replays of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the replays of the indicated bus type.")]
		IBnReplays GetReplays(BusType BusType);

		/// <summary>
		/// Gets the filters of the indicated bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the filters of the indicated bus type.")]
		IBnFilters GetFilters(BusType BusType);
	}
}
