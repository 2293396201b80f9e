// Stand-in for IBnMonitoringFilters of the BusNavigator core's object model (torneTec.BusNavigator.Automation.Internal), which is not available here.
using System.Collections;

namespace torneTec.BusNavigator.Automation.Internal
{
    public interface IBnMonitoringFilters
    {
        IBnMonitoringFilter Add(ProtocolType protocolType);

        void Clear();

        int Count { get; }

        IEnumerator GetEnumerator();

        IBnMonitoringFilter Item(object item);

        void Remove(IBnMonitoringFilter item);
    }
}
