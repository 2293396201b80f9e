using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Run state of a monitor, logger or replay.
	/// </summary>
	[ComVisible(true)]
	[Description("Run state of a monitor, logger or replay.")]
	public enum RunState
	{
		/// <summary>Stopped.</summary>
		Stopped,

		/// <summary>Running.</summary>
		Running
	}
}
