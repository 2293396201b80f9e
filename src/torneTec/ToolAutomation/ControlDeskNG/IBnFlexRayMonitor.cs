using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single FlexRay monitor.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single FlexRay monitor.")]
	public interface IBnFlexRayMonitor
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
		IBnFlexRayMonitorConfiguration Configuration { get; }

		/// <summary>
		/// Removes this monitor from a monitor collection.
		/// </summary>
		[Description("Removes this monitor from a monitor collection.")]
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
		/// Saves the BusNavigator monitoring data to a measurement data file.
		/// </summary>
		/// <param name="LogFileFullPath">The absolute path to the measurement data file including file name and file extension.</param>
		/// <param name="LogFileFormat">Log file format.</param>
		[Description("Saves the BusNavigator monitoring data to a measurement data file.")]
		void SaveData(string LogFileFullPath, LogFileFormat LogFileFormat);

		/// <summary>
		/// Loads the specified BusNavigator monitoring data file.
		/// </summary>
		/// <param name="LogFileFullPath">The absolute path to the measurement data file that was recorded with the bus monitor.</param>
		/// <param name="LogFileSection">Section number (0 = Complete file, > 0 = Single section from file).</param>
		[Description("Loads the specified BusNavigator monitoring data file.")]
		void LoadData(string LogFileFullPath, int LogFileSection);
	}
}
