using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANReplays.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANReplays.")]
	public interface IBnCANReplaysInternal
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
		IBnCANReplayInternal Item(object Index);

		/// <summary>
		/// Returns an enumerator over the collection.
		/// </summary>
		[Description("Returns an enumerator over the collection.")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// Adds a replay.
		/// </summary>
		/// <param name="Name">Name of the new replay.</param>
		[Description("Adds a replay.")]
		IBnCANReplayInternal Add(string Name);

		/// <summary>
		/// Removes all replays from the collection.
		/// </summary>
		[Description("Removes all replays from the collection.")]
		void Clear();
	}
}
