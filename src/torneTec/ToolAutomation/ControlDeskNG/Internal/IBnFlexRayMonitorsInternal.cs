using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnFlexRayMonitors.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnFlexRayMonitors.")]
	public interface IBnFlexRayMonitorsInternal
	{
		/// <summary>
		/// Adds a new monitor item.
		/// </summary>
		/// <param name="Name">A name for the element.</param>
		[Description("Adds a new monitor item.")]
		IBnFlexRayMonitorInternal Add(string Name);

		/// <summary>
		/// Removes all monitor items.
		/// </summary>
		[Description("Removes all monitor items.")]
		void Clear();

		/// <summary>
		/// Determines if a given item is a member of the collection.
		/// </summary>
		/// <param name="Index">The index of the element, supported types are string and integer.</param>
		[Description("Determines if a given item is a member of the collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets an element by its index.
		/// </summary>
		/// <param name="Index">The index of the element, supported types are string and integer.</param>
		[Description("Gets an element by its index.")]
		IBnFlexRayMonitorInternal Item(object Index);

		/// <summary>
		/// Returns an enumerator that iterates through the collection of elements.
		/// </summary>
		[Description("Returns an enumerator that iterates through the collection of elements.")]
		IEnumerator GetEnumerator();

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
	}
}
