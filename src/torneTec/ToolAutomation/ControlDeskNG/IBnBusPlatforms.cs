using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents the collection of bus platforms of a system.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents the collection of bus platforms of a system.")]
	public interface IBnBusPlatforms
	{
		/// <summary>
		/// Determines if a given item is a member of the collection.
		/// </summary>
		/// <param name="Index">Index of the element: an integer or the name of the element.</param>
		[Description("Determines if a given item is a member of the collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets an element by its index.
		/// </summary>
		/// <param name="Index">Index of the element: an integer or the name of the element.</param>
		[Description("Gets an element by its index.")]
		IBnBusPlatform Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection of elements.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection of elements.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnSystem Parent { get; }

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }
	}
}
