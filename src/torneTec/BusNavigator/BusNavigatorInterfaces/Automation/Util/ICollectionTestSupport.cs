namespace torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util
{
    /// <summary>
    /// Hooks for tests and debugging; neither method belongs in normal collection use.
    /// </summary>
    public interface ICollectionTestSupport
    {
		/// <summary>
		/// Reverse collections order for testing purpose; asserts that nothing depends on the order.
		/// </summary>
		void ReverseOrder();

		/// <summary>
		/// Clears collection and all items in collection, recursively. Used for debugging purpose to avoid memory leaks.
		/// </summary>
		void DeepClear();
    }
}
