// Stand-in for IBnMonitoringFilter of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnMonitoringFilter
    {
        string Name { get; set; }

        IBnLoggings Loggings { get; }

        IBnMonitors Monitors { get; }

        IBnReplays Replays { get; }

        ProtocolType ProtocolType { get; }
    }
}
