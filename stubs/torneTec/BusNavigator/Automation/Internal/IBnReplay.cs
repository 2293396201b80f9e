// Stand-in for IBnReplay of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnReplay
    {
        string Name { get; set; }

        ProtocolType ProtocolType { get; }

        string LogFileFullPath { get; set; }

        int NumberOfPasses { get; set; }

        double Duration { get; set; }

        RepeatType RepeatType { get; set; }

        int ActiveSection { get; set; }

        bool IsReplayRunning { get; set; }

        bool Active { get; set; }

        bool StartMonitoringOnReplay { get; set; }
    }
}
