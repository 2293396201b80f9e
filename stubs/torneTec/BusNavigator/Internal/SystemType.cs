// Stand-in for SystemType of the BusNavigator core's object model (torneTec.BusNavigator.Internal), which is not available here.
namespace torneTec.BusNavigator.Internal
{
    public enum SystemType
    {
    }
}
