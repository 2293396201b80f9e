// Stand-in for IBnController of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnController
    {
        string Name { get; }

        object Parent { get; }

        IBnLoggings Loggings { get; }

        IBnMonitors Monitors { get; }

        IBnReplays Replays { get; }

        IBnMonitoringFilters Filters { get; }
    }
}
