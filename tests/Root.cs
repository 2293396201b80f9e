using torneTec.BusNavigator.Automation.Internal.Test;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace BusNavigatorAutomation.Tests
{
    /// <summary>Builds the root as the example does: the stand-in core, a key service, BnBusNavigator.</summary>
    internal static class Root
    {
        public static IBnBusNavigator Create()
        {
            return Create(new BusAccessManager());
        }

        public static IBnBusNavigator Create(BusAccessManager keyAccess)
        {
            return new BnBusNavigator(XaBusNavigator.CreateExample(), keyAccess);
        }
    }
}
