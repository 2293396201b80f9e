using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents the configuration of a CAN replay.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents the configuration of a CAN replay.")]
	public interface IBnCANReplayConfiguration
	{
		/// <summary>
		/// Gets or sets the full file path name of the logfile.
		/// </summary>
		[Description("Gets or sets the full file path name of the logfile.")]
		string LogFileFullPath { get; set; }

		/// <summary>
		/// Gets or sets the zero based index of the logfile section used for replay.
		/// </summary>
		[Description("Gets or sets the zero based index of the logfile section used for replay.")]
		int LogFileSection { get; set; }

		/// <summary>
		/// Gets or sets the number of times to replay the selected log file.
		/// </summary>
		[Description("Gets or sets the number of times to replay the selected log file.")]
		int NumberOfPasses { get; set; }

		/// <summary>
		/// Gets or sets the replay duration in seconds after which replay stops automatically.
		/// </summary>
		[Description("Gets or sets the replay duration in seconds after which replay stops automatically.")]
		double Duration { get; set; }

		/// <summary>
		/// Gets or sets whether to stop replay automatically (according to duration or number of passes).
		/// </summary>
		[Description("Gets or sets whether to stop replay automatically (according to duration or number of passes).")]
		ReplayMode Mode { get; set; }

		/// <summary>
		/// Gets or sets whether to start/stop a related monitor with the replay Start() and Stop() calls.
		/// </summary>
		[Description("Gets or sets whether to start/stop a related monitor with the replay Start() and Stop() calls.")]
		bool StartMonitorOnReplay { get; set; }
	}
}
