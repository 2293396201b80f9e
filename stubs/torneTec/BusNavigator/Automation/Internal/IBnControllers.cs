// Stand-in for IBnControllers of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnControllers
    {
        int Count { get; }

        IEnumerator GetEnumerator();

        IBnController Item(object item);
    }
}
