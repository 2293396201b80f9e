using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single LIN physical bus access.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single LIN physical bus access.")]
	public interface IBnPhysicalLINBusAccess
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
		IBnLINBusSystem Parent { get; }

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Description("Gets the type of a bus system.")]
		BusType BusType { get; }

		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		[Description("Gets the monitor collection.")]
		IBnLINMonitors Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnLINLoggers Loggers { get; }

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnLINFilters Filters { get; }
	}
}
