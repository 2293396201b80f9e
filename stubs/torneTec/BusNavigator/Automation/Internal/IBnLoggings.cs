// Stand-in for IBnLoggings of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnLoggings
    {
        IBnLogging Add(ProtocolType protocolType);

        void Clear();

        int Count { get; }

        IEnumerator GetEnumerator();

        IBnLogging Item(object item);

        void Remove(IBnLogging item);
    }
}
