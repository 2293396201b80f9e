using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of LIN monitors.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of LIN monitors.")]
	public interface IBnLINMonitors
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
		/// Gets item by index or name.
		/// </summary>
		/// <param name="Index">The index of the element, supported types are string and integer.</param>
		[Description("Gets item by index or name.")]
		IBnLINMonitor Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection of elements.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection of elements.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a new item with name.
		/// </summary>
		/// <param name="Name">Name of the new item.</param>
		[Description("Adds a new item with name.")]
		IBnLINMonitor Add(string Name);

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		[Description("Removes all items from the collection.")]
		void Clear();
	}
}
