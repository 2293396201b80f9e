// Stand-in for IBnHostMonitoringOptions of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnHostMonitoringOptions
    {
        RingBufferMode RingBufferMode { get; set; }

        double RingBufferSize { get; set; }

        bool UseJ1939PGNResolving { get; set; }

        int UpdateRate { get; set; }
    }
}
