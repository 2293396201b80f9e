using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: Interface for add, remove and clear methods.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: Interface for add, remove and clear methods.")]
	public interface IBnCollectionClearRemoveInternal
	{
		/// <summary>
		/// Remove specified item from the collection.
		/// </summary>
		/// <param name="Item">Specify the remove item.</param>
		[Description("Remove specified item from the collection.")]
		void Remove(object Item);

		/// <summary>
		/// Clear the complete collection.
		/// </summary>
		[Description("Clear the complete collection.")]
		void Clear();
	}
}
