/*
 * Exposes the buffer size, buffer mode and update rate of one monitoring-options object to COM and
 * property-grid callers. The class holds no option values of its own. It keeps the serialization
 * key of the options object, taken from KeyAccess in the constructor, and resolves the live object
 * again through KeyAccess on every get and set. Every setter first requires the parent monitor to
 * be in the Stopped state. The explicit interface members pass each access to an automation
 * dispatcher, naming the matching member of the internal interface.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Accessor;
using torneTec.ToolAutomation.ControlDeskNG;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal {
[ClassInterfaceAttribute(ClassInterfaceType.None),
 ComDefaultInterface(typeof(IBnLINMonitorConfiguration)),
 ComVisibleAttribute(true)]
public class BnLINMonitorConfiguration : IBnLINMonitorConfigurationInternal, IBnLINMonitorConfiguration
{
	/// <summary>
	/// Read only by the explicit IBnLINMonitorConfiguration members at the end of the class.
	/// </summary>
	private IAutomationDispatcher dispatcher = new AutomationDispatcher();

	private String _key;

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("Gets a unique key for this instance.")]
	public String Key
	{
		get
		{
			return _key;
		}
		internal set
		{
			_key = value;
		}
	}

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("Internal only: BusNavigator Serialization Service")]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public IBusAccessManager KeyAccess
	{
		get
		{
			return _keyaccess;
		}
		internal set
		{
			_keyaccess = value;
		}
	}
	private IBusAccessManager _keyaccess;

	/// <summary>
	/// Resolves the key again on each call. A null result means the options object no longer
	/// exists, and it is reported as an exception so callers never receive null.
	/// </summary>
	public IBnHostMonitoringOptions GetItem(string Key)
	{
		IBnHostMonitoringOptions Item = (IBnHostMonitoringOptions)KeyAccess.GetItem(Key);
		if (Item == null)
			throw new NullReferenceException("Object is not valid any more.");

		return Item;
	}

	public string GetKey(object Item)
	{
		return KeyAccess.GetSerializationInfo(Item);
	}

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("Gets the name of the object.")]
	public string Name
	{
		get { return "MonitorConfiguration"; }
	}

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("")]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public IBnLINMonitorInternal Parent
	{
		get { return _parent; }
		set { _parent = value; }
	}

	private IBnLINMonitorInternal _parent;

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("Gets or sets the number of buffered frames.")]
	public int BufferSize
	{
		set
		{
			// The state check comes before the options object is resolved, so a running monitor
			// rejects the change without touching it. Parent must be set, or this line itself
			// throws.
			if (Parent.State != RunState.Stopped)
				throw new InvalidOperationException("Monitor must be stopped to configure it.");
			// The underlying size is a double. The getter casts it back to int, which truncates,
			// so a stored 100.7 reads as 100.
			GetItem(Key).RingBufferSize = (double)value;
		}
		get { return (int)GetItem(Key).RingBufferSize; }
	}

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("Gets or sets buffer mode. Fixed Buffer: Stop enqueue when full. RingBuffer: overwrite starting with oldest data.")]
	public BufferMode BufferMode
	{
		set
		{
			if (Parent.State != RunState.Stopped)
				throw new InvalidOperationException("Monitor must be stopped to configure it.");

			// Maps the public enum to the options enum one member at a time. Any other value, such
			// as an integer cast to BufferMode, throws instead of being stored.
			switch (value)
			{
				case BufferMode.FixedBuffer:
					GetItem(Key).RingBufferMode = RingBufferMode.FixedBuffer;
					break;
				case BufferMode.RingBuffer:
					GetItem(Key).RingBufferMode = RingBufferMode.RingBuffer;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		get
		{
			// Reverse mapping. An unrecognised options value throws rather than being passed
			// through.
			switch (GetItem(Key).RingBufferMode)
			{
				case RingBufferMode.FixedBuffer:
					return BufferMode.FixedBuffer;
				case RingBufferMode.RingBuffer:
					return BufferMode.RingBuffer;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}

	[Browsable(true)]
	[Category("XmlDocSummary")]
	[Description("Gets or sets monitoring data refresh time in milliseconds.")]
	public int UpdateRate
	{
		get { return GetItem(Key).UpdateRate; }
		set
		{
			if (Parent.State != RunState.Stopped)
				throw new InvalidOperationException("Monitor must be stopped to configure it.");
			GetItem(Key).UpdateRate = value;
		}
	}

	public BnLINMonitorConfiguration(IBnLINMonitorInternal parent, IBnHostMonitoringOptions config, IBusAccessManager keyAccess)
	{
		Parent = parent;
		// KeyAccess must be assigned before GetKey runs, because GetKey reads it. The config
		// reference itself is not kept, so later access depends on the key still resolving.
		KeyAccess = keyAccess;
		Key = GetKey(config);
	}

	/// <summary>
	/// These explicit members carry no checks of their own. The dispatcher is given the member name
	/// on the internal interface plus the accessor name.
	/// </summary>
	int IBnLINMonitorConfiguration.BufferSize
	{
		get
		{
			return (int)dispatcher.PropertyGet(this, typeof(IBnLINMonitorConfigurationInternal), "BufferSize", typeof(int), "get_BufferSize");
		}
		set
		{
			dispatcher.PropertySet(this, typeof(IBnLINMonitorConfigurationInternal), "BufferSize", value, typeof(int), "set_BufferSize");
		}
	}

	BufferMode IBnLINMonitorConfiguration.BufferMode
	{
		get
		{
			return (BufferMode)dispatcher.PropertyGet(this, typeof(IBnLINMonitorConfigurationInternal), "BufferMode", typeof(BufferMode), "get_BufferMode");
		}
		set
		{
			dispatcher.PropertySet(this, typeof(IBnLINMonitorConfigurationInternal), "BufferMode", value, typeof(BufferMode), "set_BufferMode");
		}
	}

	int IBnLINMonitorConfiguration.UpdateRate
	{
		get
		{
			return (int)dispatcher.PropertyGet(this, typeof(IBnLINMonitorConfigurationInternal), "UpdateRate", typeof(int), "get_UpdateRate");
		}
		set
		{
			dispatcher.PropertySet(this, typeof(IBnLINMonitorConfigurationInternal), "UpdateRate", value, typeof(int), "set_UpdateRate");
		}
	}
}
}
