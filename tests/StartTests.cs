/*
 * Checks the root built over the example core, and the COM registration round trip. The
 * registration test writes its keys under HKEY_CLASSES_ROOT and then removes them, so it needs
 * write access to that hive.
 */
using Microsoft.Win32;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Expected both as the key name under CLSID and as the default value of
        /// BusNavigator\CLSID.
        /// </summary>
        private const string Clsid = "{607934ED-8E6E-4323-AA4A-7D9DD521B1FA}";

        // The root over a core.
        [Fact]
        public void TheRootOverTheCoreNamesItselfAndHoldsTheCoresConfigurations()
        {
            IBnBusNavigator root = Root.Create();

            Assert.Equal("BusNavigator", root.Name);
            // The example core gives exactly one configuration, reached at index 0.
            Assert.Equal(1, root.Systems.Count);
            Assert.Equal("BusConfiguration_0", root.Systems.Item(0).Name);
        }

        // The COM registration functions write their keys, and remove them again.
        [Fact]
        public void RegisterFunctionWritesTheKeysThatUnregisterFunctionRemoves()
        {
            BnBusNavigator.RegisterFunction(typeof(BnBusNavigator));

            using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + Clsid + @"\LocalServer32"))
                Assert.Equal(typeof(BnBusNavigator).Module.FullyQualifiedName, server.GetValue(null));
            using (RegistryKey progId = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + Clsid + @"\ProgId"))
                Assert.Equal("BusNavigator", progId.GetValue(null));
            using (RegistryKey clsid = Registry.ClassesRoot.OpenSubKey(@"BusNavigator\CLSID"))
                Assert.Equal(Clsid, clsid.GetValue(null));

            BnBusNavigator.UnregisterFunction(typeof(BnBusNavigator));

            // OpenSubKey returns null for an absent key, so both trees must be fully gone.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"CLSID\" + Clsid));
            Assert.Null(Registry.ClassesRoot.OpenSubKey("BusNavigator"));
        }
    }
}
