using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of monitors.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of monitors.")]
	public interface IBnMonitors
	{
		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		object Parent { get; }

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }

		/// <summary>
		/// Determines if a given item is a member of the collection.
		/// </summary>
		/// <param name="Index">The index of the element, supported types are string and integer.</param>
		[Description("Determines if a given item is a member of the collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets an element by its index or name.
		/// </summary>
		/// <param name="Index">The index of the element, supported types are string and integer.</param>
		[Description("Gets an element by its index or name.")]
		IBnMonitor Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection of elements.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection of elements.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a new monitor of the given bus type.
		/// </summary>
		/// <param name="BusType">Bus type of the new monitor.</param>
		/// <param name="Name">Name of the new monitor.</param>
		[Description("Adds a new monitor of the given bus type.")]
		IBnMonitor Add(BusType BusType, string Name);

		/// <summary>
		/// Removes all monitors from the collection.
		/// </summary>
		[Description("Removes all monitors from the collection.")]
		void Clear();
	}
}
