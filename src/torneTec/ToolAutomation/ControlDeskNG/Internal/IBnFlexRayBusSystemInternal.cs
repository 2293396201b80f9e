using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnFlexRayBusSystem.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnFlexRayBusSystem.")]
	public interface IBnFlexRayBusSystemInternal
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
		/// Gets the physical bus accesses of a bus system.
		/// </summary>
		[Description("Gets the physical bus accesses of a bus system.")]
		IBnPhysicalFlexRayBusAccessesInternal PhysicalBusAccesses { get; }

		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		[Description("Gets the monitor collection.")]
		IBnFlexRayMonitorsInternal Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnFlexRayLoggersInternal Loggers { get; }

		/// <summary>
		/// Gets the filter collection.
		/// </summary>
		[Description("Gets the filter collection.")]
		IBnFlexRayFiltersInternal Filters { get; }
	}
}
