// Stand-in for IBnLogging of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnLogging
    {
        string Name { get; set; }

        ProtocolType ProtocolType { get; }

        bool IsLoggingRunning { get; set; }

        bool Enabled { get; set; }

        IBnHostLoggingOptions HostLoggingOptions { get; }
    }
}
