using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.BusNavigator.BusNavigatorInterfaces
{
	/// <summary>
	/// Represents the signal value access interface
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Description("")]
	public interface IBusNavigatorValueAccess
	{
		/// <summary>
		/// Platform specific access name
		/// </summary>
		string PlatformName
		{
			// Only the getter has a Description attribute; the setter has none.
			[Description("")]
			get;
			set;
		}
	}
}
