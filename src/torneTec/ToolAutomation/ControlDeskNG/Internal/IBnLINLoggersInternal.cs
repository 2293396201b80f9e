using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnLINLoggers.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnLINLoggers.")]
	public interface IBnLINLoggersInternal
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
		/// Checks whether element with given index exists or not in Collection.
		/// </summary>
		/// <param name="Index">Zero based index or name of the element.</param>
		[Description("Checks whether element with given index exists or not in Collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Returns the element from the collection based on the given index.
		/// </summary>
		/// <param name="Index">Zero based index or name of the element.</param>
		[Description("Returns the element from the collection based on the given index.")]
		IBnLINLoggerInternal Item(object Index);

		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		[Description("Returns an enumerator that can iterate through a collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a new BnLINLogger object to the collection using the defined name.
		/// </summary>
		/// <param name="Name">Sets the name of the element.</param>
		[Description("Adds a new BnLINLogger object to the collection using the defined name.")]
		IBnLINLoggerInternal Add(string Name);

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		[Description("Removes all elements from the collection.")]
		void Clear();
	}
}
