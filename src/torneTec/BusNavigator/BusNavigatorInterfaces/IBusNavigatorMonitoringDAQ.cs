using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.BusNavigator.BusNavigatorInterfaces
{
	/// <summary>
	/// Represents the DAQ object to call properties or methods directly.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Description("")]
	public interface IBusNavigatorMonitoringDAQ
	{

		/// <summary>
		/// Platform specific access name
		/// </summary>
		string PlatformName
		{
			// The Description attribute marks only the getter; the setter and property carry none.
			[Description("")]
			get;
			set;
		}
	}
}
