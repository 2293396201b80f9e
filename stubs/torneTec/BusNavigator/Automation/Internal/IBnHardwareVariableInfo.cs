// Stand-in for IBnHardwareVariableInfo of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnHardwareVariableInfo
    {
    }
}
