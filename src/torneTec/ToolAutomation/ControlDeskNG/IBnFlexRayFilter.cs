using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single FlexRay filter.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single FlexRay filter.")]
	public interface IBnFlexRayFilter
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
		IBnFlexRayMonitors Monitors { get; }

		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		[Description("Gets the logger collection.")]
		IBnFlexRayLoggers Loggers { get; }

		/// <summary>
		/// Removes this object from collection.
		/// </summary>
		[Description("Removes this object from collection.")]
		void Remove();
	}
}
