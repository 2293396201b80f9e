using System;
using torneTec.BusNavigator.Automation.Internal.Test;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace BusNavigatorExample
{
    /// <summary>
    /// Does the host's part: on Windows the BusNavigator application calls BnBusNavigator.InitComServer and COM
    /// clients create BnBusNavigator; here the root is built in process over the stand-in core.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            IBusNavigator core = XaBusNavigator.CreateExample();
            BusAccessManager keyAccess = new BusAccessManager();
            IBnBusNavigator root = new BnBusNavigator(core, keyAccess);

            Console.WriteLine("Root: " + root.Name);
            foreach (IBnSystem system in root.Systems)
            {
                Console.WriteLine("System: " + system.Name);
            }

            Test.TestIt.SelfTest(root);
            Console.WriteLine("TestIt.SelfTest ended.");
            Test.TestCalls.SelfTest(root);
            Console.WriteLine("TestCalls.SelfTest ended.");
        }
    }
}
