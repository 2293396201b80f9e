using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a collection of loggers.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a collection of loggers.")]
	public interface IBnLoggers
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
		/// Returns the element by its zero based index or its name.
		/// </summary>
		/// <param name="Index">Zero based index or name of the element.</param>
		[Description("Returns the element by its zero based index or its name.")]
		IBnLogger Item(object Index);

		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		[Description("Returns an enumerator that can iterate through a collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a new logger of the given bus type with the given name to the collection.
		/// </summary>
		/// <param name="BusType">Bus type of the new logger.</param>
		/// <param name="Name">Name of the new logger.</param>
		[Description("Adds a new logger of the given bus type with the given name to the collection.")]
		IBnLogger Add(BusType BusType, string Name);

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		[Description("Removes all elements from the collection.")]
		void Clear();
	}
}
