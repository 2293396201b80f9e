/*
 * Exposes a native IBnHostMonitoringOptions object to COM as a CAN monitor configuration. The
 * class keeps only a serialization key, never a reference to the native object, and resolves that
 * key through IBusAccessManager on every property access. The explicit interface members hand each
 * call to an AutomationDispatcher, naming the internal interface, the property and its accessor,
 * while the public members read or write the native object. Every setter requires the parent
 * monitor's State to be Stopped, and the constructor must set Parent and KeyAccess before the key
 * can be derived.
 */
using System;

using System.ComponentModel;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Accessor;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	/// <summary>
	/// Class for Monitoring configuration for CAN.
	/// </summary>
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitorConfiguration))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BnCANMonitorConfiguration : torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitorConfiguration, IBnCANMonitorConfigurationInternal
	{

		#region member variables
        /// <summary>
        /// Each explicit interface accessor below passes this instance, the internal interface
        /// type, the property name, the value type and the accessor name to this dispatcher, then
        /// casts whatever comes back to the declared property type.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
		/// <summary>
		/// Serialization key of the native options object and the only link to it; every public
		/// getter and setter goes through GetItem(Key), so a key that no longer resolves makes each
		/// of them throw.
		/// </summary>
		private string _key;
        private IBusAccessManager _keyaccess;
        /// <summary>
        /// Its State decides whether any setter may run, so a null parent makes every setter throw
        /// NullReferenceException before the native object is touched.
        /// </summary>
        private IBnCANMonitorInternal _parent;
		#endregion

		#region Externally visible object properties, methods & events

		#region properties (read-only, writeonly, read-write)

        /// <summary>
        /// COM-facing BufferSize; the object returned by the dispatcher is unboxed with an int
        /// cast, so a value of another type would throw InvalidCastException here.
        /// </summary>
        int torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitorConfiguration.BufferSize
        {
            get
            {
                return (int)this.dispatcher.PropertyGet(this, typeof(IBnCANMonitorConfigurationInternal), "BufferSize", typeof(int), "get_BufferSize");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnCANMonitorConfigurationInternal), "BufferSize", value, typeof(int), "set_BufferSize");
            }
        }

        /// <summary>
        /// Same dispatch pattern as BufferSize, with the result cast to the public BufferMode enum
        /// rather than the native RingBufferMode.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.BufferMode torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitorConfiguration.BufferMode
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.BufferMode)this.dispatcher.PropertyGet(this, typeof(IBnCANMonitorConfigurationInternal), "BufferMode", typeof(torneTec.ToolAutomation.ControlDeskNG.BufferMode), "get_BufferMode");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnCANMonitorConfigurationInternal), "BufferMode", value, typeof(torneTec.ToolAutomation.ControlDeskNG.BufferMode), "set_BufferMode");
            }
        }

        int torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitorConfiguration.UpdateRate
        {
            get
            {
                return (int)this.dispatcher.PropertyGet(this, typeof(IBnCANMonitorConfigurationInternal), "UpdateRate", typeof(int), "get_UpdateRate");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnCANMonitorConfigurationInternal), "UpdateRate", value, typeof(int), "set_UpdateRate");
            }
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnCANMonitorConfiguration.J1939PGNResolving
        {
            get
            {
                return (bool)this.dispatcher.PropertyGet(this, typeof(IBnCANMonitorConfigurationInternal), "J1939PGNResolving", typeof(bool), "get_J1939PGNResolving");
            }
            set
            {
                this.dispatcher.PropertySet(this, typeof(IBnCANMonitorConfigurationInternal), "J1939PGNResolving", value, typeof(bool), "set_J1939PGNResolving");
            }
        }

        #endregion

        #region methods
        #endregion

        #region events
        #endregion

		#endregion

		#region externally non visible object properties, methods & events

		#region properties (read-only, read-write)
        /// <summary>
        /// Gets a unique key for this instance.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            // Internal setter, used by the constructor; outside callers can only read the key.
            internal set { _key = value; }
        }

        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Internal only: Gets the corresponding native object for a given key via the IBusAccessManager service.
        /// </summary>
        /// <param name="Key">The key to look for.</param>
        /// <returns>The corresponding native object.</returns>
        public IBnHostMonitoringOptions GetItem(string Key)
        {
            // A native object of another type fails this cast with InvalidCastException, while a
            // null lookup result is turned into the NullReferenceException below.
            IBnHostMonitoringOptions native = (IBnHostMonitoringOptions)KeyAccess.GetItem(Key);
            if (native == null)
                throw new NullReferenceException("Object is not valid any more.");
            return native;
        }

        /// <summary>
        /// Gets the key of a given native instance.
        /// </summary>
        /// <param name="Item">The native object.</param>
        /// <returns>Its corresponding key.</returns>
        public string GetKey(object Item)
        {
            // Whatever string the access manager produces becomes Key; the constructor calls this
            // once, so KeyAccess must already be assigned at that point.
            return KeyAccess.GetSerializationInfo(Item);
        }

		/// <summary>
		/// Gets the name of the object.
		/// </summary>
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets the name of the object.")]
		public string Name
		{
			get {
				// Fixed string, the same for every instance and independent of the native object.
				return "MonitorConfiguration";
			}
		}

		/// <summary>
		/// Public setter, unlike Key and KeyAccess; replacing the parent changes which monitor's
		/// State guards the setters.
		/// </summary>
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[Description("")]
		public IBnCANMonitorInternal Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>
		/// Gets or sets the number of buffered frames.
		/// </summary>
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets or sets the number of buffered frames.")]
		public int BufferSize 
		{
			get { return (int)GetItem(Key).RingBufferSize; }
			set { 
                // The state check comes before GetItem, so a running monitor rejects the change
                // without resolving the key or writing to the native object.
                if (Parent.State != ControlDeskNG.RunState.Stopped) { 
                    throw new InvalidOperationException("Monitor must be stopped to configure it.");
                }
                GetItem(Key).RingBufferSize = value;
            }
		}

		/// <summary>
		/// Gets or sets buffer mode. Fixed Buffer: Stop enqueue when full. RingBuffer: overwrite starting with oldest data.
		/// </summary>
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets or sets buffer mode. Fixed Buffer: Stop enqueue when full. RingBuffer: overwrite starting with oldest data.")]
		public torneTec.ToolAutomation.ControlDeskNG.BufferMode BufferMode 
		{
			get { 
                // Maps the native enum to the public one case by case, e.g. native
                // RingBufferMode.RingBuffer returns BufferMode.RingBuffer; any native value other
                // than the two handled ones throws ArgumentOutOfRangeException.
                switch(GetItem(Key).RingBufferMode)
                {
                    case RingBufferMode.FixedBuffer:
                        return BufferMode.FixedBuffer;
                    case RingBufferMode.RingBuffer:
                        return BufferMode.RingBuffer;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
			set { 
                if (Parent.State != ControlDeskNG.RunState.Stopped) { 
                    throw new InvalidOperationException("Monitor must be stopped to configure it.");
                }
                // Reverse mapping of the getter; an integer outside the two named BufferMode
                // members, which a COM client can pass, reaches the default branch and throws.
                switch(value)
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
		}

		/// <summary>
		/// Gets or sets monitoring data refresh time in milliseconds.
		/// </summary>
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets or sets monitoring data refresh time in milliseconds.")]
		public int UpdateRate 
		{
			get { return GetItem(Key).UpdateRate; }
			set { 
                if (Parent.State != ControlDeskNG.RunState.Stopped) { 
                    throw new InvalidOperationException("Monitor must be stopped to configure it.");
                }
                // The value is written unchecked, so zero or negative rates reach the native
                // object as given, as long as the monitor is stopped.
                GetItem(Key).UpdateRate = value;
            }
		}

		/// <summary>
		/// Gets or sets the J1939 PGN resolve mode.
		/// </summary>
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets or sets the J1939 PGN resolve mode.")]
		public bool J1939PGNResolving 
		{
			get { return GetItem(Key).UseJ1939PGNResolving; }
			set { 
                if (Parent.State != ControlDeskNG.RunState.Stopped) { 
                    throw new InvalidOperationException("Monitor must be stopped to configure it.");
                }
                // Like the other setters, the native flag is written only after the Stopped check
                // has passed.
                GetItem(Key).UseJ1939PGNResolving = value;
            }
		}
		#endregion
        
		#endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BnCANMonitorConfiguration(IBnCANMonitorInternal parent, IBnHostMonitoringOptions config, IBusAccessManager keyAccess)
        {
            // Order matters: GetKey uses KeyAccess, so it must be set before Key is derived; the
            // config object itself is not stored, only its key.
            Parent = parent;
            KeyAccess = keyAccess;
            Key = GetKey(config);
		}
	}
}
