using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnBusSystems.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnBusSystems.")]
	public interface IBnBusSystemsInternal
	{
		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnBusPlatformInternal Parent { get; }

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }

		/// <summary>
		/// Checks whether the index exists.
		/// </summary>
		/// <param name="Index">Index of the element: an integer or the name of the element.</param>
		[Description("Checks whether the index exists.")]
		bool Contains(object Index);

		/// <summary>
		/// Returns the item from the collection.
		/// </summary>
		/// <param name="Index">Index of the element: an integer or the name of the element.</param>
		[Description("Returns the item from the collection.")]
		object Item(object Index);

		/// <summary>
		/// Returns this collection as enumerator over its bus systems.
		/// </summary>
		[Description("Returns this collection as enumerator over its bus systems.")]
		IEnumerator GetEnumerator();
	}
}
