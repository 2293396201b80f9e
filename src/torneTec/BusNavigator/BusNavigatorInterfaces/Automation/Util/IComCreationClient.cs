namespace torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util
{
	/// <summary>
	/// Implement on client side to enable disposal of com instance that is bound to the client's lifetime.
	/// </summary>
	public interface IComCreationClient
	{
		/// <summary>
		/// Informs client, that a COM Instance has been created. Client can hold this interface
		/// to dispose automation object manually.
		/// </summary>
		void COMInstanceCreated(torneTec.ToolAutomation.ControlDeskNG.IBnBusNavigator bnv);
	}
}
