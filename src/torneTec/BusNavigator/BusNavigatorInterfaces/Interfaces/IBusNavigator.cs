/*
 * Exposes a navigator's bus configurations through a single read-only collection property.
 */
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces
{
    public interface IBusNavigator
    {
		/// <summary>
		/// Bus Configurations
		/// </summary>
		IBusConfigurations Configurations { get; }
    }
}
