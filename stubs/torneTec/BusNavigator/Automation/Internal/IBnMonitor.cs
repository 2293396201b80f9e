// Stand-in for IBnMonitor of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnMonitor
    {
        string Name { get; set; }

        ProtocolType ProtocolType { get; }

        bool IsMonitoring { get; set; }

        IBnHostMonitoringOptions HostMonitoringOptions { get; }

        void LoadMonitoringData(string LogFileFullPath, int SectionIndex);

        void SaveMonitoringData(string LogFileFullPath);
    }
}
