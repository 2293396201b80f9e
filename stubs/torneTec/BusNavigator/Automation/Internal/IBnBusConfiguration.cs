// Stand-in for IBnBusConfiguration of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnBusConfiguration
    {
        string Name { get; }

        IBnLoggings Loggings { get; }

        IBnMonitors Monitors { get; }

        IBnMonitoringFilters Filters { get; }

        IBnProcessors Processors { get; }
    }
}
