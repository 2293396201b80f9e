using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnBusPlatform.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnBusPlatform.")]
	public interface IBnBusPlatformInternal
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
		IBnSystemInternal Parent { get; }

		/// <summary>
		/// Gets the platform bus systems (CAN,LIN,FlexRay).
		/// </summary>
		[Description("Gets the platform bus systems (CAN,LIN,FlexRay).")]
		IBnBusSystemsInternal BusSystems { get; }

		/// <summary>
		/// Gets the CAN bus system.
		/// </summary>
		[Description("Gets the CAN bus system.")]
		IBnCANBusSystemInternal CANBusSystem { get; }

		/// <summary>
		/// Gets the LIN bus system.
		/// </summary>
		[Description("Gets the LIN bus system.")]
		IBnLINBusSystemInternal LINBusSystem { get; }

		/// <summary>
		/// Gets the FlexRay bus system.
		/// </summary>
		[Description("Gets the FlexRay bus system.")]
		IBnFlexRayBusSystemInternal FlexRayBusSystem { get; }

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
		IBnBusSystemsInternal GetBusSystems(BusType BusType);
	}
}
