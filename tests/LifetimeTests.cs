/*
 * Checks that automation objects stop answering once they are removed, or once every object is
 * invalidated at once. Both tests build a tree with Root.Create and keep references to objects at
 * several depths. They then change those objects' lifetime and run accesses through
 * AssertNotValid, which is brought in by the static import of Root.
 */
using System;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;
using Xunit;
using static BusNavigatorAutomation.Tests.Root;

namespace BusNavigatorAutomation.Tests
{
    public class LifetimeTests
    {
        // A removed object answers that it is not valid any more; the others still answer.
        [Fact]
        public void ARemovedMonitorIsNotValidAnyMore()
        {
            IBnMonitors monitors = Root.Create().Systems.Item(0).Monitors;
            IBnMonitor first = monitors.Add(BusType.btCAN, "First");
            IBnMonitor second = monitors.Add(BusType.btLIN, "Second");

            first.Remove();

            // The property is read into a local inside a statement lambda because a bare property
            // read is not a valid C# statement, and the check needs an action to run.
            AssertNotValid(() => { string name = first.Name; });
            AssertNotValid(() => first.Start());
            // Removing one monitor leaves the other one, taken from the same collection, fully
            // usable.
            Assert.Equal("Second", second.Name);
        }

        // After InvalidateAll every object answers that it is not valid any more.
        [Fact]
        public void AfterInvalidateAllNoObjectIsValid()
        {
            var keyAccess = new BusAccessManager();
            IBnBusNavigator root = Root.Create(keyAccess);
            IBnSystem system = root.Systems.Item(0);
            IBnBusPlatform platform = system.BusPlatforms.Item(0);
            IBnMonitor monitor = system.Monitors.Add(BusType.btCAN, "Monitor");
            IBnCANFilter filter = platform.CANBusSystem.PhysicalBusAccesses.Item(0).Filters.Item(0);

            // This is the manager handed to Root.Create, so every reference taken above is
            // expected to fail afterwards, however deep it sits. Chained reads such as
            // CANBusSystem and Configuration on the stale objects are expected to fail too.
            keyAccess.InvalidateAll();

            AssertNotValid(() => { int count = root.Systems.Count; });
            AssertNotValid(() => { string name = system.Name; });
            AssertNotValid(() => { string name = platform.Name; });
            AssertNotValid(() => { string name = platform.CANBusSystem.Name; });
            AssertNotValid(() => { RunState state = monitor.State; });
            AssertNotValid(() => { int size = monitor.Configuration.BufferSize; });
            AssertNotValid(() => { string name = filter.Name; });
        }
    }
}
