using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.BusNavigator.BusNavigatorInterfaces
{
	/// <summary>
	/// Bus configuration access for Bus Navigator
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Description("")]
    public interface IBusNavigatorComponent
    {
		/// <summary>
		/// Create a Bus Configuration document
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="WindowCaption">Window Caption</param>
		/// <param name="Handle">Handle to the monitoring view</param>
		/// <returns>The reference</returns>
		[Description("")]
		bool CreateToolSpecificDocument (string DeviceName, string WindowCaption, Int32 Handle);

		/// <summary>
		/// Close a monitoring window
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="Handle">Handle to the monitoring window</param>
		[Description("")]
		void CloseMonitoringView(string DeviceName, int Handle);

		/// <summary>
		/// Set flag "Is Dirty"
		/// </summary>
		/// <param name="Dirty">Mode</param>
		[Description("")]
		void ConfigurationIsDirty (bool Dirty);
    }
}
