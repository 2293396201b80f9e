using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnFilter.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnFilter.")]
	public interface IBnFilterInternal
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
		IBnMonitorsInternal Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnLoggersInternal Loggers { get; }

		/// <summary>
		/// Gets the replay collection.
		/// </summary>
		[Description("Gets the replay collection.")]
		IBnReplaysInternal Replays { get; }

		/// <summary>
		/// Removes the filter from its collection.
		/// </summary>
		[Description("Removes the filter from its collection.")]
		void Remove();

		/// <summary>
		/// Gets the monitors of the given bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the monitors of the given bus type.")]
		IBnMonitorsInternal GetMonitors(BusType BusType);

		/// <summary>
		/// Gets the loggers of the given bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the loggers of the given bus type.")]
		IBnLoggersInternal GetLoggers(BusType BusType);

		/// <summary>
		/// Gets the replays of the given bus type.
		/// </summary>
		/// <param name="BusType">Type of the bus; btALL for all bus types.</param>
		[Description("Gets the replays of the given bus type.")]
		IBnReplaysInternal GetReplays(BusType BusType);
	}
}
