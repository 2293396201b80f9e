using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANLoggerConfiguration.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANLoggerConfiguration.")]
	public interface IBnCANLoggerConfigurationInternal
	{
		/// <summary>
		/// Gets or sets the full file path name of the logfile.
		/// </summary>
		[Description("Gets or sets the full file path name of the logfile.")]
		string LogFileFullPath { get; set; }

		/// <summary>
		/// Gets or sets the logging duration in seconds after which logging stops automatically.
		/// </summary>
		[Description("Gets or sets the logging duration in seconds after which logging stops automatically.")]
		double Duration { get; set; }

		/// <summary>
		/// Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).
		/// </summary>
		[Description("Gets or sets whether to overwrite existing log files or to append data (if supported by the selected log file format).")]
		bool OverwriteMode { get; set; }
	}
}
