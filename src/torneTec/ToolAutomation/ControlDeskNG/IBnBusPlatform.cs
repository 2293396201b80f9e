using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single bus platform.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single bus platform.")]
	public interface IBnBusPlatform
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
		IBnSystem Parent { get; }

		/// <summary>
		/// Gets the platform bus systems (CAN,LIN,FlexRay).
		/// </summary>
		[Description("Gets the platform bus systems (CAN,LIN,FlexRay).")]
		IBnBusSystems BusSystems { get; }

		/// <summary>
		/// Gets the CAN bus system.
		/// </summary>
		[Description("Gets the CAN bus system.")]
		IBnCANBusSystem CANBusSystem { get; }

		/// <summary>
		/// Gets the LIN bus system.
		/// </summary>
		[Description("Gets the LIN bus system.")]
		IBnLINBusSystem LINBusSystem { get; }

		/// <summary>
		/// Gets the FlexRay bus system.
		/// </summary>
		[Description("Gets the FlexRay bus system.")]
		IBnFlexRayBusSystem FlexRayBusSystem { get; }

		/// <summary>
		/// Gets the associated platform from platform management.
		/// </summary>
		[Description("Gets the associated platform from platform management.")]
		object Platform { get; }

		/// <summary>
		/// Gets the bus systems optionally filtered by bus type.
		/// </summary>
		/// <param name="BusType">Optional filtering bus type; BusType.btALL yields all.</param>
		[Description("Gets the bus systems optionally filtered by bus type.")]
		IBnBusSystems GetBusSystems(BusType BusType);
	}
}
