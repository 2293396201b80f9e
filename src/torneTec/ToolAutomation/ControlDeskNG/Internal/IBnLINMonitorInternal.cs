using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnLINMonitor.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnLINMonitor.")]
	public interface IBnLINMonitorInternal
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
		IBnLINMonitorConfigurationInternal Configuration { get; }

		/// <summary>
		/// Removes this monitor from its collection.
		/// </summary>
		[Description("Removes this monitor from its collection.")]
		void Remove();

		/// <summary>
		/// Starts the monitoring.
		/// </summary>
		[Description("Starts the monitoring.")]
		void Start();

		/// <summary>
		/// Stops the monitoring.
		/// </summary>
		[Description("Stops the monitoring.")]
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
