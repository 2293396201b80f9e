using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single CAN filter.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single CAN filter.")]
	public interface IBnCANFilter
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
		/// Gets the monitor collection.
		/// </summary>
		[Description("Gets the monitor collection.")]
		IBnCANMonitors Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnCANLoggers Loggers { get; }

		/// <summary>
		/// Gets the replay collection.
		/// </summary>
		[Description("Gets the replay collection.")]
		IBnCANReplays Replays { get; }

		/// <summary>
		/// Removes the filter from its collection.
		/// </summary>
		[Description("Removes the filter from its collection.")]
		void Remove();
	}
}
