using System;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Automation.Internal;
using System.ComponentModel;

namespace torneTec.BusNavigator.BusNavigatorInterfaces
{
	/// <summary>
	/// Bus configuration access for Bus Navigator
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Description("")]
    public interface IBusConfigurationAdapter
    {
		/// <summary>
		/// Look on document is valid
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="Validation">Validation string</param>
		/// <returns>The reference</returns>
		[Description("")]
		bool SetBusConfigurationValidation(string DeviceName, string Validation);

		/// <summary>
		/// Assign a new Bus Configuration
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="Validation">Validation string</param>
		/// <returns>The reference</returns>
		[Description("")]
		bool SetBusConfiguration(string DeviceName, string Validation);
		
		/// <summary>
		/// Test if a Bus Configuration is valid
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="Validation">Validation string</param>
		/// <returns>The reference</returns>
        [Description("")]
		bool IsValidBusConfiguration(string DeviceName, string Validation);
		
		/// <summary>
		/// Close a monitoring window
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="Handle">Handle to the monitoring window</param>
        [Description("")]
		void MonitoringWindowClosed(string DeviceName, int Handle);

		/// <summary>
		/// Set the BusNavigatorComponent interface
		/// </summary>
		/// <param name="busNavigatorComponent">BN Component</param>
		/// <returns>The reference</returns>
        [Description("")]
		bool SetBusNavigatorComponent(IBusNavigatorComponent busNavigatorComponent);

		///<summary>
		/// Create a monitoring view object
		/// </summary>
		/// <param name="DeviceName">Device name</param>
		/// <param name="BusConfiguration">Validation Description</param>
		/// <returns>The reference</returns>
        [Description("")]
		bool NewBusConfiguration(string DeviceName, string BusConfiguration);

		/// <summary>
		/// Get the navigator control
		/// </summary>
		/// <param name="Handle">Handle to the navigator control</param>
		/// <returns>The reference</returns>
        [Description("")]
		bool GetNavigatorControl(ref Int32 Handle);

		/// <summary>
		/// Get the number of configurations
		/// </summary>
		/// <param name="Count">Count</param>
		/// <returns>The reference</returns>
        [Description("")]
		bool GetNumberOfConfigurations(ref int Count);

		/// <summary>
		/// Get the specified configurations
		/// </summary>
		/// <param name="Index">Index</param>
		/// <returns>The reference</returns>
        [Description("")]
		IBnBusConfiguration GetConfiguration(int Index);
    }
}
