/*
 * Exercises the filter automation objects under a root from Root.Create: the system-wide
 * IBnFilters, the typed CAN, LIN and FlexRay collections of a bus platform, and the temporary
 * collections from GetFilters. Filters are added with a bus type and a name, found by name or
 * zero-based index, renamed, filled with monitors, loggers and replays, removed and cleared. The
 * tests also pin the exact messages of refused calls and of calls on removed filters, and how a
 * core filter's protocol maps to a bus type.
 */
using System;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Automation.Internal.Test;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class FilterTests
    {
        // Filters of the system are added, found, renamed, filled, removed and cleared.
        [Fact]
        public void SystemFiltersAreAddedFoundRenamedFilledRemovedAndCleared()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnFilters filters = system.Filters;
            // The example system may already hold filters, so counts and indexes are taken
            // relative to this starting count.
            int count = filters.Count;

            IBnFilter can = filters.Add(BusType.btCAN, "CanFilter");
            IBnFilter lin = filters.Add(BusType.btLIN, "LinFilter");

            Assert.Equal(count + 2, filters.Count);
            Assert.Same(can, filters.Item("CanFilter"));
            // Filters are appended: with count existing filters, the second one added sits at
            // index count + 1; for example, 3 existing gives index 4.
            Assert.Same(lin, filters.Item(count + 1));
            Assert.Equal(BusType.btCAN, can.BusType);
            Assert.Equal(BusType.btLIN, lin.BusType);
            Assert.Same(system, can.Parent);

            can.Name = "Renamed";
            Assert.True(filters.Contains("Renamed"));
            // Lookup by name follows the current name, so the old name no longer matches.
            Assert.False(filters.Contains("CanFilter"));

            can.Monitors.Add(BusType.btCAN, "CanMonitor");
            can.Monitors.Add(BusType.btLIN, "LinMonitor");
            can.Loggers.Add(BusType.btCAN, "CanLogger");
            can.Loggers.Add(BusType.btFlexRay, "FlexRayLogger");
            can.Replays.Add(BusType.btCAN, "Replay1");
            can.Replays.Add(BusType.btCAN, "Replay2");
            Assert.Equal(2, can.Monitors.Count);
            // GetMonitors selects the filter's own monitors by bus type; only LinMonitor is LIN,
            // so it is item 0.
            Assert.Equal("LinMonitor", can.GetMonitors(BusType.btLIN).Item(0).Name);
            Assert.Equal(1, can.GetLoggers(BusType.btFlexRay).Count);
            // btALL returns every logger whatever its type, so CanLogger and FlexRayLogger give 2.
            Assert.Equal(2, can.GetLoggers(BusType.btALL).Count);
            Assert.Equal(2, can.GetReplays(BusType.btCAN).Count);
            // A bus type with no matches yields an empty collection, not null.
            Assert.Equal(0, can.GetReplays(BusType.btLIN).Count);

            lin.Remove();
            Assert.Equal(count + 1, filters.Count);
            Assert.False(filters.Contains("LinFilter"));

            filters.Clear();
            // Clear removes every filter, including those present before the test started.
            Assert.Equal(0, filters.Count);
        }

        // Each typed collection adds filters of its own bus type, finds, removes and clears them, and its
        // filters hold the typed monitors, loggers (and, on CAN, replays).
        [Fact]
        public void TypedCollectionsAddFiltersOfTheirBusType()
        {
            IBnBusPlatform platform = Root.Create().Systems.Item(0).BusPlatforms.Item(0);

            // CAN filters hang off the first physical bus access, while LIN and FlexRay filters
            // hang directly off their bus systems.
            IBnCANFilters canFilters = platform.CANBusSystem.PhysicalBusAccesses.Item(0).Filters;
            IBnCANFilter can = canFilters.Add("Can1");
            canFilters.Add("Can2");
            can.Monitors.Add("Monitor");
            can.Loggers.Add("Logger");
            can.Replays.Add("Replay");
            Assert.Equal(BusType.btCAN, can.BusType);
            Assert.Same(can, canFilters.Item("Can1"));
            Assert.Equal("Monitor", can.Monitors.Item(0).Name);
            Assert.Equal("Logger", can.Loggers.Item(0).Name);
            Assert.Equal("Replay", can.Replays.Item(0).Name);
            can.Remove();
            Assert.False(canFilters.Contains("Can1"));
            Assert.True(canFilters.Contains("Can2"));

            IBnLINFilters linFilters = platform.LINBusSystem.Filters;
            IBnLINFilter lin = linFilters.Add("Lin1");
            linFilters.Add("Lin2");
            lin.Monitors.Add("Monitor");
            Assert.Equal(BusType.btLIN, lin.BusType);
            // Two filters were just appended, so the first of them is at Count - 2.
            Assert.Same(lin, linFilters.Item(linFilters.Count - 2));
            Assert.Equal("Monitor", lin.Monitors.Item(0).Name);
            linFilters.Clear();
            Assert.Equal(0, linFilters.Count);

            IBnFlexRayFilters flexRayFilters = platform.FlexRayBusSystem.Filters;
            IBnFlexRayFilter flexRay = flexRayFilters.Add("FlexRay1");
            flexRayFilters.Add("FlexRay2");
            flexRay.Loggers.Add("Logger");
            Assert.Equal(BusType.btFlexRay, flexRay.BusType);
            Assert.Equal("FlexRay2", flexRayFilters.Item("FlexRay2").Name);
            Assert.Equal("Logger", flexRay.Loggers.Item(0).Name);
            flexRay.Remove();
            Assert.False(flexRayFilters.Contains("FlexRay1"));
        }

        // Harmless mistakes: a bus type that is no bus, an empty name, a name or index not there,
        // Add on a temporary collection.
        [Fact]
        public void MistakesAreRefusedOrAnsweredWithNothing()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnFilters filters = system.Filters;
            // Add accepts an empty name, and the filter is then named Filter, as checked below.
            IBnFilter filter = filters.Add(BusType.btFlexRay, "");

            // btALL is a selector for queries, not a bus, so Add refuses it.
            Assert.Equal("Unsupported bus type.", Assert.Throws<ArgumentException>(() => filters.Add(BusType.btALL, "All")).Message);
            // The failed rename leaves the previous name in place.
            Assert.Equal("Name should not be null or empty.", Assert.Throws<ArgumentException>(() => filter.Name = "").Message);
            Assert.Equal("Filter", filter.Name);
            Assert.Null(filters.Item("Missing"));
            // An index one past the end gives null rather than throwing.
            Assert.Null(filters.Item(filters.Count));
            Assert.False(filters.Contains("Missing"));
            Assert.False(system.BusPlatforms.Item(0).CANBusSystem.Filters.Contains("Missing"));
            // Collections returned by GetFilters are temporary views, and Add on them throws.
            Assert.Equal("Can not add to temporary collection.",
                Assert.Throws<InvalidOperationException>(() => system.GetFilters(BusType.btALL).Add(BusType.btCAN, "Temp")).Message);
        }

        // A temporary collection holds the filters of their own collection: found by name there, and its Clear
        // removes them from their own collection.
        [Fact]
        public void ClearOfATemporaryCollectionRemovesItsFiltersFromTheirOwnCollection()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnFilter can = system.Filters.Add(BusType.btCAN, "Can");
            system.Filters.Add(BusType.btCAN, "Can2");
            system.Filters.Add(BusType.btFlexRay, "FlexRay");

            IBnFilters temporary = system.GetFilters(BusType.btCAN);
            // The count is 3 although only two CAN filters were added here, so one CAN filter came
            // with the example system.
            Assert.Equal(3, temporary.Count);
            Assert.Same(can, temporary.Item("Can"));

            // Clear on the view removes each of its filters from the collection that owns it, and
            // leaves filters of other bus types alone.
            temporary.Clear();

            Assert.Equal(0, temporary.Count);
            Assert.False(system.Filters.Contains("Can2"));
            Assert.True(system.Filters.Contains("FlexRay"));
        }

        // A removed filter answers "Object is not valid any more."; the others still answer.
        [Fact]
        public void RemovedFiltersAreNotValidAnyMore()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnFilter filter = system.Filters.Add(BusType.btLIN, "Lin");
            IBnFilter other = system.Filters.Add(BusType.btLIN, "Other");
            // A typed CAN filter is removed as well, to show that the invalidation also covers
            // typed filters.
            IBnCANFilter can = system.BusPlatforms.Item(0).CANBusSystem.Filters.Add("Can");

            filter.Remove();
            can.Remove();

            // Any member of the removed wrapper throws NullReferenceException with this message, a
            // second Remove included.
            Assert.Equal("Object is not valid any more.", Assert.Throws<NullReferenceException>(() => filter.Name).Message);
            Assert.Equal("Object is not valid any more.", Assert.Throws<NullReferenceException>(() => filter.Remove()).Message);
            Assert.Equal("Object is not valid any more.", Assert.Throws<NullReferenceException>(() => can.Name).Message);
            // Removing one filter leaves the others valid.
            Assert.Equal("Other", other.Name);
        }

        // The system's collection maps a core filter of the CAN protocol J1939 to btCAN.
        [Fact]
        public void J1939FiltersOfTheCoreAreCanFilters()
        {
            var keyAccess = new BusAccessManager();
            IBnSystem system = Root.Create(keyAccess).Systems.Item(0);
            // The system's Key resolves through the same BusAccessManager to the core
            // configuration, so a filter can be added on the core side directly.
            var configuration = (IBnBusConfiguration)keyAccess.GetItem(((BnSystem)system).Key);
            var j1939 = (BnMonitoringFilter)configuration.Filters.Add(torneTec.BusNavigator.Automation.ProtocolType.J1939);
            // ProtocolType is set explicitly after Add, so the core filter reports J1939.
            j1939.ProtocolType = torneTec.BusNavigator.Automation.ProtocolType.J1939;

            // The new core filter appears last in the system's collection, and its J1939 protocol
            // is reported as btCAN.
            Assert.Equal(BusType.btCAN, system.Filters.Item(system.Filters.Count - 1).BusType);
        }
    }
}
