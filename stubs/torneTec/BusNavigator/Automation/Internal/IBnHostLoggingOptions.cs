// Stand-in for IBnHostLoggingOptions of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnHostLoggingOptions
    {
        double Duration { get; set; }

        string LogFileFullPath { get; set; }

        bool OverwriteEnabled { get; set; }
    }
}
