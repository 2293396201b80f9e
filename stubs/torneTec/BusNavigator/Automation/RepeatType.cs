// Stand-in for RepeatType of the BusNavigator core's object model (torneTec.BusNavigator.Automation), which is not available here.
namespace torneTec.BusNavigator.Automation
{
    public enum RepeatType
    {
        NoRepeat,
        RepeatOnDuration,
        RepeatOnNumberOfPasses
    }
}
