using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnFlexRayLoggers.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnFlexRayLoggers.")]
	public interface IBnFlexRayLoggersInternal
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
		/// Tests if the given object is a member of the collection.
		/// </summary>
		/// <param name="Index">Zero based index or name of the element.</param>
		[Description("Tests if the given object is a member of the collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets the item of the collection.
		/// </summary>
		/// <param name="Index">Zero based index or name of the element.</param>
		[Description("Gets the item of the collection.")]
		IBnFlexRayLoggerInternal Item(object Index);

		/// <summary>
		/// Gets Enumerator of the collection.
		/// </summary>
		[Description("Gets Enumerator of the collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a new logger with the given name to the collection.
		/// </summary>
		/// <param name="Name">Name of the new logger.</param>
		[Description("Adds a new logger with the given name to the collection.")]
		IBnFlexRayLoggerInternal Add(string Name);

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		[Description("Removes all items from the collection.")]
		void Clear();
	}
}
