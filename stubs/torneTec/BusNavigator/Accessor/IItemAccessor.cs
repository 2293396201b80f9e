// Stand-in for IItemAccessor of the BusNavigator core's key service (torneTec.BusNavigator.Accessor), which is not available here.
namespace torneTec.BusNavigator.Accessor
{
    public interface IItemAccessor
    {
    }
}
