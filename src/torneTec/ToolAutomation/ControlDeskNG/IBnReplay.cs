using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single replay.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single replay.")]
	public interface IBnReplay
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
		IBnReplayConfiguration Configuration { get; }

		/// <summary>
		/// Removes this instance from its parent collection.
		/// </summary>
		[Description("Removes this instance from its parent collection.")]
		void Remove();

		/// <summary>
		/// Starts the replay process.
		/// </summary>
		[Description("Starts the replay process.")]
		void Start();

		/// <summary>
		/// Stops the replay process.
		/// </summary>
		[Description("Stops the replay process.")]
		void Stop();
	}
}
