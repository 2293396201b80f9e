/*
 * Runs a step-by-step self-test of the BusNavigator automation interfaces. It walks down the
 * object tree from a bus navigator to systems, bus platforms and bus systems, then to physical bus
 * accesses, filters, and the monitors, loggers and replays beneath them. Each braced block uses
 * the members of one interface, and most blocks store the first item they reach in a static field
 * that later blocks start from, so the blocks must run in the shown order. Configuration
 * properties are read and then written back unchanged. Monitors, loggers and the CAN replay are
 * removed only after their parent and configuration have been read.
 */
using System;
using System.Collections.Generic;

using torneTec.ToolAutomation.ControlDeskNG;

namespace Test
{
    /// <summary>
    /// Has no instance state. SelfTest is static and keeps every object it reaches in static
    /// fields, so a second call overwrites what the first stored, and calls on different threads
    /// share the same fields.
    /// </summary>
    public class TestIt
    {
        /* BusNavigator objects */
        private static IBnSystem _bnsystem;
        /// <summary>
        /// SelfTest blocks pass objects to later blocks through these static fields. A field that
        /// has not been assigned yet holds null, so moving a block earlier can leave it reading
        /// null.
        /// </summary>
        private static IBnBusPlatform _bnplatform;
        private static IBnBusSystem _bnbussystem;
        private static IBnCANBusSystem _bncanbussystem;
        private static IBnLINBusSystem _bnlinbussystem;
        private static IBnFlexRayBusSystem _bnflexraybussystem;
        private static IBnPhysicalBusAccess _bnphysicalbusaccess;
        private static IBnPhysicalCANBusAccess _bnphysicalcanbusaccess;
        private static IBnPhysicalLINBusAccess _bnphysicallinbusaccess;
        private static IBnPhysicalFlexRayBusAccess _bnphysicalflexraybusaccess;
        private static IBnFilter _bnfilter;
        private static IBnCANFilter _bncanfilter;
        private static IBnLINFilter _bnlinfilter;
        private static IBnFlexRayFilter _bnflexrayfilter;
        private static IBnMonitor _bnmonitor;
        private static IBnCANMonitor _bncanmonitor;
        private static IBnLINMonitor _bnlinmonitor;
        private static IBnFlexRayMonitor _bnflexraymonitor;
        private static IBnMonitorConfiguration _bnmonitorconfiguration;
        private static IBnCANMonitorConfiguration _bncanmonitorconfiguration;
        private static IBnLINMonitorConfiguration _bnlinmonitorconfiguration;
        private static IBnFlexRayMonitorConfiguration _bnflexraymonitorconfiguration;
        private static IBnLogger _bnlogger;
        private static IBnCANLogger _bncanlogger;
        private static IBnLINLogger _bnlinlogger;
        private static IBnFlexRayLogger _bnflexraylogger;
        private static IBnLoggerConfiguration _bnloggerconfiguration;
        private static IBnCANLoggerConfiguration _bncanloggerconfiguration;
        private static IBnLINLoggerConfiguration _bnlinloggerconfiguration;
        private static IBnFlexRayLoggerConfiguration _bnflexrayloggerconfiguration;
        private static IBnReplay _bnreplay;
        private static IBnCANReplay _bncanreplay;
        private static IBnReplayConfiguration _bnreplayconfiguration;
        private static IBnCANReplayConfiguration _bncanreplayconfiguration;

