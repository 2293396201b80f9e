/*
 * Gives an object a read-only identifier and a settable validity flag.
 */
namespace torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util
{
    internal interface IIdentity
    {
		string ID { get; }

		bool IsValid { get; set; }
    }
}
