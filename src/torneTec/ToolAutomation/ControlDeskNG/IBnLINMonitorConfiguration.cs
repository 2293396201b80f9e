using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents the configuration of a LIN monitor.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents the configuration of a LIN monitor.")]
	public interface IBnLINMonitorConfiguration
	{
		/// <summary>
		/// Gets or sets the number of buffered frames.
		/// </summary>
		[Description("Gets or sets the number of buffered frames.")]
		int BufferSize { get; set; }

		/// <summary>
		/// Gets or sets buffer mode. Fixed Buffer: Stop enqueue when full. RingBuffer: overwrite starting with oldest data.
		/// </summary>
		[Description("Gets or sets buffer mode. Fixed Buffer: Stop enqueue when full. RingBuffer: overwrite starting with oldest data.")]
		BufferMode BufferMode { get; set; }

		/// <summary>
		/// Gets or sets monitoring data refresh time in milliseconds.
		/// </summary>
		[Description("Gets or sets monitoring data refresh time in milliseconds.")]
		int UpdateRate { get; set; }
	}
}
