using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Represents a single logger.
	/// </summary>
	[ComVisible(true)]
	[Description("Represents a single logger.")]
	public interface IBnLogger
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
		IBnLoggerConfiguration Configuration { get; }

		/// <summary>
		/// Remove logger from this collection.
		/// </summary>
		[Description("Remove logger from this collection.")]
		void Remove();

		/// <summary>
		/// Start logging of recorded data.
		/// </summary>
		[Description("Start logging of recorded data.")]
		void Start();

		/// <summary>
		/// Stop logging of recorded data.
		/// </summary>
		[Description("Stop logging of recorded data.")]
		void Stop();
	}
}
