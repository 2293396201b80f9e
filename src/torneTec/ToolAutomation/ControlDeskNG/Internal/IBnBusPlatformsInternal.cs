using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnBusPlatforms.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnBusPlatforms.")]
	public interface IBnBusPlatformsInternal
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
		IBnBusPlatformInternal Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection of elements.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection of elements.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnSystemInternal Parent { get; }

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }
	}
}
