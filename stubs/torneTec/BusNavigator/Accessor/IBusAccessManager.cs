// Stand-in for IBusAccessManager of the BusNavigator core's key service (torneTec.BusNavigator.Accessor), which is not available here.
namespace torneTec.BusNavigator.Accessor
{
    public interface IBusAccessManager
    {
        string GetSerializationInfo(object item);

        object GetItem(string serializationInfo);

        object GetItem(string serializationInfo, params object[] priviledged);
    }
}
