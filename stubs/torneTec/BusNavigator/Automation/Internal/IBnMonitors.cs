// Stand-in for IBnMonitors of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnMonitors
    {
        IBnMonitor Add(ProtocolType protocolType);

        void Clear();

        int Count { get; }

        IEnumerator GetEnumerator();

        IBnMonitor Item(object item);

        void Remove(IBnMonitor item);
    }
}
