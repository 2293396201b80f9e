/*
 * Exercises the bus automation API against the first system it finds. It saves data from the first
 * monitor in several formats and file names, including a null and an empty path whose exceptions
 * are caught and dropped. It then gathers the names of monitors, loggers, replays and filters for
 * all bus types and again for CAN. All calls from the first lookup to the bus system cast run
 * inside an outer try whose catch rethrows, so a failure there reaches the caller unchanged.
 */
using System;
using System.Collections.Generic;


namespace Test
{
  public class TestCalls
  {
    public static void SelfTest(torneTec.ToolAutomation.ControlDeskNG.IBnBusNavigator bnv)
    {
      try
      {
        // Item(0) takes the first system, and the rest of the test relies on Systems holding at
        // least one entry.
        torneTec.ToolAutomation.ControlDeskNG.IBnSystem system = bnv.Systems.Item(0);

        torneTec.ToolAutomation.ControlDeskNG.IBnMonitor monitor = system.GetAllMonitors(torneTec.ToolAutomation.ControlDeskNG.BusType.btALL).Item(0);
        // Tries a null path with the ASCII format; any exception is caught and discarded so the
        // later calls still run.
        try
        {
          monitor.SaveData(null, torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffASCII);
        }
        catch (Exception)
        {

        }

        // Tries an empty path with the MDF format, guarded in the same way.
        try
        {
          monitor.SaveData("", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffMDF);
        }
        catch (Exception)
        {

        }

        // These calls pair file extensions with formats they do not match and are not guarded, so
        // if SaveData rejects any pairing the exception goes straight to the outer catch.
        monitor.SaveData(@"d:\temp\logfile.xyz", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffASCII);
        monitor.SaveData(@"d:\temp\logfile.xyz", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffACGBinary);
        monitor.SaveData(@"d:\temp\logfile.xyz", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffPDL);
        
        monitor.SaveData(@"d:\temp\logfile.csv", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffASCII);
        monitor.SaveData(@"d:\temp\logfile.csv", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffACGBinary);
        monitor.SaveData(@"d:\temp\logfile.asc", torneTec.ToolAutomation.ControlDeskNG.LogFileFormat.lffPDL);

        // Collects the Name of each monitor, logger, replay and filter under btALL, then of the
        // loggers, replays and filters under btCAN.
        List<string> names = new List<string>();
        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnMonitor item in system.GetAllMonitors(torneTec.ToolAutomation.ControlDeskNG.BusType.btALL))
        {
          names.Add(item.Name);
        }
        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnLogger item in system.GetAllLoggers(torneTec.ToolAutomation.ControlDeskNG.BusType.btALL))
        {
          names.Add(item.Name);
        }
        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnReplay item in system.GetAllReplays(torneTec.ToolAutomation.ControlDeskNG.BusType.btALL))
        {
          names.Add(item.Name);
        }
        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnFilter item in system.GetAllFilters(torneTec.ToolAutomation.ControlDeskNG.BusType.btALL))
        {
          names.Add(item.Name);
        }

        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnLogger item in system.GetAllLoggers(torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN))
        {
          names.Add(item.Name);
        }
        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnReplay item in system.GetAllReplays(torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN))
        {
          names.Add(item.Name);
        }
        foreach (torneTec.ToolAutomation.ControlDeskNG.IBnFilter item in system.GetAllFilters(torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN))
        {
          names.Add(item.Name);
        }

        // Walks system, bus platform and bus system, taking index 0 at each level, and casts to
        // IBnBusSystem; an empty collection or a failed cast lands in the outer catch.
        torneTec.ToolAutomation.ControlDeskNG.IBnBusSystem busSystem = (torneTec.ToolAutomation.ControlDeskNG.IBnBusSystem)bnv.Systems.Item(0).BusPlatforms.Item(0).BusSystems.Item(0);
      }
      catch (Exception)
      {
        // A bare throw rethrows the caught exception with its original stack trace.
        throw;
      }

      // Enumerates the CAN systems through GetSystems, outside the try block.
      foreach (torneTec.ToolAutomation.ControlDeskNG.IBnSystem item in bnv.GetSystems(torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN))
      {
      }
    }
  }
}
