using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Buffer mode of a monitor.
	/// </summary>
	[ComVisible(true)]
	[Description("Buffer mode of a monitor.")]
	public enum BufferMode
	{
		/// <summary>The buffer stops filling when it is full.</summary>
		FixedBuffer,

		/// <summary>The buffer overwrites its oldest entries when it is full.</summary>
		RingBuffer
	}
}
