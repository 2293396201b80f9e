/*
 * Exercises the navigation tree of the bus navigator automation layer. The tree runs from the root
 * through systems, bus platforms, bus systems and physical bus accesses down to monitors, loggers,
 * replays and filters. Each test builds its own tree, mostly with Root.Create and once directly
 * from a BnBusNavigator over an XaBusNavigator and a BusAccessManager, so no state is shared
 * between tests. The assertions pin down several things: identity (the same wrapper instance comes
 * back by index, by name and by enumeration), Parent links, filtering by BusType where btALL
 * stands for every type, aggregated counts that follow additions and removals, null and false
 * answers for missing items, and the answer given once a BusAccessManager has invalidated its
 * keys.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.Automation.Internal.Test;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using Xunit;
using static BusNavigatorAutomation.Tests.Root;

namespace BusNavigatorAutomation.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// The three concrete bus types plus btALL; loops over this array check each query for
        /// every value a caller can pass, btALL included.
        /// </summary>
        private static readonly BusType[] AllBusTypes = { BusType.btALL, BusType.btCAN, BusType.btLIN, BusType.btFlexRay };

        // The systems are counted, found by index and by name, enumerated, and queried by bus type.
        [Fact]
        public void SystemsAreFoundByIndexOrNameEnumeratedAndQueriedByBusType()
        {
            // As the assertions below require, the tree Root.Create builds has exactly one system,
            // named BusConfiguration_0.
            IBnBusNavigator root = Root.Create();
            IBnSystems systems = root.Systems;
            IBnSystem system = systems.Item(0);

            Assert.Equal(1, systems.Count);
            Assert.Equal("BusConfiguration_0", system.Name);
            // Assert.Same rather than Equal: a lookup by name must return the very instance the
            // index lookup gave, so callers can compare wrappers by reference.
            Assert.Same(system, systems.Item("BusConfiguration_0"));
            Assert.True(systems.Contains("BusConfiguration_0"));
            // Contains takes an index as well as a name; with one system, 0 is the only index that
            // answers true.
            Assert.True(systems.Contains(0));
            Assert.Same(root, systems.Parent);
            Assert.Same(root, system.Parent);
            var enumerated = new List<IBnSystem>();
            // Enumeration must yield that same instance and nothing else, so the list equals a
            // one-element array holding it.
            foreach (IBnSystem item in systems)
                enumerated.Add(item);
            Assert.Equal(new[] { system }, enumerated);

            foreach (BusType busType in AllBusTypes)
            {
                // Every bus type, btALL included, returns the one system, because it holds buses
                // of each type; the filtered collection still reports the root as its Parent.
                IBnSystems found = root.GetSystems(busType);
                Assert.Equal(1, found.Count);
                Assert.Same(system, found.Item(0));
                Assert.Same(system, found.Item("BusConfiguration_0"));
                Assert.Same(root, found.Parent);
            }
        }

        // The platforms of a system and their bus systems, generic (filtered by bus type) and typed.
        [Fact]
        public void PlatformsAndBusSystemsAreFoundAndFilteredByBusType()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnBusPlatforms platforms = system.BusPlatforms;
            IBnBusPlatform platform = platforms.Item("Processor0");

            Assert.Equal(1, platforms.Count);
            Assert.Same(platform, platforms.Item(0));
            Assert.Equal("Processor0", platform.Name);
            Assert.Same(system, platforms.Parent);
            Assert.Same(system, platform.Parent);
            // Filtering platforms by FlexRay still finds Processor0 because it carries a FlexRay
            // bus system.
            Assert.Same(platform, system.GetBusPlatforms(BusType.btFlexRay).Item("Processor0"));

            IBnBusSystems busSystems = platform.BusSystems;
            var enumerated = new List<string>();
            foreach (IBnBusSystem busSystem in busSystems)
            {
                // Name and bus type are joined into one string, so a single ordered assertion
                // checks both the enumeration order and the type each bus system reports.
                enumerated.Add(busSystem.Name + " " + busSystem.BusType);
                Assert.Same(platform, busSystem.Parent);
            }
            // Expected order is CAN, LIN, FlexRay; anything that reorders how bus systems are
            // built or enumerated breaks this line.
            Assert.Equal(new[] { "Hardware_CAN_0 btCAN", "Hardware_LIN_0 btLIN", "Hardware_FlexRay_0 btFlexRay" }, enumerated);
            Assert.Same(platform, busSystems.Parent);
            // btALL must filter nothing out: 3 is the full count of the unfiltered collection.
            Assert.Equal(3, platform.GetBusSystems(BusType.btALL).Count);
            IBnBusSystems lins = platform.GetBusSystems(BusType.btLIN);
            // Item on a bus systems collection is cast to IBnBusSystem to reach the per-bus-system
            // queries such as GetMonitors and GetLoggers.
            IBnBusSystem lin = (IBnBusSystem)lins.Item(0);
            Assert.Equal(1, lins.Count);
            Assert.Same(busSystems.Item("Hardware_LIN_0"), lin);
            // The fixture's monitor on the bus system itself ends in _Hardware, like the bus
            // system name, while those on accesses below end in _Controller.
            Assert.Equal("Monitor_LIN_0_Hardware", lin.GetMonitors(BusType.btLIN).Item(0).Name);
            // Asking a LIN bus system for CAN loggers gives an empty collection, not null or an
            // exception.
            Assert.Equal(0, lin.GetLoggers(BusType.btCAN).Count);
            Assert.Equal(lin.Filters.Count, lin.GetFilters(BusType.btALL).Count);

            // The typed properties lead to the same three bus systems as the generic collection,
            // each with its own typed children and with the platform as Parent.
            Assert.Equal("Hardware_CAN_0", platform.CANBusSystem.Name);
            Assert.Equal(BusType.btCAN, platform.CANBusSystem.BusType);
            Assert.Same(platform, platform.CANBusSystem.Parent);
            Assert.Equal("Monitor_CAN_0_Hardware", platform.CANBusSystem.Monitors.Item(0).Name);
            Assert.Equal("Hardware_LIN_0", platform.LINBusSystem.Name);
            Assert.Equal(BusType.btLIN, platform.LINBusSystem.BusType);
            Assert.Same(platform, platform.LINBusSystem.Parent);
            Assert.Equal("Logger_LIN_0_Hardware", platform.LINBusSystem.Loggers.Item(0).Name);
            Assert.Equal("Hardware_FlexRay_0", platform.FlexRayBusSystem.Name);
            Assert.Equal(BusType.btFlexRay, platform.FlexRayBusSystem.BusType);
            Assert.Same(platform, platform.FlexRayBusSystem.Parent);
            Assert.Equal(BusType.btFlexRay, platform.FlexRayBusSystem.Filters.Item(0).BusType);
        }

        // A loop over a collection inside a loop over the same collection leaves the outer loop's place alone.
        [Fact]
        public void NestedLoopsOverOneCollectionEachGoThroughAllItems()
        {
            // Built directly, not through Root.Create, with its own BusAccessManager.
            IBnBusNavigator root = new BnBusNavigator(new XaBusNavigator(2), new BusAccessManager());
            IBnSystem system = root.Systems.Item(0);
            int platformPairs = 0;
            // Each foreach takes a new enumerator from the collection; if enumerators shared one
            // position, the inner loop would use up the outer one and the pair count would fall
            // below Count squared.
            foreach (IBnBusPlatform outer in system.BusPlatforms)
                foreach (IBnBusPlatform inner in system.BusPlatforms)
                    platformPairs++;
            // Here one collection instance serves both loops, whereas BusPlatforms above is read
            // from the property afresh for each loop, so both ways of iterating are covered.
            IBnBusSystems busSystems = system.BusPlatforms.Item(0).BusSystems;
            int busSystemPairs = 0;
            foreach (IBnBusSystem outer in busSystems)
                foreach (IBnBusSystem inner in busSystems)
                    busSystemPairs++;

            // Example: with 3 bus systems the inner body must run 3 × 3 = 9 times.
            Assert.Equal(system.BusPlatforms.Count * system.BusPlatforms.Count, platformPairs);
            Assert.Equal(busSystems.Count * busSystems.Count, busSystemPairs);
        }

        // The physical bus accesses of each bus system, typed and generic, and what an access holds by bus type.
        [Fact]
        public void PhysicalBusAccessesHoldTheirMonitorsLoggersReplaysAndFiltersByBusType()
        {
            IBnBusPlatform platform = Root.Create().Systems.Item(0).BusPlatforms.Item(0);

            // Typed access collections are looked up by the name Controller_0 or by index 0, and
            // both must give the same instance.
            IBnPhysicalCANBusAccess canAccess = platform.CANBusSystem.PhysicalBusAccesses.Item("Controller_0");
            Assert.Same(canAccess, platform.CANBusSystem.PhysicalBusAccesses.Item(0));
            Assert.Same(platform.CANBusSystem, canAccess.Parent);
            Assert.Equal(BusType.btCAN, canAccess.BusType);
            Assert.Equal("Monitor_CAN_0_Controller", canAccess.Monitors.Item(0).Name);
            Assert.Equal("Replay_0", canAccess.Replays.Item(0).Name);
            IBnPhysicalLINBusAccess linAccess = platform.LINBusSystem.PhysicalBusAccesses.Item(0);
            Assert.Same(platform.LINBusSystem, linAccess.Parent);
            Assert.Equal(BusType.btLIN, linAccess.BusType);
            Assert.Equal("Logger_LIN_0_Controller", linAccess.Loggers.Item(0).Name);
            IBnPhysicalFlexRayBusAccess flexRayAccess = platform.FlexRayBusSystem.PhysicalBusAccesses.Item("Controller_0");
            Assert.Same(platform.FlexRayBusSystem, flexRayAccess.Parent);
            Assert.Equal(BusType.btFlexRay, flexRayAccess.BusType);
            Assert.Equal("Monitor_FlexRay_0_Controller", flexRayAccess.Monitors.Item(0).Name);

            // For each bus system, the generic route must agree with itself: the first access has
            // the bus system's type and names it as Parent, and the type-filtered query returns
            // that same instance.
            foreach (IBnBusSystem busSystem in platform.BusSystems)
            {
                IBnPhysicalBusAccess access = busSystem.PhysicalBusAccesses.Item(0);
                Assert.Equal(busSystem.BusType, access.BusType);
                Assert.Same(busSystem, access.Parent);
                Assert.Same(access, busSystem.GetPhysicalBusAccesses(busSystem.BusType).Item("Controller_0"));
            }

            IBnBusSystem can = (IBnBusSystem)platform.BusSystems.Item("Hardware_CAN_0");
            IBnPhysicalBusAccesses accesses = can.PhysicalBusAccesses;
            IBnPhysicalBusAccess generic = accesses.Item(0);
            Assert.Equal(1, accesses.Count);
            Assert.Same(can, accesses.Parent);
            Assert.Equal("Controller_0", generic.Name);
            // The CAN bus system has no LIN accesses, so the filtered count is 0.
            Assert.Equal(0, can.GetPhysicalBusAccesses(BusType.btLIN).Count);

            // A generic access accepts children of any bus type, not only those of its own CAN
            // type.
            generic.Monitors.Add(BusType.btCAN, "CanMonitor");
            IBnMonitor linMonitor = generic.Monitors.Add(BusType.btLIN, "LinMonitor");
            IBnLogger flexRayLogger = generic.Loggers.Add(BusType.btFlexRay, "FlexRayLogger");
            generic.Replays.Add(BusType.btCAN, "Replay");
            IBnFilter linFilter = generic.Filters.Add(BusType.btLIN, "LinFilter");

            Assert.Equal(generic.Monitors.Count, generic.GetMonitors(BusType.btALL).Count);
            // LinMonitor is the only non-CAN monitor here, so the CAN filter yields exactly one
            // fewer; this holds only while every other monitor on this access is CAN.
            Assert.Equal(generic.Monitors.Count - 1, generic.GetMonitors(BusType.btCAN).Count);
            Assert.Same(linMonitor, generic.GetMonitors(BusType.btLIN).Item(0));
            Assert.Same(flexRayLogger, generic.GetLoggers(BusType.btFlexRay).Item("FlexRayLogger"));
            // 2 = the fixture's Replay_0, seen above on this same CAN controller through the typed
            // route, plus the Replay just added; no replay here is LIN.
            Assert.Equal(2, generic.GetReplays(BusType.btCAN).Count);
            Assert.Equal(0, generic.GetReplays(BusType.btLIN).Count);
            Assert.Same(linFilter, generic.GetFilters(BusType.btLIN).Item(0));
            // LinFilter is the only non-CAN filter on this access, so the CAN query yields one
            // fewer.
            Assert.Equal(generic.Filters.Count - 1, generic.GetFilters(BusType.btCAN).Count);
        }

        // The aggregated queries gather the items of every level of the given bus type (btALL: of all),
        // each item once, and follow what is added and removed.
        [Fact]
        public void AggregatedQueriesGatherEveryLevelOfTheirBusType()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnBusPlatform platform = system.BusPlatforms.Item(0);
            IBnBusSystem can = (IBnBusSystem)platform.GetBusSystems(BusType.btCAN).Item(0);
            IBnBusSystem lin = (IBnBusSystem)platform.GetBusSystems(BusType.btLIN).Item(0);
            var monitors = new Dictionary<BusType, int>();
            var loggers = new Dictionary<BusType, int>();
            var replays = new Dictionary<BusType, int>();
            var filters = new Dictionary<BusType, int>();
            // Baseline counts per bus type are read before anything is added, so the later
            // assertions are written as deltas that do not depend on the fixture's contents.
            foreach (BusType busType in AllBusTypes)
            {
                monitors[busType] = system.GetAllMonitors(busType).Count;
                loggers[busType] = system.GetAllLoggers(busType).Count;
                replays[busType] = system.GetAllReplays(busType).Count;
                filters[busType] = system.GetAllFilters(busType).Count;
            }
            // Each item counts under exactly one concrete type, so the btALL count equals the sum
            // of the three.
            Assert.Equal(monitors[BusType.btCAN] + monitors[BusType.btLIN] + monitors[BusType.btFlexRay], monitors[BusType.btALL]);
            Assert.Equal(loggers[BusType.btCAN] + loggers[BusType.btLIN] + loggers[BusType.btFlexRay], loggers[BusType.btALL]);
            Assert.Equal(filters[BusType.btCAN] + filters[BusType.btLIN] + filters[BusType.btFlexRay], filters[BusType.btALL]);

            // Each addition sits at a different depth (on an access, inside a bus-system filter,
            // through a typed collection, inside an access's filter), so each one shows that the
            // aggregation descends into that level.
            IBnMonitor atAccess = can.PhysicalBusAccesses.Item(0).Monitors.Add(BusType.btCAN, "AtAccess");
            IBnMonitor inFilter = lin.Filters.Item(0).Monitors.Add(BusType.btLIN, "InFilter");
            platform.CANBusSystem.Monitors.Add("Typed");
            IBnLogger logger = lin.PhysicalBusAccesses.Item(0).Filters.Item(0).Loggers.Add(BusType.btLIN, "Logger");
            IBnReplay replay = can.Filters.Item(0).Replays.Add(BusType.btCAN, "Replay");
            IBnFilter filter = can.PhysicalBusAccesses.Item(0).Filters.Add(BusType.btLIN, "Filter");

            // Worked: three monitors were added, AtAccess as CAN, InFilter as LIN and Typed
            // through the CAN collection, so btALL grows by 3, CAN by 2, LIN by 1 and FlexRay by
            // 0.
            Assert.Equal(monitors[BusType.btALL] + 3, system.GetAllMonitors(BusType.btALL).Count);
            Assert.Equal(monitors[BusType.btCAN] + 2, system.GetAllMonitors(BusType.btCAN).Count);
            Assert.Equal(monitors[BusType.btLIN] + 1, system.GetAllMonitors(BusType.btLIN).Count);
            Assert.Equal(monitors[BusType.btFlexRay], system.GetAllMonitors(BusType.btFlexRay).Count);
            Assert.Same(atAccess, system.GetAllMonitors(BusType.btCAN).Item("AtAccess"));
            Assert.Same(inFilter, system.GetAllMonitors(BusType.btALL).Item("InFilter"));
            Assert.True(system.GetAllMonitors(BusType.btCAN).Contains("Typed"));
            // InFilter is LIN, so the CAN query must not contain it, even though it hangs under a
            // filter of the tree.
            Assert.False(system.GetAllMonitors(BusType.btCAN).Contains("InFilter"));
            Assert.Same(logger, system.GetAllLoggers(BusType.btLIN).Item("Logger"));
            Assert.Equal(loggers[BusType.btLIN] + 1, system.GetAllLoggers(BusType.btLIN).Count);
            Assert.Equal(loggers[BusType.btCAN], system.GetAllLoggers(BusType.btCAN).Count);
            Assert.Same(replay, system.GetAllReplays(BusType.btCAN).Item("Replay"));
            Assert.Equal(replays[BusType.btALL] + 1, system.GetAllReplays(BusType.btALL).Count);
            Assert.Equal(replays[BusType.btLIN], system.GetAllReplays(BusType.btLIN).Count);
            // Filter is a LIN filter added on the CAN bus system's access; as asserted, it appears
            // under btALL while both the CAN and the LIN counts stay at their baselines.
            Assert.Same(filter, system.GetAllFilters(BusType.btALL).Item("Filter"));
            Assert.Equal(filters[BusType.btALL] + 1, system.GetAllFilters(BusType.btALL).Count);
            Assert.Equal(filters[BusType.btCAN], system.GetAllFilters(BusType.btCAN).Count);
            Assert.Equal(filters[BusType.btLIN], system.GetAllFilters(BusType.btLIN).Count);

            // Removing a monitor also takes it out of every aggregated view taken afterwards.
            atAccess.Remove();

            // Baseline plus 1: Typed remains after AtAccess is gone, and a lookup by the removed
            // name answers null.
            Assert.Equal(monitors[BusType.btCAN] + 1, system.GetAllMonitors(BusType.btCAN).Count);
            Assert.Null(system.GetAllMonitors(BusType.btALL).Item("AtAccess"));
        }

        // A name or an index that is not there (or not of the bus type asked for) answers null and
        // false, in each collection and in each temporary one.
        [Fact]
        public void AnItemThatIsNotThereIsNullInEveryCollection()
        {
            IBnBusNavigator root = Root.Create();
            IBnSystem system = root.Systems.Item(0);
            IBnBusPlatform platform = system.BusPlatforms.Item(0);
            IBnBusSystem busSystem = (IBnBusSystem)platform.BusSystems.Item(0);

            Assert.Null(root.Systems.Item("Missing"));
            // Index 1 is one past the only system.
            Assert.Null(root.Systems.Item(1));
            Assert.False(root.Systems.Contains(-1));
            Assert.Null(root.GetSystems(BusType.btCAN).Item("Missing"));
            Assert.False(root.GetSystems(BusType.btCAN).Contains(1));
            Assert.Null(system.BusPlatforms.Item("Missing"));
            Assert.False(system.GetBusPlatforms(BusType.btALL).Contains(1));
            // Index 3 is one past the last of the three bus systems.
            Assert.Null(platform.BusSystems.Item(3));
            // The name exists, but it belongs to another bus type, so the LIN-filtered collection
            // treats it as missing.
            Assert.Null(platform.GetBusSystems(BusType.btLIN).Item("Hardware_CAN_0"));
            Assert.False(busSystem.PhysicalBusAccesses.Contains("Missing"));
            // Item(0) on an empty filtered collection answers null rather than throwing.
            Assert.Null(busSystem.GetPhysicalBusAccesses(BusType.btLIN).Item(0));
            Assert.Null(platform.CANBusSystem.PhysicalBusAccesses.Item("Missing"));
            Assert.False(platform.LINBusSystem.PhysicalBusAccesses.Contains(1));
            // Negative indices answer null as well.
            Assert.Null(platform.FlexRayBusSystem.PhysicalBusAccesses.Item(-1));
        }

        // Once the core's objects are invalid, the queries and the temporary collections taken
        // before answer "Object is not valid any more.".
        [Fact]
        public void QueriesAndTemporaryCollectionsOverInvalidObjectsAreNotValidAnyMore()
        {
            // The manager is kept so the test can later invalidate every key the wrappers resolve
            // through.
            var keyAccess = new BusAccessManager();
            IBnBusNavigator root = Root.Create(keyAccess);
            IBnSystem system = root.Systems.Item(0);
            IBnBusPlatform platform = system.BusPlatforms.Item(0);
            IBnBusSystem busSystem = (IBnBusSystem)platform.BusSystems.Item(0);
            IBnPhysicalBusAccess access = busSystem.PhysicalBusAccesses.Item(0);
            // These filtered collections are taken before invalidation; they too must refuse
            // afterwards instead of serving their old contents.
            IBnSystems systems = root.GetSystems(BusType.btALL);
            IBnBusSystems busSystems = platform.GetBusSystems(BusType.btCAN);

            keyAccess.InvalidateAll();

            // Queries at each level, and lookups on the collections taken earlier, must all throw
            // the not-valid answer that AssertNotValid checks.
            AssertNotValid(() => root.GetSystems(BusType.btCAN));
            AssertNotValid(() => system.GetBusPlatforms(BusType.btALL));
            AssertNotValid(() => platform.GetBusSystems(BusType.btLIN));
            AssertNotValid(() => busSystem.GetPhysicalBusAccesses(BusType.btALL));
            AssertNotValid(() => access.GetReplays(BusType.btCAN));
            AssertNotValid(() => system.GetAllMonitors(BusType.btALL));
            AssertNotValid(() => systems.Item("BusConfiguration_0"));
            AssertNotValid(() => busSystems.Item(0));
        }
    }
}
