using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of CAN physical bus accesses.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of CAN physical bus accesses.")]
	public interface IBnPhysicalCANBusAccesses
	{
		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		IBnCANBusSystem Parent { get; }

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Description("Gets the number of elements in the collection.")]
		int Count { get; }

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
		IBnPhysicalCANBusAccess Item(object Index);

		/// <summary>
		/// Returns an enumerator over the collection.
		/// </summary>
		[Description("Returns an enumerator over the collection.")]
		IEnumerator GetEnumerator();
	}
}
