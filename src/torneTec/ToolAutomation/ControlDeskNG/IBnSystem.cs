using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a Bus Navigator system.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a Bus Navigator system.")]
	public interface IBnSystem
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
		IBnBusNavigator Parent { get; }

		/// <summary>
		/// Gets the collection of the individual platforms of the system.
		/// </summary>
		[Description("Gets the collection of the individual platforms of the system.")]
		IBnBusPlatforms BusPlatforms { get; }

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
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnFilters Filters { get; }

		/// <summary>
		/// Gets all bus platforms with the specified bus type.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all bus platforms with the specified bus type.")]
		IBnBusPlatforms GetBusPlatforms(BusType BusType);

		/// <summary>
		/// Gets all monitors in this system.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all monitors in this system.")]
		IBnMonitors GetMonitors(BusType BusType);

		/// <summary>
		/// Gets all loggers in this system.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all loggers in this system.")]
		IBnLoggers GetLoggers(BusType BusType);

		/// <summary>
		/// Gets all filters in this system.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all filters in this system.")]
		IBnFilters GetFilters(BusType BusType);

		/// <summary>
		/// Gets all monitors in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all monitors in the whole bus communication.")]
		IBnMonitors GetAllMonitors(BusType BusType);

		/// <summary>
		/// Gets all loggers in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all loggers in the whole bus communication.")]
		IBnLoggers GetAllLoggers(BusType BusType);

		/// <summary>
		/// Gets all replays in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all replays in the whole bus communication.")]
		IBnReplays GetAllReplays(BusType BusType);

		/// <summary>
		/// Gets all filters in the whole bus communication.
		/// </summary>
		/// <param name="BusType">Bus type of the objects; BusType.btALL yields all.</param>
		[Description("Gets all filters in the whole bus communication.")]
		IBnFilters GetAllFilters(BusType BusType);
	}
}
