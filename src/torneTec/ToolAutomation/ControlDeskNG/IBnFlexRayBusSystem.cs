using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a FlexRay bus system.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a FlexRay bus system.")]
	public interface IBnFlexRayBusSystem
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
		IBnBusPlatform Parent { get; }

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Description("Gets the type of a bus system.")]
		BusType BusType { get; }

		/// <summary>
		/// Gets the physical bus accesses of a bus system.
		/// </summary>
		[Description("Gets the physical bus accesses of a bus system.")]
		IBnPhysicalFlexRayBusAccesses PhysicalBusAccesses { get; }

		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		[Description("Gets the monitor collection.")]
		IBnFlexRayMonitors Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnFlexRayLoggers Loggers { get; }

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnFlexRayFilters Filters { get; }
	}
}
