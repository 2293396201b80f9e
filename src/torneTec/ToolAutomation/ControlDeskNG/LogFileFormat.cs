using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Format of a log file.
	/// </summary>
	[ComVisible(true)]
	[Description("Format of a log file.")]
	public enum LogFileFormat
	{
		/// <summary>ASCII text.</summary>
		lffASCII,

		/// <summary>MDF.</summary>
		lffMDF,

		/// <summary>ACG binary.</summary>
		lffACGBinary,

		/// <summary>PDL.</summary>
		lffPDL
	}
}
