// Stand-in for IBnHardwares of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnHardwares
    {
        int Count { get; }

        IEnumerator GetEnumerator();

        IBnHardware Item(object item);
    }
}
