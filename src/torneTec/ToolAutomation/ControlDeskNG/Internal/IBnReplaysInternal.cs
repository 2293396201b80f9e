using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnReplays.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnReplays.")]
	public interface IBnReplaysInternal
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
		/// Returns if a replay for the given index or name is present in the collection.
		/// </summary>
		/// <param name="Index">Position (int) or name (string) of the replay.</param>
		[Description("Returns if a replay for the given index or name is present in the collection.")]
		bool Contains(object Index);

		/// <summary>
		/// Gets a replay by its position (int) or name (string).
		/// </summary>
		/// <param name="Index">Position (int) or name (string) of the replay.</param>
		[Description("Gets a replay by its position (int) or name (string).")]
		IBnReplayInternal Item(object Index);

		/// <summary>
		/// Returns an enumerator over the collection.
		/// </summary>
		[Description("Returns an enumerator over the collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a replay.
		/// </summary>
		/// <param name="BusType">Type of the bus.</param>
		/// <param name="Name">Name of the new replay.</param>
		[Description("Adds a replay.")]
		IBnReplayInternal Add(BusType BusType, string Name);

		/// <summary>
		/// Removes all replays from the collection.
		/// </summary>
		[Description("Removes all replays from the collection.")]
		void Clear();
	}
}
