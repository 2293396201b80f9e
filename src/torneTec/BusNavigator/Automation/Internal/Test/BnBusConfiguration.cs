/*
 * Test implementation of IBnBusConfiguration whose constructor builds child collections of
 * loggings, monitors, processors and filters, each given this object as parent and the same count.
 * Only the name, parent, platform, validity, identifiers and those collections hold data. Every
 * other member throws NotSupportedException, so code using this class must stay within that
 * subset. The ID is a fresh GUID string per instance and stays fixed for its lifetime.
 */
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using System;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
  public class BnBusConfiguration : IBnBusConfiguration, IIdentity
  {

    /// <summary>
    /// Set once per instance from a new GUID in string form, so ID differs between configurations
    /// and never changes.
    /// </summary>
    private readonly string _id = Guid.NewGuid().ToString();

    /// <summary>
    /// count sizes every child collection. IsValid starts true, while Platform and
    /// UniqueObjectIdentifier stay null until a caller assigns them.
    /// </summary>
    public BnBusConfiguration(object parent, string name, int count)
    {
      this.Parent = parent;
      this.Name = name;
      this.IsValid = true;
      this.Loggings = new BnLoggings(this, count);
      this.Monitors = new BnMonitors(this, count);
      this.Processors = new BnProcessors(this, count);
      // Unlike the other collections, the filters are created for three bus types at once: CAN,
      // FlexRay and LIN.
      this.Filters = new BnMonitoringFilters(this, count, BusType.CAN, BusType.FlexRay, BusType.LIN);
    }

    #region IBnBusConfiguration Members

    /// <summary>
    /// The method throws before assigning any out parameter, so callers never receive version
    /// numbers from it.
    /// </summary>
    public bool GetRTICANMMVersion(out short major, out short minor, out short subminor, out short patch)
    {
      throw new NotSupportedException();
    }

    public bool GetRTILINMMVersion(out short major, out short minor, out short subminor, out short patch)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// New items cannot be created through this object; only the collections built in the
    /// constructor exist, unless a caller replaces Monitors or Filters through their public
    /// setters.
    /// </summary>
    public IBnMonitor AddMonitor(ProtocolType protocolType)
    {
      throw new NotSupportedException();
    }

    public IBnLogging AddLogging(ProtocolType protocolType)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region IBnNamedObject Members

    /// <summary>
    /// The private setter means the name can only come from the constructor.
    /// </summary>
    public string Name { get; private set; }

    #endregion

    #region IBnConfigRecordEditor Members

    /// <summary>
    /// Both the getter and the setter throw, so even reading this property fails.
    /// </summary>
    public string LayoutConfiguration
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

    #endregion

    #region IBnPlatformProvider Members

    public string PlatformName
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

    #endregion

    #region IBnPluginInformation Members

    public string GlobalMonitorRegistryPath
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

    public torneTec.BusNavigator.Internal.SystemType SystemType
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

    /// <summary>
    /// Loggings and Processors have private setters, while Monitors and Filters can be replaced
    /// after construction.
    /// </summary>
    public IBnLoggings Loggings { get; private set; }
    public string Description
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
    public IBnMonitors Monitors { get; set; }
    public IBnMonitoringFilters Filters { get; set; }

    #endregion

    #region IBnObject Members
    /// <summary>
    /// Parent holds the object passed to the constructor. Platform is never set here and stays null
    /// until assigned.
    /// </summary>
    public object Parent{get; set; }
    public object Platform { get; set; }
    public IBnProcessors Processors { get; private set; }
    public IBnGateways Gateways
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
    public IBnMonitoringFilter AddFilter(ProtocolType protocolType)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region IBnMaintenance Members

    /// <summary>
    /// Every start and stop call for CAN and LIN monitoring and for CAN replay throws.
    /// </summary>
    public void StartCANMonitoring()
    {
      throw new NotSupportedException();
    }

    public void StopCANMonitoring()
    {
      throw new NotSupportedException();
    }

    public void StartCANReplay()
    {
      throw new NotSupportedException();
    }

    public void StopCANReplay()
    {
      throw new NotSupportedException();
    }

    public void StartLINMonitoring()
    {
      throw new NotSupportedException();
    }

    public void StopLINMonitoring()
    {
      throw new NotSupportedException();
    }

    #endregion

    #region IBnPersistableObject Members

    public string Author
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

    #endregion

    #region IBnObject Members

    /// <summary>
    /// Returns the GUID string fixed at construction; there is no setter.
    /// </summary>
    public string ID
    {
      get { return _id; }
    }

    /// <summary>
    /// IsValid starts true but can be written; UniqueObjectIdentifier starts null.
    /// </summary>
    public bool IsValid { get; set; }
    public string UniqueObjectIdentifier { get; set; }

    #endregion
  }
}
