// Stand-in for ProtocolType of the BusNavigator core's object model (torneTec.BusNavigator.Automation), which is not available here.
namespace torneTec.BusNavigator.Automation
{
    public enum ProtocolType
    {
        CAN,
        LIN,
        FlexRay,
        J1939,
        J1587
    }
}
