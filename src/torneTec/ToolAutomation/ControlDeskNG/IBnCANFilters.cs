using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of CAN filters.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of CAN filters.")]
	public interface IBnCANFilters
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
		/// Returns if a BnCANFilter object for the given index or name is present in the collection.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the filter.</param>
		[Description("Returns if a BnCANFilter object for the given index or name is present in the collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets the BnCANFilter object for the given index or name.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the filter.</param>
		[Description("Gets the BnCANFilter object for the given index or name.")]
		IBnCANFilter Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Add a filter using default configuration. Overload that sets also the name.
		/// </summary>
		/// <param name="Name">Name of the new filter.</param>
		[Description("Add a filter using default configuration. Overload that sets also the name.")]
		IBnCANFilter Add(string Name);

		/// <summary>
		/// Removes all filters from the collection.
		/// </summary>
		[Description("Removes all filters from the collection.")]
		void Clear();
	}
}
