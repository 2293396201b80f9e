// Stand-in for IBnReplays of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnReplays
    {
        IBnReplay Add(ProtocolType protocolType);

        void Clear();

        int Count { get; }

        IEnumerator GetEnumerator();

        IBnReplay Item(object item);

        void Remove(IBnReplay item);
    }
}
