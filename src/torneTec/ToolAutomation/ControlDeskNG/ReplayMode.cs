using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Repeat mode of a replay.
	/// </summary>
	[ComVisible(true)]
	[Description("Repeat mode of a replay.")]
	public enum ReplayMode
	{
		/// <summary>The log file is replayed once.</summary>
		rmNoRepeat,

		/// <summary>The log file is replayed repeatedly for the given duration.</summary>
		rmDuration,

		/// <summary>The log file is replayed the given number of passes.</summary>
		rmNOP
	}
}
