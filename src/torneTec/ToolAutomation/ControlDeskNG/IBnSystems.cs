using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents the collection of the loaded Bus Navigator systems.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents the collection of the loaded Bus Navigator systems.")]
	public interface IBnSystems
	{
		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnBusNavigator Parent { get; }

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }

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
		IBnSystem Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection of elements.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection of elements.")]
		IEnumerator GetEnumerator();
	}
}
