/*
 * Tests replays on the same CAN controller reached in two ways: the generic IBnReplays of the
 * first bus system's first access, and the typed IBnCANReplays of the platform's CAN bus system.
 * Each test starts from its own Root.Create tree. The tests check adding, renaming, removing and
 * clearing, the rule that Start and Stop need an activated replay, the argument checks and their
 * exact messages, and temporary collections from GetReplays. They also check configuration values
 * and how ReplayMode maps onto the core's RepeatType. Configuration setters are accepted only
 * while a replay is neither activated nor running.
 */
using System;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using Xunit;
using static BusNavigatorAutomation.Tests.Root;
using CoreReplay = torneTec.BusNavigator.Automation.Internal.IBnReplay;
using RepeatType = torneTec.BusNavigator.Automation.RepeatType;

namespace BusNavigatorAutomation.Tests
{
    public class ReplayTests
    {
        /// <summary>
        /// The exact message every configuration setter throws while its replay is activated or
        /// running.
        /// </summary>
        private const string Refused = "Replay must be stopped and deactivated to configure it.";

        /// <summary>
        /// The navigation tests show the first bus system is Hardware_CAN_0, so this access is the
        /// same controller the typed CANReplays helper reaches.
        /// </summary>
        private static IBnPhysicalBusAccess GenericAccess(IBnBusNavigator root)
        {
            return ((IBnBusSystem)root.Systems.Item(0).BusPlatforms.Item(0).BusSystems.Item(0)).PhysicalBusAccesses.Item(0);
        }

        private static IBnCANReplays CANReplays(IBnBusNavigator root)
        {
            return root.Systems.Item(0).BusPlatforms.Item(0).CANBusSystem.PhysicalBusAccesses.Item(0).Replays;
        }

        // Add, find, run, remove and clear replays in the generic and the typed CAN collection.
        [Fact]
        public void ReplaysAreAddedRunRemovedAndCleared()
        {
            IBnBusNavigator root = Root.Create();
            IBnReplays replays = GenericAccess(root).Replays;

            IBnReplay can = replays.Add(BusType.btCAN, "CAN");
            IBnReplay lin = replays.Add(BusType.btLIN, "LIN");
            // 3 = the replay the fixture already put on this access plus the two just added;
            // Item(0) is that fixture replay, which is CAN.
            Assert.Equal(3, replays.Count);
            Assert.Equal(BusType.btCAN, replays.Item(0).BusType);
            Assert.Equal(BusType.btLIN, lin.BusType);
            Assert.Same(can, replays.Item("CAN"));
            // A rename is seen through the collection's Contains right away.
            can.Name = "Renamed";
            Assert.True(replays.Contains("Renamed"));

            // Activated has to be set before Start, or Start throws, as the next test shows.
            can.Activated = true;
            can.Start();
            Assert.Equal(RunState.Running, can.State);
            can.Stop();
            Assert.Equal(RunState.Stopped, can.State);

            lin.Remove();
            Assert.Equal(2, replays.Count);
            Assert.False(replays.Contains("LIN"));
            // Clear also removes the fixture's replay, leaving the controller with none.
            replays.Clear();
            Assert.Equal(0, replays.Count);

            // The typed collection starts empty because the generic Clear above emptied the shared
            // controller, which is why the count below is exactly 2.
            IBnCANReplays canReplays = CANReplays(root);
            IBnCANReplay first = canReplays.Add("First");
            IBnCANReplay second = canReplays.Add("Second");
            Assert.Equal(2, canReplays.Count);
            Assert.Same(second, canReplays.Item(1));
            Assert.Equal(BusType.btCAN, second.BusType);
            first.Activated = true;
            first.Start();
            Assert.Equal(RunState.Running, first.State);
            first.Stop();
            first.Remove();
            // Removing the first replay shifts the rest down, so Second moves to index 0.
            Assert.Same(second, canReplays.Item(0));
            canReplays.Clear();
            Assert.Equal(0, canReplays.Count);
        }

