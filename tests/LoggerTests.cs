/*
 * Exercises the logger automation objects and the configuration behind each logger. It covers the
 * system's generic collection and the typed CAN, LIN and FlexRay collections reached through bus
 * systems, physical bus accesses and filters. Each test builds a fresh tree with Root.Create,
 * takes the first system and, through Platform, its first bus platform, then checks counts,
 * identity, run state and refusals. Refusals are matched by exception type and exact message
 * through AssertThrows and the three message constants, so a change of wording in the loggers
 * breaks these tests. A logger must be activated before Start or Stop, and its configuration
 * changes only while it is stopped and deactivated.
 */
using System;
using torneTec.ToolAutomation.ControlDeskNG;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class LoggerTests
    {
        /// <summary>
        /// Expected message when Start or Stop is called on a logger whose Activated flag is false.
        /// </summary>
        private const string NotActivated = "Logger is not activated.";
        /// <summary>
        /// Expected message when a configuration property is set while the logger is activated or
        /// running.
        /// </summary>
        private const string Refused = "Logger must be stopped and deactivated to configure it.";
        /// <summary>
        /// Expected message when LogFileFullPath is set to null or an empty string.
        /// </summary>
        private const string EmptyPath = "LogFileFullPath should not be null or empty.";

        /// <summary>
        /// First bus platform of the first system, the starting point for the typed CAN, LIN and
        /// FlexRay collections.
        /// </summary>
        private static IBnBusPlatform Platform(IBnBusNavigator root)
        {
            return root.Systems.Item(0).BusPlatforms.Item(0);
        }

        /// <summary>
        /// Assert.Throws passes only for exactly T, not for a type derived from it, and it returns
        /// the exception so that its message can be compared character for character.
        /// </summary>
        private static void AssertThrows<T>(string message, Action call) where T : Exception
        {
            Assert.Equal(message, Assert.Throws<T>(call).Message);
        }

        // Add, find, run, remove and clear loggers in the system's collection and in a typed one.
        [Fact]
        public void LoggersAreAddedRunRemovedAndCleared()
        {
            IBnBusNavigator root = Root.Create();
            IBnSystem system = root.Systems.Item(0);
            IBnLoggers loggers = system.Loggers;
            // Count is taken first because a fresh system may already hold loggers; every index
            // and count below is relative to it.
            int count = loggers.Count;

            IBnLogger can = loggers.Add(BusType.btCAN, "CAN");
            IBnLogger flexRay = loggers.Add(BusType.btFlexRay, "FlexRay");
            Assert.Equal(count + 2, loggers.Count);
            Assert.Same(can, loggers.Item("CAN"));
            // Indexes are zero-based and Add appends. With count 0, CAN sits at index 0 and
            // FlexRay at 1, so Item(count + 1) is the second logger added.
            Assert.Same(flexRay, loggers.Item(count + 1));
            Assert.Equal(BusType.btCAN, can.BusType);
            Assert.Equal(BusType.btFlexRay, flexRay.BusType);
            Assert.Same(system, can.Parent);

            // Activation comes first because Start and Stop are refused on a logger that is not
            // activated.
            can.Activated = true;
            Assert.True(can.Activated);
            can.Start();
            Assert.Equal(RunState.Running, can.State);
            // Starting one logger leaves the other one's state untouched.
            Assert.Equal(RunState.Stopped, flexRay.State);
            can.Stop();
            Assert.Equal(RunState.Stopped, can.State);

            flexRay.Remove();
            Assert.Equal(count + 1, loggers.Count);
            Assert.False(loggers.Contains("FlexRay"));
            // Clear empties the whole collection, including any loggers that were there before
            // this test added its own.
            loggers.Clear();
            Assert.Equal(0, loggers.Count);

            IBnCANLoggers canLoggers = Platform(root).CANBusSystem.Loggers;
            count = canLoggers.Count;
            IBnCANLogger first = canLoggers.Add("First");
            IBnCANLogger second = canLoggers.Add("Second");
            Assert.Equal(count + 2, canLoggers.Count);
            Assert.Same(second, canLoggers.Item("Second"));
            first.Activated = true;
            first.Start();
            Assert.Equal(RunState.Running, first.State);
            first.Stop();
            Assert.Equal(RunState.Stopped, first.State);
            first.Remove();
            // Removing first shifts second down by one: with count 0, second moves from index 1 to
            // index 0.
            Assert.Same(second, canLoggers.Item(count));
            canLoggers.Clear();
            Assert.Equal(0, canLoggers.Count);
        }

        // Each typed collection (bus system, physical bus access, filter) adds loggers of its own bus type
        // to the core, where the system's aggregated view finds them; it removes and clears them.
        [Fact]
        public void TypedCollectionsAddLoggersOfTheirBusType()
        {
            IBnBusNavigator root = Root.Create();
            IBnSystem system = root.Systems.Item(0);
            IBnBusPlatform platform = Platform(root);
            // The LIN collection belongs to the first physical bus access of the LIN bus system.
            // The FlexRay one belongs to a filter added here, so it starts out empty.
            IBnLINLoggers linLoggers = platform.LINBusSystem.PhysicalBusAccesses.Item(0).Loggers;
            IBnFlexRayLoggers flexRayLoggers = platform.FlexRayBusSystem.Filters.Add("Filter").Loggers;

            IBnLINLogger lin = linLoggers.Add("LIN");
            linLoggers.Add("LIN2");
            IBnFlexRayLogger flexRay = flexRayLoggers.Add("FlexRay");
            flexRayLoggers.Add("FlexRay2");
            IBnCANLogger can = platform.CANBusSystem.Loggers.Add("CAN");

            Assert.Equal(BusType.btLIN, lin.BusType);
            Assert.Equal(BusType.btFlexRay, flexRay.BusType);
            Assert.Equal(BusType.btCAN, can.BusType);
            // GetAllLoggers gathers loggers of one bus type across the typed collections, so
            // loggers added deep in the tree are found by name.
            Assert.Equal(BusType.btLIN, system.GetAllLoggers(BusType.btLIN).Item("LIN").BusType);
            Assert.Equal(BusType.btFlexRay, system.GetAllLoggers(BusType.btFlexRay).Item("FlexRay").BusType);
            Assert.Equal(BusType.btCAN, system.GetAllLoggers(BusType.btCAN).Item("CAN").BusType);

            lin.Remove();
            flexRay.Remove();
            Assert.False(linLoggers.Contains("LIN"));
            Assert.True(linLoggers.Contains("LIN2"));
            // The filter's collection started empty, so after FlexRay is removed only FlexRay2
            // remains, now at index 0.
            Assert.Equal(1, flexRayLoggers.Count);
            Assert.Same(flexRayLoggers.Item("FlexRay2"), flexRayLoggers.Item(0));
            linLoggers.Clear();
            flexRayLoggers.Clear();
            Assert.Equal(0, linLoggers.Count);
            Assert.Equal(0, flexRayLoggers.Count);
        }

        // A logger that is not activated neither starts nor stops, in each of the four classes.
        [Fact]
        public void StartAndStopAreRefusedUntilTheLoggerIsActivated()
        {
            IBnBusNavigator root = Root.Create();
            IBnBusPlatform platform = Platform(root);
            // One logger of each of the four classes, none of them activated.
            IBnLogger logger = root.Systems.Item(0).Loggers.Add(BusType.btCAN, "Logger");
            IBnCANLogger can = platform.CANBusSystem.Loggers.Add("CAN");
            IBnLINLogger lin = platform.LINBusSystem.Loggers.Add("LIN");
            IBnFlexRayLogger flexRay = platform.FlexRayBusSystem.Loggers.Add("FlexRay");

            AssertThrows<InvalidOperationException>(NotActivated, () => logger.Start());
            AssertThrows<InvalidOperationException>(NotActivated, () => logger.Stop());
            AssertThrows<InvalidOperationException>(NotActivated, () => can.Start());
            AssertThrows<InvalidOperationException>(NotActivated, () => can.Stop());
            AssertThrows<InvalidOperationException>(NotActivated, () => lin.Start());
            AssertThrows<InvalidOperationException>(NotActivated, () => lin.Stop());
            AssertThrows<InvalidOperationException>(NotActivated, () => flexRay.Start());
            AssertThrows<InvalidOperationException>(NotActivated, () => flexRay.Stop());
            // The refused calls leave every logger stopped.
            Assert.Equal(RunState.Stopped, logger.State);
            Assert.Equal(RunState.Stopped, can.State);
            Assert.Equal(RunState.Stopped, lin.State);
            Assert.Equal(RunState.Stopped, flexRay.State);
        }

        // Harmless mistakes on the collections: a bus type that has no logger, an empty name,
        // a name or an index that is not there, Add on a temporary collection.
        [Fact]
        public void CollectionsRefuseMistakesAndAnswerNullForMissingItems()
        {
            IBnBusNavigator root = Root.Create();
            IBnSystem system = root.Systems.Item(0);
            IBnLoggers loggers = system.Loggers;
            IBnLogger logger = loggers.Add(BusType.btLIN, "Logger");
            IBnCANLoggers canLoggers = Platform(root).CANBusSystem.Loggers;
            IBnCANLogger can = canLoggers.Add("CAN");
            // Count is taken after the two adds, so Item(count) is one past the last index and
            // answers null instead of throwing.
            int count = loggers.Count;

            // btALL names no single bus, so Add refuses it.
            AssertThrows<ArgumentException>("Unsupported bus type.", () => loggers.Add(BusType.btALL, "All"));
            AssertThrows<ArgumentException>("Name should not be null or empty.", () => logger.Name = "");
            AssertThrows<ArgumentException>("Name should not be null or empty.", () => can.Name = null);
            // The names stay as they were after the refused assignments.
            Assert.Equal("Logger", logger.Name);
            Assert.Equal("CAN", can.Name);
            Assert.Null(loggers.Item("Missing"));
            Assert.False(loggers.Contains("Missing"));
            Assert.Null(loggers.Item(count));
            Assert.Null(canLoggers.Item("Missing"));
            // Contains also takes an index. Count is one past the last index, so the answer is
            // false.
            Assert.False(canLoggers.Contains(canLoggers.Count));
            // GetLoggers gives a temporary collection filtered by bus type. Add on it throws, and
            // the count check that follows shows that nothing was added to the system's
            // collection.
            AssertThrows<InvalidOperationException>("Can not add to temporary collection.",
                () => system.GetLoggers(BusType.btLIN).Add(BusType.btLIN, "Temporary"));
            Assert.Equal(count, loggers.Count);
        }

        // A temporary collection (GetLoggers) clears by removing its items from their own collection.
        [Fact]
        public void ClearOnATemporaryCollectionRemovesOnlyItsItems()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnLoggers loggers = system.Loggers;
            // The collection is cleared first so the counts below are absolute: after the two adds
            // it holds exactly LIN and CAN.
            loggers.Clear();
            IBnLogger lin = loggers.Add(BusType.btLIN, "LIN");
            loggers.Add(BusType.btCAN, "CAN");

            IBnLoggers linOnly = system.GetLoggers(BusType.btLIN);
            Assert.Same(lin, linOnly.Item(0));
            // Clearing the temporary view removes LIN from the system's collection as well,
            // leaving CAN alone at index 0.
            linOnly.Clear();

            Assert.Equal(0, linOnly.Count);
            Assert.Equal(1, loggers.Count);
            Assert.Equal("CAN", loggers.Item(0).Name);
            // The wrapper kept from before the Clear now throws NullReferenceException with this
            // message when its name is read.
            AssertThrows<NullReferenceException>("Object is not valid any more.", () => { string name = lin.Name; });
        }

        // A logger removed through its typed collection is gone from the generic one of the same bus
        // system too, and neither wrapper nor its configuration answers any more.
        [Fact]
        public void ARemovedLoggerIsNotValidAnyMoreInBothCollections()
        {
            IBnBusPlatform platform = Platform(Root.Create());
            IBnCANLogger typed = platform.CANBusSystem.Loggers.Add("Shared");
            // Item 0 of BusSystems is cast to the generic bus system interface. The test then
            // expects to find "Shared" there by name, with bus type CAN, so both collections are
            // expected to see the same logger.
            IBnLoggers generic = ((IBnBusSystem)platform.BusSystems.Item(0)).Loggers;
            IBnLogger same = generic.Item("Shared");
            Assert.Equal(BusType.btCAN, same.BusType);

            typed.Remove();

            Assert.False(generic.Contains("Shared"));
            // After removal through the typed collection, every member tried on the generic
            // wrapper throws, and so do the typed configuration and a second Remove.
            AssertThrows<NullReferenceException>("Object is not valid any more.", () => { bool activated = same.Activated; });
            AssertThrows<NullReferenceException>("Object is not valid any more.", () => same.Start());
            AssertThrows<NullReferenceException>("Object is not valid any more.", () => same.Remove());
            AssertThrows<NullReferenceException>("Object is not valid any more.", () => typed.Configuration.Duration = 1);
            AssertThrows<NullReferenceException>("Object is not valid any more.", () => typed.Remove());
        }

        // Configure a generic logger and a typed one of each bus type; another logger keeps its own values.
        [Fact]
        public void LoggerConfigurationsKeepWhatIsSet()
        {
            IBnBusNavigator root = Root.Create();
            IBnBusPlatform platform = Platform(root);
            IBnLoggers loggers = root.Systems.Item(0).Loggers;
            IBnLoggerConfiguration configuration = loggers.Add(BusType.btCAN, "Logger").Configuration;
            IBnLoggerConfiguration other = loggers.Add(BusType.btLIN, "Other").Configuration;
            IBnCANLoggerConfiguration can = platform.CANBusSystem.Loggers.Add("CAN").Configuration;
            IBnLINLoggerConfiguration lin = platform.LINBusSystem.Loggers.Add("LIN").Configuration;
            IBnFlexRayLoggerConfiguration flexRay = platform.FlexRayBusSystem.Loggers.Add("FlexRay").Configuration;
            // The other logger's values are read before anything is set and compared at the end,
            // showing that each logger keeps its own configuration.
            string otherPath = other.LogFileFullPath;
            double otherDuration = other.Duration;

            // Each configuration gets distinct values, so any sharing between loggers would show
            // up in the asserts.
            configuration.LogFileFullPath = @"C:\logs\logger.asc";
            configuration.Duration = 1.5;
            configuration.OverwriteMode = false;
            can.LogFileFullPath = @"C:\logs\can.asc";
            can.Duration = 2.5;
            can.OverwriteMode = false;
            lin.LogFileFullPath = @"C:\logs\lin.asc";
            lin.Duration = 3.5;
            lin.OverwriteMode = false;
            flexRay.LogFileFullPath = @"C:\logs\flexray.asc";
            flexRay.Duration = 4.5;
            flexRay.OverwriteMode = false;

            Assert.Equal(@"C:\logs\logger.asc", configuration.LogFileFullPath);
            Assert.Equal(1.5, configuration.Duration);
            Assert.False(configuration.OverwriteMode);
            Assert.Equal(@"C:\logs\can.asc", can.LogFileFullPath);
            Assert.Equal(2.5, can.Duration);
            Assert.False(can.OverwriteMode);
            Assert.Equal(@"C:\logs\lin.asc", lin.LogFileFullPath);
            Assert.Equal(3.5, lin.Duration);
            Assert.False(lin.OverwriteMode);
            Assert.Equal(@"C:\logs\flexray.asc", flexRay.LogFileFullPath);
            Assert.Equal(4.5, flexRay.Duration);
            Assert.False(flexRay.OverwriteMode);
            Assert.Equal(otherPath, other.LogFileFullPath);
            Assert.Equal(otherDuration, other.Duration);
            // OverwriteMode is expected to default to true, since the other logger was never
            // changed.
            Assert.True(other.OverwriteMode);
        }

        // A configuration change is refused while the logger is activated, and while it runs even once
        // deactivated; the value stays. Stopped and deactivated, the change is taken.
        [Fact]
        public void ConfigurationIsRefusedWhileTheLoggerIsActivatedOrRuns()
        {
            IBnBusNavigator root = Root.Create();
            IBnBusPlatform platform = Platform(root);
            IBnLogger logger = root.Systems.Item(0).Loggers.Add(BusType.btCAN, "Logger");
            IBnCANLogger can = platform.CANBusSystem.Loggers.Add("CAN");
            IBnLINLogger lin = platform.LINBusSystem.Loggers.Add("LIN");
            IBnFlexRayLogger flexRay = platform.FlexRayBusSystem.Loggers.Add("FlexRay");
            // Default duration, reused below for the typed loggers, which are expected to start
            // with the same value.
            double duration = logger.Configuration.Duration;

            logger.Activated = true;
            // Being activated alone, without Start, is enough to refuse each of the three
            // properties.
            AssertThrows<InvalidOperationException>(Refused, () => logger.Configuration.LogFileFullPath = "x.asc");
            AssertThrows<InvalidOperationException>(Refused, () => logger.Configuration.Duration = 1);
            AssertThrows<InvalidOperationException>(Refused, () => logger.Configuration.OverwriteMode = false);
            logger.Start();
            // Deactivating while running shows that the running state alone still blocks changes.
            logger.Activated = false;
            Assert.Equal(RunState.Running, logger.State);
            AssertThrows<InvalidOperationException>(Refused, () => logger.Configuration.Duration = 1);
            Assert.Equal(duration, logger.Configuration.Duration);
            // The logger is reactivated before Stop, since Stop is refused on a logger that is not
            // activated. It is then deactivated so that the stopped logger accepts the change.
            logger.Activated = true;
            logger.Stop();
            logger.Activated = false;
            logger.Configuration.Duration = 1;
            Assert.Equal(1, logger.Configuration.Duration);

            can.Activated = true;
            lin.Activated = true;
            flexRay.Activated = true;
            AssertThrows<InvalidOperationException>(Refused, () => can.Configuration.LogFileFullPath = "x.asc");
            AssertThrows<InvalidOperationException>(Refused, () => lin.Configuration.Duration = 1);
            AssertThrows<InvalidOperationException>(Refused, () => flexRay.Configuration.OverwriteMode = false);
            can.Start();
            lin.Start();
            flexRay.Start();
            // The typed loggers follow the same sequence: started while activated, then
            // deactivated but still running.
            can.Activated = false;
            lin.Activated = false;
            flexRay.Activated = false;
            AssertThrows<InvalidOperationException>(Refused, () => can.Configuration.Duration = 1);
            AssertThrows<InvalidOperationException>(Refused, () => lin.Configuration.OverwriteMode = false);
            AssertThrows<InvalidOperationException>(Refused, () => flexRay.Configuration.LogFileFullPath = "x.asc");
            // The refused changes leave the defaults in place: the shared default duration,
            // OverwriteMode true, and a path other than the one tried.
            Assert.Equal(duration, can.Configuration.Duration);
            Assert.True(lin.Configuration.OverwriteMode);
            Assert.NotEqual("x.asc", flexRay.Configuration.LogFileFullPath);
        }

        // An empty or missing log file path is refused, and the path stays.
        [Fact]
        public void AnEmptyLogFilePathIsRefused()
        {
            IBnBusNavigator root = Root.Create();
            IBnBusPlatform platform = Platform(root);
            IBnLoggerConfiguration configuration = root.Systems.Item(0).Loggers.Add(BusType.btCAN, "Logger").Configuration;
            IBnCANLoggerConfiguration can = platform.CANBusSystem.Loggers.Add("CAN").Configuration;
            IBnLINLoggerConfiguration lin = platform.LINBusSystem.Loggers.Add("LIN").Configuration;
            IBnFlexRayLoggerConfiguration flexRay = platform.FlexRayBusSystem.Loggers.Add("FlexRay").Configuration;
            // Default path of the generic logger, which all four loggers are expected to share.
            string path = configuration.LogFileFullPath;

            // Empty string and null give the same message, for each of the four configuration
            // classes.
            AssertThrows<ArgumentException>(EmptyPath, () => configuration.LogFileFullPath = "");
            AssertThrows<ArgumentException>(EmptyPath, () => can.LogFileFullPath = null);
            AssertThrows<ArgumentException>(EmptyPath, () => lin.LogFileFullPath = "");
            AssertThrows<ArgumentException>(EmptyPath, () => flexRay.LogFileFullPath = null);
            Assert.Equal(path, configuration.LogFileFullPath);
            Assert.Equal(path, can.LogFileFullPath);
            Assert.Equal(path, lin.LogFileFullPath);
            Assert.Equal(path, flexRay.LogFileFullPath);
        }
    }
}
