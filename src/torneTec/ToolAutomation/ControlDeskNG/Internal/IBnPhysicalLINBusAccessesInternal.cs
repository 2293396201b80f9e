using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnPhysicalLINBusAccesses.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnPhysicalLINBusAccesses.")]
	public interface IBnPhysicalLINBusAccessesInternal
	{
		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnLINBusSystemInternal Parent { get; }

		/// <summary>
		/// Checks whether the collection contains the object with the given name or index.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the object.</param>
		[Description("Checks whether the collection contains the object with the given name or index.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets the object with the given name or index.
		/// </summary>
		/// <param name="Index">Name (string) or index (int) of the object.</param>
		[Description("Gets the object with the given name or index.")]
		IBnPhysicalLINBusAccessInternal Item(object Index);

		/// <summary>
		/// Returns an enumerator over the collection.
		/// </summary>
		[Description("Returns an enumerator over the collection.")]
		IEnumerator GetEnumerator();
	}
}
