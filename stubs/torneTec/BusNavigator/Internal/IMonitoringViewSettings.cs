// Stand-in for IMonitoringViewSettings of the BusNavigator core's object model (torneTec.BusNavigator.Internal), which is not available here.
namespace torneTec.BusNavigator.Internal
{
    public interface IMonitoringViewSettings
    {
    }
}
