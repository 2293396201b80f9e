// Stand-in for IBnHardware of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnHardware
    {
        string Name { get; }

        BusType BusType { get; }

        IBnLoggings Loggings { get; }

        IBnMonitors Monitors { get; }

        IBnMonitoringFilters Filters { get; }

        IBnControllers Controllers { get; }
    }
}