        // A replay that is not activated neither starts nor stops.
        [Fact]
        public void StartAndStopAreRefusedUntilTheReplayIsActivated()
        {
            IBnBusNavigator root = Root.Create();
            IBnReplay replay = GenericAccess(root).Replays.Add(BusType.btCAN, "Replay");
            IBnCANReplay canReplay = CANReplays(root).Add("CANReplay");

            // The generic and the typed replay refuse Start and Stop alike with the same
            // InvalidOperationException, and State stays Stopped.
            Assert.Equal("Replay is not activated.", Assert.Throws<InvalidOperationException>(() => replay.Start()).Message);
            Assert.Equal("Replay is not activated.", Assert.Throws<InvalidOperationException>(() => replay.Stop()).Message);
            Assert.Equal("Replay is not activated.", Assert.Throws<InvalidOperationException>(() => canReplay.Start()).Message);
            Assert.Equal("Replay is not activated.", Assert.Throws<InvalidOperationException>(() => canReplay.Stop()).Message);
            Assert.Equal(RunState.Stopped, replay.State);
            Assert.Equal(RunState.Stopped, canReplay.State);
        }

        // Harmless mistakes on the collections: a bus type that has no replay, an empty name,
        // a name that is not there, Add on a temporary collection.
        [Fact]
        public void CollectionsRefuseMistakesAndAnswerNullForMissingNames()
        {
            IBnBusNavigator root = Root.Create();
            IBnPhysicalBusAccess access = GenericAccess(root);
            IBnReplays replays = access.Replays;
            IBnReplay replay = replays.Add(BusType.btCAN, "Replay");
            IBnCANReplay canReplay = CANReplays(root).Add("CANReplay");

            // btALL is not a concrete bus type, so Add refuses it with an ArgumentException.
            Assert.Equal("Unsupported bus type.", Assert.Throws<ArgumentException>(() => replays.Add(BusType.btALL, "All")).Message);
            Assert.Equal("Name should not be null or empty.", Assert.Throws<ArgumentException>(() => replay.Name = "").Message);
            // A refused rename leaves the old name in place; the typed replay below behaves the
            // same with null.
            Assert.Equal("Replay", replay.Name);
            Assert.Null(replays.Item("Missing"));
            Assert.False(replays.Contains("Missing"));
            Assert.Null(CANReplays(root).Item("Missing"));
            Assert.Equal("Name should not be null or empty.", Assert.Throws<ArgumentException>(() => canReplay.Name = null).Message);
            Assert.Equal("CANReplay", canReplay.Name);
            // Collections from GetReplays are temporary views and refuse Add with an
            // InvalidOperationException.
            Assert.Equal("Can not add to temporary collection.",
                Assert.Throws<InvalidOperationException>(() => access.GetReplays(BusType.btCAN).Add(BusType.btCAN, "Temporary")).Message);
            // the core's own replay, "Replay" and "CANReplay" (both collections reach the same controller); no more
            Assert.Equal(3, replays.Count);
        }

        // A temporary collection (GetReplays) clears by removing its items from their own collection.
        [Fact]
        public void ClearOnATemporaryCollectionRemovesOnlyItsItems()
        {
            IBnPhysicalBusAccess access = GenericAccess(Root.Create());
            IBnReplays replays = access.Replays;
            IBnReplay can = replays.Add(BusType.btCAN, "CAN");
            replays.Add(BusType.btLIN, "LIN");

            // The view holds both CAN replays on the controller: the fixture's and the one named
            // CAN.
            IBnReplays canOnly = access.GetReplays(BusType.btCAN);
            Assert.Equal(2, canOnly.Count);
            Assert.Same(can, canOnly.Item("CAN"));
            // Clear on the view removes each of its items from the access's own collection,
            // leaving only the LIN replay there.
            canOnly.Clear();

            Assert.Equal(0, canOnly.Count);
            Assert.Equal(1, replays.Count);
            Assert.Equal("LIN", replays.Item(0).Name);
            // A replay removed this way is invalid, just as after Remove.
            AssertNotValid(() => { string name = can.Name; });
        }

