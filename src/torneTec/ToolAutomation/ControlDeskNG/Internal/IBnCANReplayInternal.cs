using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANReplay.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANReplay.")]
	public interface IBnCANReplayInternal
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
		IBnCANReplayConfigurationInternal Configuration { get; }

		/// <summary>
		/// Removes this instance from a collection.
		/// </summary>
		[Description("Removes this instance from a collection.")]
		void Remove();

		/// <summary>
		/// Starts replay (write trace).
		/// </summary>
		[Description("Starts replay (write trace).")]
		void Start();

		/// <summary>
		/// Stops replay (write trace).
		/// </summary>
		[Description("Stops replay (write trace).")]
		void Stop();
	}
}
