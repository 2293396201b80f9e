using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANFilter.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANFilter.")]
	public interface IBnCANFilterInternal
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
		IBnCANMonitorsInternal Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnCANLoggersInternal Loggers { get; }

		/// <summary>
		/// Gets the replay collection.
		/// </summary>
		[Description("Gets the replay collection.")]
		IBnCANReplaysInternal Replays { get; }

		/// <summary>
		/// Removes the filter from its collection.
		/// </summary>
		[Description("Removes the filter from its collection.")]
		void Remove();
	}
}