        /// <summary>
        /// Execute a BusNavigatorSelfTest for CAN, LIN and FlexRay bussystems.
        /// <param name="_bnbusnavigator">BusNavigator bus navigator</param>
        /// </summary>
        public static void SelfTest(IBnBusNavigator _bnbusnavigator)
        {
            // Declared outside the inner blocks so the CAN monitor's configuration, captured in
            // the IBnCANMonitor block, is still in scope for the IBnCANMonitorConfiguration block.
            // That block runs after the LIN and FlexRay monitor blocks and the generic monitor
            // configuration block.
            IBnCANMonitorConfiguration _canmonitorconfiguration;
            // Declared here for the same reason: the LIN logger's configuration is captured in the
            // IBnLINLogger block and must outlive it.
            IBnLINLoggerConfiguration _linloggerconfiguration;

            {
                /* Exercise BusNavigator */
                IBnSystems systems;
                IBnSystems actSystems;
                string sName;

                actSystems = _bnbusnavigator.Systems;
                sName = _bnbusnavigator.Name;

                // default(BusType) is the enum's zero value, so every GetXxx(_bustype) call in
                // this method passes that same value. Which bus type it means depends on how
                // BusType is defined.
                BusType _bustype = default(BusType);
                systems = _bnbusnavigator.GetSystems(_bustype);
                // Takes item 0 of the returned systems, so the rest of the test requires at least
                // one system.
                _bnsystem = systems.Item(0);
            }

            /* members of IBnSystem */
            /************************/
            {
                object _parent;
                object _platforms;
                IBnMonitors monitors;
                IBnMonitor _mon1;
                IBnLoggers loggers;
                IBnLogger _log1;
                IBnFilters filters;
                IBnFilter _flt1;
                BusType _bustype;
                IBnBusPlatforms busPlatforms;
                IBnMonitors monitorsOfBusType;

                _parent = _bnsystem.Parent;
                _platforms = _bnsystem.BusPlatforms;

                monitors = _bnsystem.Monitors;
                // Together with the logger and filter additions below, this tries Add with a named
                // CAN monitor, a LIN logger with an empty name and a FlexRay filter with a null
                // name.
                _mon1 = monitors.Add(BusType.btCAN, "CAN Mon");

                loggers = _bnsystem.Loggers;
                _log1 = loggers.Add(BusType.btLIN, "");

                filters = _bnsystem.Filters;
                _flt1 = filters.Add(BusType.btFlexRay, null);

                _bustype = default(BusType);
                busPlatforms = _bnsystem.GetBusPlatforms(_bustype);

                _bustype = default(BusType);
                monitorsOfBusType = _bnsystem.GetMonitors(_bustype);
                // Add on the collection returned by GetMonitors is wrapped in a try. Catching any
                // Exception lets the test continue to the Clear call below.
                try
                {
                    _mon1 = monitorsOfBusType.Add(BusType.btCAN, "");
                }
                catch (Exception)
                {
                    // Ignore error
                }
                
                monitorsOfBusType.Clear();

                // Each of the following Get calls passes the zero BusType and discards its result.
                // An exception from any of them ends SelfTest.
                _bustype = default(BusType);
                _bnsystem.GetLoggers(_bustype);

                _bustype = default(BusType);
                _bnsystem.GetFilters(_bustype);

                _bustype = default(BusType);
                _bnsystem.GetAllMonitors(_bustype);

                _bustype = default(BusType);
                _bnsystem.GetAllLoggers(_bustype);

                _bustype = default(BusType);
                _bnsystem.GetAllReplays(_bustype);

                _bustype = default(BusType);
                _bnsystem.GetAllFilters(_bustype);

                // busPlatforms was fetched with the zero BusType above. Its first entry becomes
                // the platform that all later blocks start from.
                _bnplatform = busPlatforms.Item(0);
            }

            /* members of IBnBusPlatform */
            /*****************************/
            {
                IBnSystem _s1;
                IBnBusSystems busSystems;

                _s1 = _bnplatform.Parent;
                busSystems = _bnplatform.BusSystems;
                object _platformType = _bnplatform.Platform;

                BusType _bt = default(BusType);
                busSystems = _bnplatform.GetBusSystems(_bt);
                // Item's result is cast to IBnBusSystem. The explicit cast throws
                // InvalidCastException if the entry is not one.
                _bnbussystem = (IBnBusSystem)busSystems.Item(0);
            }

            /* members of IBnBusSystem */
            /***************************/

            {
                IBnBusSystem _bus1;
                IBnBusPlatform _platform;
                BusType _busType;
                IBnCANBusSystem _bus2;
                object _collection;

                _platform = _bnbussystem.Parent;
                _busType = _bnbussystem.BusType;

                _busType = default(BusType);
                _bnbussystem.GetPhysicalBusAccesses(_busType);

                _busType = default(BusType);
                _bnbussystem.GetMonitors(_busType);
                _busType = default(BusType);
                _bnbussystem.GetLoggers(_busType);
                _busType = default(BusType);
                _bnbussystem.GetFilters(_busType);

                // Each bus-specific system comes from its own platform property. The next two
                // lines also reach the first CAN entry through GetBusSystems, where as gives null
                // instead of throwing if that entry is not a CAN bus system.
                _bncanbussystem = _bnplatform.CANBusSystem;
                _bus1 = (IBnBusSystem)_bnplatform.GetBusSystems(BusType.btCAN).Item(0);
                _bus2 = _bus1 as IBnCANBusSystem;
                _bus2 = _bncanbussystem;
                // Each collection getter is read into one object variable, which checks only that
                // the property can be fetched.
                _collection = _bncanbussystem.PhysicalBusAccesses;
                _collection = _bncanbussystem.Monitors;
                _collection = _bncanbussystem.Loggers;
                _collection = _bncanbussystem.Filters;

                _busType = BusType.btLIN;
                _bnlinbussystem = _bnplatform.LINBusSystem;
                _collection = _bnlinbussystem.PhysicalBusAccesses;
                _collection = _bnlinbussystem.Monitors;
                _collection = _bnlinbussystem.Loggers;
                _collection = _bnlinbussystem.Filters;

                _busType = BusType.btFlexRay;
                _bnflexraybussystem = _bnplatform.FlexRayBusSystem;
                _collection = _bnflexraybussystem.PhysicalBusAccesses;
                _collection = _bnflexraybussystem.Monitors;
                _collection = _bnflexraybussystem.Loggers;
                _collection = _bnflexraybussystem.Filters;
            }

            /* members of IBnPhysicalBusAccess */
            /***********************************/
            {
                BusType _busType;

                // The generic physical bus access is the first one under the first FlexRay bus
                // system, so the IBnPhysicalBusAccess calls below run against a FlexRay access.
                _bnphysicalbusaccess = ((IBnBusSystem)_bnplatform.GetBusSystems(BusType.btFlexRay).Item(0)).PhysicalBusAccesses.Item(0);
                _busType = _bnphysicalbusaccess.BusType;

                _busType = default(BusType);
                _bnphysicalbusaccess.GetMonitors(_busType);

                _busType = default(BusType);
                _bnphysicalbusaccess.GetLoggers(_busType);

                _busType = default(BusType);
                _bnphysicalbusaccess.GetReplays(_busType);

                _busType = default(BusType);
                _bnphysicalbusaccess.GetFilters(_busType);
            }

            /* members of IBnPhysicalCANBusAccess */
            /**************************************/
            {
                object _parent;
                object _collection;

                // This block and the LIN and FlexRay blocks after it each take access 0 from the
                // bus-specific system stored in the IBnBusSystem block. Only this CAN block reads
                // a Replays collection.
                _bnphysicalcanbusaccess = _bncanbussystem.PhysicalBusAccesses.Item(0);
                _parent = _bnphysicalcanbusaccess.Parent;

                _collection = _bnphysicalcanbusaccess.Replays;
                _collection = _bnphysicalcanbusaccess.Monitors;
                _collection = _bnphysicalcanbusaccess.Loggers;
                _collection = _bnphysicalcanbusaccess.Filters;
            }

            /* members of IBnPhysicalLINBusAccess */
            /**************************************/

            {
                object _parent;
                object _collection;

                _bnphysicallinbusaccess = _bnlinbussystem.PhysicalBusAccesses.Item(0);
                _parent = _bnphysicallinbusaccess.Parent;

                _collection = _bnphysicallinbusaccess.Monitors;
                _collection = _bnphysicallinbusaccess.Loggers;
                _collection = _bnphysicallinbusaccess.Filters;
            }

            /* members of IBnPhysicalFlexRayBusAccess */
            /******************************************/
            {
                object _parent;
                object _collection;

                _bnphysicalflexraybusaccess = _bnflexraybussystem.PhysicalBusAccesses.Item(0);
                _parent = _bnphysicalflexraybusaccess.Parent;

                _collection = _bnphysicalflexraybusaccess.Monitors;
                _collection = _bnphysicalflexraybusaccess.Loggers;

                IBnFlexRayFilters _filters = _bnphysicalflexraybusaccess.Filters;
                // _bnfilter is taken from the generic access chosen in the IBnPhysicalBusAccess
                // block, so the IBnFilter block works on a filter of that FlexRay access.
                _bnfilter = _bnphysicalbusaccess.Filters.Item(0);
            }

            /* members of IBnFilter */
            /************************/
            {
                BusType _busType;

                _busType = _bnfilter.BusType;

                _busType = default(BusType);
                _bnfilter.GetMonitors(_busType);
                _busType = default(BusType);
                _bnfilter.GetLoggers(_busType);
                _busType = default(BusType);
                _bnfilter.GetReplays(_busType);
            }

            /* members of IBnCANFilter */
            /***************************/
            {
                IBnPhysicalCANBusAccess _parent;
                object _collection;

                /* CAN */
                _bncanfilter = _bnphysicalcanbusaccess.Filters.Item(0);

                // The explicit cast requires the CAN filter's parent to be a physical CAN bus
                // access; any other parent type throws InvalidCastException. The LIN and FlexRay
                // filter blocks check their parents the same way.
                _parent = (IBnPhysicalCANBusAccess)_bncanfilter.Parent;

                _collection = _bncanfilter.Monitors;
                _collection = _bncanfilter.Loggers;
                _collection = _bncanfilter.Replays;
            }

            /* members of IBnLINFilter */
            /***************************/
            {
                IBnPhysicalLINBusAccess _parent;
                object _collection;

                /* LIN */
                _bnlinfilter = _bnphysicallinbusaccess.Filters.Item(0);

                _parent = (IBnPhysicalLINBusAccess)_bnlinfilter.Parent;

                _collection = _bnlinfilter.Monitors;
                _collection = _bnlinfilter.Loggers;
            }

            /* members of IBnFlexRayFilter */
            /*******************************/
            {
                IBnPhysicalFlexRayBusAccess _parent;
                object _collection;

                /* FlexRay */
                _bnflexrayfilter = _bnphysicalflexraybusaccess.Filters.Item(0);

                _parent = (IBnPhysicalFlexRayBusAccess)_bnflexrayfilter.Parent;

                _collection = _bnflexrayfilter.Monitors;
                _collection = _bnflexrayfilter.Loggers;
            }

            /* members of IBnMonitor */
            /*************************/
            {
                // The generic monitor is item 0 of the bus system picked from the platform
                // earlier. It is reached independently of the per-bus monitors fetched through
                // filters below.
                _bnmonitor = _bnbussystem.Monitors.Item(0);
                BusType _eType = _bnmonitor.BusType;
                RunState _runState = _bnmonitor.State;

                // Stop follows Start at once, so the monitor is stopped again before its
                // configuration is used in a later block.
                _bnmonitor.Start();
                _bnmonitor.Stop();

                string sFileName;
                LogFileFormat eLogFileFormat;
                int logFileSection;

                sFileName = "aString";
                eLogFileFormat = LogFileFormat.lffMDF;
                // SaveData and LoadData use the same file name. Save passes the MDF format, and
                // load passes section 0.
                _bnmonitor.SaveData(sFileName, eLogFileFormat);
                sFileName = "aString";
                logFileSection = 0;
                _bnmonitor.LoadData(sFileName, logFileSection);
            }

            /* members of IBnCANMonitor */
            /*****************************/
            {
                IBnCANFilter _filter;

                /* CAN */
                _bncanmonitor = _bncanfilter.Monitors.Item(0);
                _filter = (IBnCANFilter)_bncanmonitor.Parent;
                _canmonitorconfiguration = _bncanmonitor.Configuration;
            }

            /* members of IBnLINMonitor */
            /*****************************/
            {
                IBnLINFilter _filter;
                IBnLINMonitorConfiguration _configuration;

                /* LIN */
                _bnlinmonitor = _bnlinfilter.Monitors.Item(0);
                _filter = (IBnLINFilter)_bnlinmonitor.Parent;
                _configuration = _bnlinmonitor.Configuration;

                // The LIN monitor is removed right after its parent and configuration are read. No
                // later block touches _bnlinmonitor.
                _bnlinmonitor.Remove();
            }

            /* members of IBnFlexRayMonitor */
            /**********************************/
            {
                IBnFlexRayFilter _filter;
                IBnFlexRayMonitorConfiguration _configuration;

                /* FlexRay */
                _bnflexraymonitor = _bnflexrayfilter.Monitors.Item(0);
                _filter = (IBnFlexRayFilter)_bnflexraymonitor.Parent;
                _configuration = _bnflexraymonitor.Configuration;

                _bnflexraymonitor.Remove();
            }

            /* members of IBnMonitorConfiguration */
            /**************************************/
            {
                int _bufferSize;
                BufferMode _bufferMode;

                _bnmonitorconfiguration = _bnmonitor.Configuration;

                // Each value is read and written back unchanged, so the setters run without
                // changing the buffer size or buffer mode.
                _bufferSize = _bnmonitorconfiguration.BufferSize;
                _bnmonitorconfiguration.BufferSize = _bufferSize;

                _bufferMode = _bnmonitorconfiguration.BufferMode;
                _bnmonitorconfiguration.BufferMode = _bufferMode;
            }

            /* members of IBnCANMonitorConfiguration */
            /*********************************************/
            {
                bool _j1939PGNResolving;

                /* CAN */
                _bncanmonitorconfiguration = _canmonitorconfiguration;

                _j1939PGNResolving = _bncanmonitorconfiguration.J1939PGNResolving;
                _bncanmonitorconfiguration.J1939PGNResolving = _j1939PGNResolving;
            }

            /* members of IBnCANMonitor */
            /****************************/
            {
                /* CAN */
                _bncanmonitor.Remove();
            }

            /* members of IBnLogger */
            /************************/
            {
                bool _activated;
                _bnlogger = _bnbussystem.Loggers.Item(0);
                BusType _eType;
                _eType = _bnlogger.BusType;
                _activated = _bnlogger.Activated;
                // Activated is set to true before Start and is not reset after Stop, so the logger
                // stays activated.
                _bnlogger.Activated = true;
                RunState _runState = _bnlogger.State;

                _bnlogger.Start();
                _bnlogger.Stop();
            }

            /* members of IBnCANLogger */
            /***************************/
            {
                IBnCANFilter _filter;
                IBnCANLoggerConfiguration _configuration;

                /* CAN */
                _bncanlogger = _bncanfilter.Loggers.Item(0);

                _filter = (IBnCANFilter)_bncanlogger.Parent;
                _configuration = _bncanlogger.Configuration;

                // The CAN logger is removed here, while the LIN logger is kept until after the
                // logger-configuration block.
                _bncanlogger.Remove();
            }

            /* members of IBnLINLogger */
            /***************************/
            {
                IBnLINFilter _filter;

                /* LIN */
                _bnlinlogger = _bnlinfilter.Loggers.Item(0);

                _filter = (IBnLINFilter)_bnlinlogger.Parent;
                // Stores the LIN logger's configuration in the local declared at the start of
                // SelfTest, so it stays reachable after this block.
                _linloggerconfiguration = _bnlinlogger.Configuration;
            }

            /* members of IBnFlexRayLogger */
            /***************************/
            {
                IBnFlexRayFilter _filter;
                IBnFlexRayLoggerConfiguration _configuration;

                /* FlexRay */
                _bnflexraylogger = _bnflexrayfilter.Loggers.Item(0);

                _filter = (IBnFlexRayFilter)_bnflexraylogger.Parent;
                _configuration = _bnflexraylogger.Configuration;

                _bnflexraylogger.Remove();
            }

            /* members of IBnLoggerConfiguration */
            /*************************************/
            {
                string _logFileFullPath;
                double _duration;
                bool _overwriteMode;

                // Fetches the first LIN logger through the system-wide GetAllLoggers, so a LIN
                // logger must still exist at this point. _bnlinlogger is removed only in the block
                // after this one.
                _bnloggerconfiguration = _bnsystem.GetAllLoggers(BusType.btLIN).Item(0).Configuration;

                _logFileFullPath = _bnloggerconfiguration.LogFileFullPath;
                _bnloggerconfiguration.LogFileFullPath = _logFileFullPath;

                _duration = _bnloggerconfiguration.Duration;
                _bnloggerconfiguration.Duration = _duration;

                _overwriteMode = _bnloggerconfiguration.OverwriteMode;
                _bnloggerconfiguration.OverwriteMode = _overwriteMode;
            }

            /* members of IBnLINLogger */
            /***************************/
            {
                _bnlinlogger.Remove();
            }

            /* members of IBnReplay */
            /************************/
            {
                bool _activated;
                // Takes the first CAN replay found system-wide and renames it before reading its
                // other members.
                _bnreplay = _bnsystem.GetAllReplays(BusType.btCAN).Item(0);
                BusType _eType;
                _bnreplay.Name = "CANReplay";
                _eType = _bnreplay.BusType;
                _activated = _bnreplay.Activated;
                _bnreplay.Activated = true;
                RunState _runState = _bnreplay.State;

                _bnreplay.Start();
                _bnreplay.Stop();
                // BnCANReplayConfiguration's setters throw InvalidOperationException unless their
                // parent replay is stopped and not activated. Resetting Activated after Stop puts
                // the replay back in that state before the replay-configuration block writes its
                // settings.
                _bnreplay.Activated = false;
            }

            /* members of IBnCANReplay */
            /***************************/
            {
                IBnCANFilter _parent;
                IBnCANReplayConfiguration _configuration;

                _bncanreplay = _bncanfilter.Replays.Item(0);
                _parent = (IBnCANFilter)_bncanreplay.Parent;
                _configuration = _bncanreplay.Configuration;

                // _bncanreplay comes from the CAN filter's Replays, while this configuration is
                // taken from the system-wide _bnreplay. The replay-configuration block below works
                // on _bnreplay's configuration.
                _bnreplayconfiguration = _bnreplay.Configuration;
            }

            /* members of IBnReplayConfiguration */
            /*************************************/
            {
                string _logFileFullPath;
                int i;
                double _duration;
                ReplayMode eMode;

                // Every setting is read and written back unchanged, except StartMonitorOnReplay,
                // which is set to true at the end.
                _logFileFullPath = _bnreplayconfiguration.LogFileFullPath;
                _bnreplayconfiguration.LogFileFullPath = _logFileFullPath;

                i = _bnreplayconfiguration.LogFileSection;
                _bnreplayconfiguration.LogFileSection = i;

                i = _bnreplayconfiguration.NumberOfPasses;
                _bnreplayconfiguration.NumberOfPasses = i;

                _duration = _bnreplayconfiguration.Duration;
                _bnreplayconfiguration.Duration = _duration;

                eMode = _bnreplayconfiguration.Mode;
                _bnreplayconfiguration.Mode = eMode;

                _bnreplayconfiguration.StartMonitorOnReplay = true;
            }

            /* members of IBnCANReplay */
            /***************************/
            {
                // The CAN replay fetched through the filter is removed last, after its parent and
                // configuration were read.
                _bncanreplay.Remove();
            }
        }
    }
}
