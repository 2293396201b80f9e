using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANMonitorConfiguration.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANMonitorConfiguration.")]
	public interface IBnCANMonitorConfigurationInternal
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

		/// <summary>
		/// Gets or sets the J1939 PGN resolve mode.
		/// </summary>
		[Description("Gets or sets the J1939 PGN resolve mode.")]
		bool J1939PGNResolving { get; set; }
	}
}
