using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.ToolAutomation.ControlDeskNG
{
	/// <summary>
	/// Type of a bus system.
	/// </summary>
	[ComVisible(true)]
	[Description("Type of a bus system.")]
	public enum BusType
	{
		/// <summary>No particular bus: all bus types.</summary>
		btALL,

		/// <summary>CAN bus.</summary>
		btCAN,

		/// <summary>LIN bus.</summary>
		btLIN,

		/// <summary>FlexRay bus.</summary>
		btFlexRay
	}
}
