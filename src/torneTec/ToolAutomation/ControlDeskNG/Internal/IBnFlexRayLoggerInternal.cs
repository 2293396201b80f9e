using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnFlexRayLogger.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnFlexRayLogger.")]
	public interface IBnFlexRayLoggerInternal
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
		/// Gets or sets the activated flag.
		/// </summary>
		[Description("Gets or sets the activated flag.")]
		bool Activated { get; set; }

		/// <summary>
		/// Gets current run state (Running, Stopped).
		/// </summary>
		[Description("Gets current run state (Running, Stopped).")]
		RunState State { get; }

		/// <summary>
		/// Gets the configuration object.
		/// </summary>
		[Description("Gets the configuration object.")]
		IBnFlexRayLoggerConfigurationInternal Configuration { get; }

		/// <summary>
		/// Removes the logger from its collection.
		/// </summary>
		[Description("Removes the logger from its collection.")]
		void Remove();

		/// <summary>
		/// Starts the logger.
		/// </summary>
		[Description("Starts the logger.")]
		void Start();

		/// <summary>
		/// Stops the logger.
		/// </summary>
		[Description("Stops the logger.")]
		void Stop();
	}
}
