/*
 * Test implementation of IBnHardware for one bus type. The constructor builds loggings, monitors,
 * controllers and filters with this object as parent, the given count and that bus type, and then
 * stores the type. VariableInfo and MonitoringHostServiceId throw NotSupportedException on both
 * get and set, and the other properties are plain settable values.
 */
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using System;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
  public class BnHardware : IBnHardware, IIdentity
  {

    /// <summary>
    /// Created from a new GUID for each instance and exposed read-only through ID.
    /// </summary>
    private readonly string _id = Guid.NewGuid().ToString();

    public BnHardware(object parent, string name, int count, torneTec.BusNavigator.Automation.BusType busType)
    {
      this.Parent = parent;
      this.Name = name;
      // Instances start valid, and UniqueObjectIdentifier stays null until assigned.
      this.IsValid = true;
      this.Loggings = new BnLoggings(this, count, busType);
      this.Monitors = new BnMonitors(this, count, busType);
      this.Controllers = new BnControllers(this, count, busType);
      this.Filters = new BnMonitoringFilters(this, count, busType);
      this.BusType = busType;
    }

    #region IBnHardware Members

    public string Name { get; set; }

    public IBnHardwareVariableInfo VariableInfo
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public int MonitoringHostServiceId
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public object Parent { get; set; }

    #endregion

    #region IBnLoggingSource Members

    public IBnLoggings Loggings { get; set; }
    public IBnMonitors Monitors { get; set; }
    public IBnMonitoringFilters Filters { get; set; }
    public torneTec.BusNavigator.Automation.BusType BusType { get; set; }

    #endregion

    #region IBnReplaySource Members


    public IBnControllers Controllers { get; set; }

    #endregion

    #region IBnObject Members

    public string ID
    {
      get { return _id; }
    }

    public bool IsValid { get; set; }
    public string UniqueObjectIdentifier { get; set; }

    #endregion
  }
}
