// Stand-in for IBnProcessors of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnProcessors
    {
        int Count { get; }

        IEnumerator GetEnumerator();

        IBnProcessor Item(object item);
    }
}