        // A removed replay, reached through either collection, is not valid any more.
        [Fact]
        public void ARemovedReplayIsNotValidAnyMoreInBothCollections()
        {
            IBnBusNavigator root = Root.Create();
            IBnCANReplays canReplays = CANReplays(root);
            // Added through the typed collection, it is found by the same name through the generic
            // one, because both reach one controller.
            IBnCANReplay typed = canReplays.Add("Shared");
            IBnReplay generic = GenericAccess(root).Replays.Item("Shared");

            generic.Remove();

            // After removal through the generic wrapper, every use of either wrapper must report
            // not valid, including reading Configuration and a second Remove.
            AssertNotValid(() => { string name = typed.Name; });
            AssertNotValid(() => typed.Start());
            AssertNotValid(() => { int passes = typed.Configuration.NumberOfPasses; });
            AssertNotValid(() => generic.Remove());
            Assert.False(canReplays.Contains("Shared"));
        }

        // Configure a generic and a typed CAN replay.
        [Fact]
        public void ReplayConfigurationsKeepWhatIsSet()
        {
            IBnBusNavigator root = Root.Create();
            IBnReplayConfiguration configuration = GenericAccess(root).Replays.Add(BusType.btCAN, "Replay").Configuration;
            IBnCANReplayConfiguration canConfiguration = CANReplays(root).Add("CANReplay").Configuration;

            // Both replays are stopped and not activated, so every setter is accepted, and the two
            // configurations must keep their own values.
            configuration.LogFileFullPath = @"C:\logs\first.asc";
            configuration.LogFileSection = 2;
            configuration.NumberOfPasses = 5;
            configuration.Duration = 1.5;
            configuration.Mode = ReplayMode.rmNOP;
            configuration.StartMonitorOnReplay = true;
            canConfiguration.LogFileFullPath = @"C:\logs\second.asc";
            canConfiguration.LogFileSection = 1;
            canConfiguration.NumberOfPasses = 3;
            canConfiguration.Duration = 2.5;
            canConfiguration.Mode = ReplayMode.rmDuration;
            canConfiguration.StartMonitorOnReplay = true;

            Assert.Equal(@"C:\logs\first.asc", configuration.LogFileFullPath);
            Assert.Equal(2, configuration.LogFileSection);
            Assert.Equal(5, configuration.NumberOfPasses);
            Assert.Equal(1.5, configuration.Duration);
            Assert.Equal(ReplayMode.rmNOP, configuration.Mode);
            Assert.True(configuration.StartMonitorOnReplay);
            Assert.Equal(@"C:\logs\second.asc", canConfiguration.LogFileFullPath);
            Assert.Equal(1, canConfiguration.LogFileSection);
            Assert.Equal(3, canConfiguration.NumberOfPasses);
            Assert.Equal(2.5, canConfiguration.Duration);
            Assert.Equal(ReplayMode.rmDuration, canConfiguration.Mode);
            Assert.True(canConfiguration.StartMonitorOnReplay);
        }

