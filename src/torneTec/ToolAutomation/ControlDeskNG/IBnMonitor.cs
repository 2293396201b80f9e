using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single monitor.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single monitor.")]
	public interface IBnMonitor
	{
		/// <summary>
		/// Gets or sets the name of the object.
		/// </summary>
		[Description("Gets or sets the name of the object.")]
		string Name { get; set; }

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Description("Gets the parent object.")]
		object Parent { get; }

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Description("Gets the type of a bus system.")]
		BusType BusType { get; }

		/// <summary>
		/// Gets current run state (Running, Stopped).
		/// </summary>
		[Description("Gets current run state (Running, Stopped).")]
		RunState State { get; }

		/// <summary>
		/// Gets the configuration object.
		/// </summary>
		[Description("Gets the configuration object.")]
		IBnMonitorConfiguration Configuration { get; }

		/// <summary>
		/// Removes this monitor from the collection of monitors (IBnMonitors).
		/// </summary>
		[Description("Removes this monitor from the collection of monitors (IBnMonitors).")]
		void Remove();

		/// <summary>
		/// Triggers a recording of the monitoring session.
		/// </summary>
		[Description("Triggers a recording of the monitoring session.")]
		void Start();

		/// <summary>
		/// Stops the recording of the monitoring session.
		/// </summary>
		[Description("Stops the recording of the monitoring session.")]
		void Stop();

		/// <summary>
		/// Saves the recorded monitoring data to the indicated file.
		/// </summary>
		/// <param name="LogFileFullPath">Full path of the file.</param>
		/// <param name="LogFileFormat">Format of the file.</param>
		[Description("Saves the recorded monitoring data to the indicated file.")]
		void SaveData(string LogFileFullPath, LogFileFormat LogFileFormat);

		/// <summary>
		/// Loads the monitoring data from the indicated file.
		/// </summary>
		/// <param name="LogFileFullPath">Full path of the file.</param>
		/// <param name="LogFileSection">Section of the file (0 = complete file).</param>
		[Description("Loads the monitoring data from the indicated file.")]
		void LoadData(string LogFileFullPath, int LogFileSection);
	}
}
