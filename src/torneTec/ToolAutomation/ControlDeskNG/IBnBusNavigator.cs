using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents the BusNavigator, the root object of the automation interface.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents the BusNavigator, the root object of the automation interface.")]
	public interface IBnBusNavigator
	{
		/// <summary>
		/// Gets the name of the object.
		/// </summary>
		[Description("Gets the name of the object.")]
		string Name { get; }

		/// <summary>
		/// Gets the collection of loaded bus configurations.
		/// </summary>
		[Description("Gets the collection of loaded bus configurations.")]
		IBnSystems Systems { get; }

		/// <summary>
		/// Gets the systems optionally filtered by bus type.
		/// </summary>
		/// <param name="BusType">Optional filtering bus type; BusType.btALL yields all.</param>
		[Description("Gets the systems optionally filtered by bus type.")]
		IBnSystems GetSystems(BusType BusType);
	}
}
