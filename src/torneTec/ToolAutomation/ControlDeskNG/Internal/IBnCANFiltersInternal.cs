using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANFilters.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANFilters.")]
	public interface IBnCANFiltersInternal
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
		IBnCANFilterInternal Item(object Index);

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
		IBnCANFilterInternal Add(string Name);

		/// <summary>
		/// Removes all filters from the collection.
		/// </summary>
		[Description("Removes all filters from the collection.")]
		void Clear();
	}
}
