using System;
using System.Collections.Generic;
using torneTec.BusNavigator.Automation.Internal;
using System.Collections;

namespace torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces
{
	/// <summary>
	/// Bus Configurations for Insight Wizard
	/// </summary>
    public interface IBusConfigurations
    {
		/// <summary>
		/// Configurations count
		/// </summary>
		int Count { get;  }

		/// <summary>
		/// Enumartor
		/// </summary>
		/// <returns>System enumerator</returns>
		IEnumerator GetEnumerator();
		
		/// <summary>
		/// Get item access
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>The reference</returns>
		IBnBusConfiguration Item(int index);
    }
}
