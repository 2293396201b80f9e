using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single CAN monitor.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single CAN monitor.")]
	public interface IBnCANMonitor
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
		IBnCANMonitorConfiguration Configuration { get; }

		/// <summary>
		/// Removes this item from its parent collection.
		/// </summary>
		[Description("Removes this item from its parent collection.")]
		void Remove();

		/// <summary>
		/// Starts monitor. Restarts monitoring if monitor is already running.
		/// </summary>
		[Description("Starts monitor. Restarts monitoring if monitor is already running.")]
		void Start();

		/// <summary>
		/// Stops monitor. Does nothing if monitor is already stopped.
		/// </summary>
		[Description("Stops monitor. Does nothing if monitor is already stopped.")]
		void Stop();

		/// <summary>
		/// Saves monitoring data to file.
		/// </summary>
		/// <param name="LogFileFullPath">Name of the log file.</param>
		/// <param name="LogFileFormat">Logfile format, ignored by CAN.</param>
		[Description("Saves monitoring data to file.")]
		void SaveData(string LogFileFullPath, LogFileFormat LogFileFormat);

		/// <summary>
		/// Loads monitoring data from file.
		/// </summary>
		/// <param name="LogFileFullPath">Name of the existing logfile.</param>
		/// <param name="LogFileSection">Section of the logfile to load.</param>
		[Description("Loads monitoring data from file.")]
		void LoadData(string LogFileFullPath, int LogFileSection);
	}
}
