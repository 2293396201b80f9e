using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Internal only: automation interface of BnCANLogger.
	/// </summary>
	[ComVisible(false)]
	[Description("Internal only: automation interface of BnCANLogger.")]
	public interface IBnCANLoggerInternal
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
		IBnCANLoggerConfigurationInternal Configuration { get; }

		/// <summary>
		/// Remove the current object from collection.
		/// </summary>
		[Description("Remove the current object from collection.")]
		void Remove();

		/// <summary>
		/// Starts logging one time.
		/// </summary>
		[Description("Starts logging one time.")]
		void Start();

		/// <summary>
		/// Stops logging process.
		/// </summary>
		[Description("Stops logging process.")]
		void Stop();
	}
}