        // Each ReplayMode is the core's RepeatType of the same meaning, both ways.
        [Fact]
        public void ModeMapsToTheCoresRepeatType()
        {
            var keyAccess = new BusAccessManager();
            IBnBusNavigator root = Root.Create(keyAccess);
            IBnReplay replay = GenericAccess(root).Replays.Add(BusType.btCAN, "Replay");
            IBnCANReplay canReplay = CANReplays(root).Add("CANReplay");
            // Key and GetItem reach the core replay behind each wrapper, so the mapping can be
            // checked from both sides; the casts need the concrete BnReplay and BnCANReplay.
            var core = (CoreReplay)keyAccess.GetItem(((BnReplay)replay).Key);
            var canCore = (CoreReplay)keyAccess.GetItem(((BnCANReplay)canReplay).Key);

            var pairs = new[]
            {
                Tuple.Create(ReplayMode.rmDuration, RepeatType.RepeatOnDuration),
                Tuple.Create(ReplayMode.rmNOP, RepeatType.RepeatOnNumberOfPasses),
                Tuple.Create(ReplayMode.rmNoRepeat, RepeatType.NoRepeat)
            };
            // The first loop writes the mode through the wrappers and reads the core; the second
            // writes the core and reads the wrappers, so the mapping must hold both ways.
            foreach (var pair in pairs)
            {
                replay.Configuration.Mode = pair.Item1;
                canReplay.Configuration.Mode = pair.Item1;
                Assert.Equal(pair.Item2, core.RepeatType);
                Assert.Equal(pair.Item2, canCore.RepeatType);
            }
            foreach (var pair in pairs)
            {
                core.RepeatType = pair.Item2;
                canCore.RepeatType = pair.Item2;
                Assert.Equal(pair.Item1, replay.Configuration.Mode);
                Assert.Equal(pair.Item1, canReplay.Configuration.Mode);
            }
        }

        // Every setting is refused while the replay is activated or runs, and an empty log file path always.
        [Fact]
        public void ConfigurationIsRefusedWhileActivatedOrRunningAndWithoutAPath()
        {
            IBnBusNavigator root = Root.Create();
            IBnReplay replay = GenericAccess(root).Replays.Add(BusType.btCAN, "Replay");
            IBnCANReplay canReplay = CANReplays(root).Add("CANReplay");
            IBnReplayConfiguration configuration = replay.Configuration;
            IBnCANReplayConfiguration canConfiguration = canReplay.Configuration;
            // The starting path is kept to show that refused sets leave it unchanged.
            string path = configuration.LogFileFullPath;

            Assert.Equal("LogFileFullPath should not be null or empty.", Assert.Throws<ArgumentException>(() => configuration.LogFileFullPath = "").Message);
            Assert.Equal("LogFileFullPath should not be null or empty.", Assert.Throws<ArgumentException>(() => canConfiguration.LogFileFullPath = null).Message);
            Assert.Equal(path, configuration.LogFileFullPath);

            // activated, not running
            replay.Activated = true;
            // Activated but not running: each of the six setters must throw Refused.
            Action[] sets =
            {
                () => configuration.LogFileFullPath = @"C:\logs\other.asc",
                () => configuration.LogFileSection = 4,
                () => configuration.NumberOfPasses = 9,
                () => configuration.Duration = 9.0,
                () => configuration.Mode = ReplayMode.rmDuration,
                () => configuration.StartMonitorOnReplay = true
            };
            foreach (Action set in sets)
            {
                Assert.Equal(Refused, Assert.Throws<InvalidOperationException>(set).Message);
            }

            // running, no longer activated
            canReplay.Activated = true;
            // Started, then deactivated: running alone is enough for the setters to refuse.
            canReplay.Start();
            canReplay.Activated = false;
            Action[] canSets =
            {
                () => canConfiguration.LogFileFullPath = @"C:\logs\other.asc",
                () => canConfiguration.LogFileSection = 4,
                () => canConfiguration.NumberOfPasses = 9,
                () => canConfiguration.Duration = 9.0,
                () => canConfiguration.Mode = ReplayMode.rmDuration,
                () => canConfiguration.StartMonitorOnReplay = true
            };
            foreach (Action set in canSets)
            {
                Assert.Equal(Refused, Assert.Throws<InvalidOperationException>(set).Message);
            }

            // None of the refused sets took effect; the values are still those the new replays
            // had: the path read before, section 0, two passes, rmNoRepeat and no monitor start.
            Assert.Equal(path, configuration.LogFileFullPath);
            Assert.Equal(0, configuration.LogFileSection);
            Assert.Equal(2, canConfiguration.NumberOfPasses);
            Assert.Equal(ReplayMode.rmNoRepeat, canConfiguration.Mode);
            Assert.False(canConfiguration.StartMonitorOnReplay);
        }
    }
}
