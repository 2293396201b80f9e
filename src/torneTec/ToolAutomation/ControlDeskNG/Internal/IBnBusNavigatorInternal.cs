using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnBusNavigator.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnBusNavigator.")]
	public interface IBnBusNavigatorInternal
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
		IBnSystemsInternal Systems { get; }

		/// <summary>
		/// Gets the systems optionally filtered by bus type.
		/// </summary>
		/// <param name="BusType">Optional filtering bus type; BusType.btALL yields all.</param>
		[Description("Gets the systems optionally filtered by bus type.")]
		IBnSystemsInternal GetSystems(BusType BusType);
	}
}
