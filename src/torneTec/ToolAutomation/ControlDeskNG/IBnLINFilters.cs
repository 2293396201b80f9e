using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of LIN filters.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of LIN filters.")]
	public interface IBnLINFilters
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
		/// Checks if the collection contains an element which can be accessed by Index.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the filter.</param>
		[Description("Checks if the collection contains an element which can be accessed by Index.")]
		bool Contains(object Index);

		/// <summary>
		/// Returns a LIN filter object at a specified position or for a specified name.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the filter.</param>
		[Description("Returns a LIN filter object at a specified position or for a specified name.")]
		IBnLINFilter Item(object Index);

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		[Description("Returns an enumerator that can iterate through the collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a filter rule to a LIN bus.
		/// </summary>
		/// <param name="Name">Name of the new filter.</param>
		[Description("Adds a filter rule to a LIN bus.")]
		IBnLINFilter Add(string Name);

		/// <summary>
		/// Clears the collection. All filters are removed.
		/// </summary>
		[Description("Clears the collection. All filters are removed.")]
		void Clear();
	}
}
