using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of filters.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of filters.")]
	public interface IBnFilters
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
		/// Checks whether the collection contains the filter with the given name or index.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the filter.</param>
		[Description("Checks whether the collection contains the filter with the given name or index.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets the entry specified by Index from the collection.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the filter.</param>
		[Description("Gets the entry specified by Index from the collection.")]
		IBnFilter Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		[Description("Returns an enumerator that iterates through a collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a new filter for the given bus type with the given name to the collection.
		/// </summary>
		/// <param name="BusType">Type of the bus of the new filter.</param>
		/// <param name="Name">Name of the new filter.</param>
		[Description("Adds a new filter for the given bus type with the given name to the collection.")]
		IBnFilter Add(BusType BusType, string Name);

		/// <summary>
		/// Removes all filters from the collection.
		/// </summary>
		[Description("Removes all filters from the collection.")]
		void Clear();
	}
}
