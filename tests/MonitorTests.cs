/*
 * Exercises monitors on the first bus platform: the system's generic collection and the typed CAN,
 * LIN and FlexRay ones. It checks their run state, saving and loading of data, and their
 * configuration. Unlike loggers, monitors start without activation, and their configuration is
 * refused only while they run. Refusals are matched by exact exception type and message. Save and
 * load use paths in the temp directory built by TempFile, and the one file written is deleted in a
 * finally block.
 */
using System;
using System.IO;
using torneTec.ToolAutomation.ControlDeskNG;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class MonitorTests
    {
        /// <summary>
        /// Builds a unique path under the temp directory from a new GUID. No file is created here,
        /// so the path also serves as a file that does not exist.
        /// </summary>
        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), "MonitorTests_" + Guid.NewGuid() + ".mldx");
        }

        /// <summary>
        /// Passes only when the call throws exactly InvalidOperationException with this message,
        /// the refusal for configuring a running monitor.
        /// </summary>
        private static void AssertStoppedFirst(Action call)
        {
            Assert.Equal("Monitor must be stopped to configure it.", Assert.Throws<InvalidOperationException>(call).Message);
        }

        // Monitors of the system are added, found, started, stopped, saved and loaded, removed and cleared.
        [Fact]
        public void SystemMonitorsAreAddedRunSavedLoadedRemovedAndCleared()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnMonitors monitors = system.Monitors;
            // Count is taken first because a fresh system may already hold monitors; the indexes
            // below are relative to it. With count 1, FlexRayMonitor sits at index 2.
            int count = monitors.Count;

            IBnMonitor can = monitors.Add(BusType.btCAN, "CanMonitor");
            IBnMonitor flexRay = monitors.Add(BusType.btFlexRay, "FlexRayMonitor");

            Assert.Equal(count + 2, monitors.Count);
            Assert.Same(can, monitors.Item("CanMonitor"));
            Assert.Same(flexRay, monitors.Item(count + 1));
            Assert.Equal(BusType.btCAN, can.BusType);
            Assert.Equal(BusType.btFlexRay, flexRay.BusType);
            Assert.Same(system, can.Parent);

            // There is no activation step: a monitor starts straight away.
            can.Start();
            Assert.Equal(RunState.Running, can.State);
            Assert.Equal(RunState.Stopped, flexRay.State);
            can.Stop();
            Assert.Equal(RunState.Stopped, can.State);

            string file = TempFile();
            try
            {
                // SaveData writes the file in MDF format, and that same file is then loaded into
                // the other monitor.
                can.SaveData(file, LogFileFormat.lffMDF);
                Assert.True(File.Exists(file));
                flexRay.LoadData(file, 0);
            }
            finally
            {
                // This runs even when an assert above fails, and File.Delete does not throw if the
                // file is missing.
                File.Delete(file);
            }

            can.Remove();
            Assert.Equal(count + 1, monitors.Count);
            Assert.False(monitors.Contains("CanMonitor"));
            Assert.True(monitors.Contains("FlexRayMonitor"));

            // Clear removes every monitor, including those present before the test.
            monitors.Clear();
            Assert.Equal(0, monitors.Count);
        }

        // The typed collections of the bus systems add monitors of their own bus type, find, remove and clear them.
        [Fact]
        public void TypedCollectionsAddMonitorsOfTheirBusType()
        {
            IBnBusPlatform platform = Root.Create().Systems.Item(0).BusPlatforms.Item(0);

            IBnCANMonitors canMonitors = platform.CANBusSystem.Monitors;
            IBnCANMonitor can = canMonitors.Add("Can1");
            canMonitors.Add("Can2");
            Assert.Equal(BusType.btCAN, can.BusType);
            Assert.Same(can, canMonitors.Item("Can1"));
            Assert.Same(platform.CANBusSystem, can.Parent);
            // Removing Can1 leaves Can2 in place.
            can.Remove();
            Assert.False(canMonitors.Contains("Can1"));
            Assert.True(canMonitors.Contains("Can2"));

            IBnLINMonitors linMonitors = platform.LINBusSystem.Monitors;
            IBnLINMonitor lin = linMonitors.Add("Lin1");
            linMonitors.Add("Lin2");
            Assert.Equal(BusType.btLIN, lin.BusType);
            // Lin2 was added last, so Lin1 sits one below it, at Count - 2.
            Assert.Same(lin, linMonitors.Item(linMonitors.Count - 2));
            lin.Start();
            Assert.Equal(RunState.Running, lin.State);
            // Clear also takes a monitor that is still running.
            linMonitors.Clear();
            Assert.Equal(0, linMonitors.Count);

            IBnFlexRayMonitors flexRayMonitors = platform.FlexRayBusSystem.Monitors;
            IBnFlexRayMonitor flexRay = flexRayMonitors.Add("FlexRay1");
            flexRayMonitors.Add("FlexRay2");
            Assert.Equal(BusType.btFlexRay, flexRay.BusType);
            Assert.Equal("FlexRay2", flexRayMonitors.Item("FlexRay2").Name);
            flexRay.Remove();
            Assert.False(flexRayMonitors.Contains("FlexRay1"));
            // Two monitors were added and one removed, yet the count is 2, so the FlexRay
            // collection is expected to hold one monitor from the start.
            Assert.Equal(2, flexRayMonitors.Count);
        }

        // Harmless mistakes on a collection: a bus type that is no bus, an empty name, a name or index not there,
        // Add on a temporary collection; Clear on a temporary collection removes its monitors where they live.
        [Fact]
        public void CollectionsRefuseMistakesAndATemporaryCollectionClearsWhereItsMonitorsLive()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnMonitors monitors = system.Monitors;

            Assert.Equal("Unsupported bus type.", Assert.Throws<ArgumentException>(() => monitors.Add(BusType.btALL, "All")).Message);
            // An empty name on Add is accepted and replaced by a generated name that begins with
            // Monitor_. Assigning an empty name afterwards is refused.
            IBnMonitor unnamed = monitors.Add(BusType.btLIN, "");
            Assert.StartsWith("Monitor_", unnamed.Name);
            Assert.Equal("Name should not be null or empty.", Assert.Throws<ArgumentException>(() => unnamed.Name = "").Message);
            Assert.Null(monitors.Item("NotThere"));
            Assert.False(monitors.Contains("NotThere"));
            // Count is one past the last index, so Contains by index answers false.
            Assert.False(monitors.Contains(monitors.Count));

            IBnMonitors lins = system.GetMonitors(BusType.btLIN);
            // The temporary collection refuses Add but still finds the LIN monitor by its
            // generated name.
            Assert.Equal("Can not add to temporary collection.", Assert.Throws<InvalidOperationException>(() => lins.Add(BusType.btLIN, "Lin")).Message);
            Assert.Same(unnamed, lins.Item(unnamed.Name));
            Assert.Null(lins.Item("NotThere"));
            int count = monitors.Count;
            int linCount = lins.Count;

            // Clearing the temporary view removes its LIN monitors from the system's collection,
            // lowering the count by exactly linCount. A new LIN view is then empty, while the
            // single CAN monitor stays.
            lins.Clear();
            Assert.Equal(0, lins.Count);
            Assert.Equal(count - linCount, monitors.Count);
            Assert.Equal(0, system.GetMonitors(BusType.btLIN).Count);
            Assert.Equal(1, system.GetMonitors(BusType.btCAN).Count);
        }

        // SaveData and LoadData of every monitor class refuse an empty path, and LoadData a file that is not there.
        [Fact]
        public void SaveAndLoadRefuseAnEmptyPathAndAMissingFile()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnBusPlatform platform = system.BusPlatforms.Item(0);
            // Item(0) on each collection relies on the fresh tree already holding a monitor in
            // each of them.
            IBnMonitor monitor = system.Monitors.Item(0);
            IBnCANMonitor can = platform.CANBusSystem.Monitors.Item(0);
            IBnLINMonitor lin = platform.LINBusSystem.Monitors.Item(0);
            IBnFlexRayMonitor flexRay = platform.FlexRayBusSystem.Monitors.Item(0);

            AssertRefused((f, fmt) => monitor.SaveData(f, fmt), (f, s) => monitor.LoadData(f, s));
            AssertRefused((f, fmt) => can.SaveData(f, fmt), (f, s) => can.LoadData(f, s));
            AssertRefused((f, fmt) => lin.SaveData(f, fmt), (f, s) => lin.LoadData(f, s));
            AssertRefused((f, fmt) => flexRay.SaveData(f, fmt), (f, s) => flexRay.LoadData(f, s));
        }

        /// <summary>
        /// Runs three refusals for one monitor: save with an empty path, load with null, and load
        /// of a fresh TempFile path. The first two give the same message and the third a different
        /// one. The format and the number passed play no part in the refusals.
        /// </summary>
        private static void AssertRefused(Action<string, LogFileFormat> save, Action<string, int> load)
        {
            const string empty = "LogFileFullPath should not be null or empty.";
            Assert.Equal(empty, Assert.Throws<ArgumentException>(() => save("", LogFileFormat.lffASCII)).Message);
            Assert.Equal(empty, Assert.Throws<ArgumentException>(() => load(null, 0)).Message);
            Assert.Equal("LogFileFullPath does not exist.", Assert.Throws<ArgumentException>(() => load(TempFile(), 0)).Message);
        }

        // A monitor's configuration takes buffer size, buffer mode and update rate, and keeps them per monitor.
        [Fact]
        public void MonitorConfigurationIsSetAndKeptPerMonitor()
        {
            IBnMonitors monitors = Root.Create().Systems.Item(0).Monitors;
            IBnMonitor first = monitors.Add(BusType.btCAN, "First");
            // Only the first monitor is changed below. The second shows the defaults, a buffer
            // size of 1000 and RingBuffer mode, so configurations are kept per monitor.
            IBnMonitor second = monitors.Add(BusType.btLIN, "Second");

            first.Configuration.BufferSize = 500;
            first.Configuration.BufferMode = BufferMode.FixedBuffer;
            first.Configuration.UpdateRate = 100;

            Assert.Equal(500, first.Configuration.BufferSize);
            Assert.Equal(BufferMode.FixedBuffer, first.Configuration.BufferMode);
            Assert.Equal(100, first.Configuration.UpdateRate);
            Assert.Equal(1000, second.Configuration.BufferSize);
            Assert.Equal(BufferMode.RingBuffer, second.Configuration.BufferMode);
        }

        // The typed configurations take their values too, the CAN one also J1939PGNResolving.
        [Fact]
        public void TypedConfigurationsAreSet()
        {
            IBnBusPlatform platform = Root.Create().Systems.Item(0).BusPlatforms.Item(0);

            IBnCANMonitorConfiguration can = platform.CANBusSystem.Monitors.Add("Can").Configuration;
            can.BufferSize = 10;
            can.BufferMode = BufferMode.FixedBuffer;
            can.UpdateRate = 20;
            can.J1939PGNResolving = true;
            Assert.Equal(10, can.BufferSize);
            Assert.Equal(BufferMode.FixedBuffer, can.BufferMode);
            Assert.Equal(20, can.UpdateRate);
            Assert.True(can.J1939PGNResolving);

            IBnLINMonitorConfiguration lin = platform.LINBusSystem.Monitors.Add("Lin").Configuration;
            lin.BufferSize = 30;
            lin.BufferMode = BufferMode.FixedBuffer;
            lin.UpdateRate = 40;
            Assert.Equal(30, lin.BufferSize);
            Assert.Equal(BufferMode.FixedBuffer, lin.BufferMode);
            Assert.Equal(40, lin.UpdateRate);

            IBnFlexRayMonitorConfiguration flexRay = platform.FlexRayBusSystem.Monitors.Add("FlexRay").Configuration;
            flexRay.BufferSize = 50;
            flexRay.BufferMode = BufferMode.FixedBuffer;
            flexRay.UpdateRate = 60;
            Assert.Equal(50, flexRay.BufferSize);
            Assert.Equal(BufferMode.FixedBuffer, flexRay.BufferMode);
            Assert.Equal(60, flexRay.UpdateRate);
        }

        // A change of the configuration while the monitor runs is refused and leaves the value; after Stop it is taken.
        [Fact]
        public void ConfigurationIsRefusedWhileTheMonitorRuns()
        {
            IBnSystem system = Root.Create().Systems.Item(0);
            IBnBusPlatform platform = system.BusPlatforms.Item(0);

            IBnMonitor monitor = system.Monitors.Add(BusType.btCAN, "Monitor");
            // Started without activation, so every setter below is refused while the monitor runs.
            monitor.Start();
            AssertStoppedFirst(() => monitor.Configuration.BufferSize = 1);
            AssertStoppedFirst(() => monitor.Configuration.BufferMode = BufferMode.FixedBuffer);
            AssertStoppedFirst(() => monitor.Configuration.UpdateRate = 1);
            // The refused set leaves the default size of 1000. After Stop, the same assignment is
            // taken.
            Assert.Equal(1000, monitor.Configuration.BufferSize);
            monitor.Stop();
            monitor.Configuration.BufferSize = 1;
            Assert.Equal(1, monitor.Configuration.BufferSize);

            IBnCANMonitor can = platform.CANBusSystem.Monitors.Add("Can");
            can.Start();
            AssertStoppedFirst(() => can.Configuration.BufferSize = 1);
            AssertStoppedFirst(() => can.Configuration.BufferMode = BufferMode.FixedBuffer);
            AssertStoppedFirst(() => can.Configuration.UpdateRate = 1);
            AssertStoppedFirst(() => can.Configuration.J1939PGNResolving = true);
            // The refused J1939PGNResolving stays at its default, false.
            Assert.False(can.Configuration.J1939PGNResolving);

            IBnLINMonitor lin = platform.LINBusSystem.Monitors.Add("Lin");
            lin.Start();
            AssertStoppedFirst(() => lin.Configuration.BufferSize = 1);
            AssertStoppedFirst(() => lin.Configuration.BufferMode = BufferMode.FixedBuffer);
            AssertStoppedFirst(() => lin.Configuration.UpdateRate = 1);

            IBnFlexRayMonitor flexRay = platform.FlexRayBusSystem.Monitors.Add("FlexRay");
            flexRay.Start();
            AssertStoppedFirst(() => flexRay.Configuration.BufferSize = 1);
            AssertStoppedFirst(() => flexRay.Configuration.BufferMode = BufferMode.FixedBuffer);
            AssertStoppedFirst(() => flexRay.Configuration.UpdateRate = 1);
        }
    }
}
