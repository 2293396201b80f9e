using System;
using torneTec.BusNavigator.Automation.Internal.Test;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    /// <summary>Builds the root as the example does: the stand-in core, a key service, BnBusNavigator.</summary>
    internal static class Root
    {
        public static IBnBusNavigator Create()
        {
            // A fresh BusAccessManager per call, so separate roots share no key service.
            return Create(new BusAccessManager());
        }

        public static IBnBusNavigator Create(BusAccessManager keyAccess)
        {
            return new BnBusNavigator(XaBusNavigator.CreateExample(), keyAccess);
        }

        /// <summary>Asserts that the call answers that its object is not valid any more.</summary>
        public static void AssertNotValid(Action call)
        {
            // Only a NullReferenceException with exactly this message passes; another exception
            // type or text fails the test.
            Assert.Equal("Object is not valid any more.", Assert.Throws<NullReferenceException>(call).Message);
        }
    }
}
