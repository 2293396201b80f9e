/*
 * Exposes buffer size, buffer mode and update rate of a monitor as a COM-visible object whose
 * values live in a host monitoring options item, not in this class. Only that item's key is
 * stored: every property access looks the item up again through KeyAccess, and setters refuse
 * changes unless the parent monitor is stopped. The explicit interface members seen by COM callers
 * route through an AutomationDispatcher, which calls the public properties of this same instance
 * on the main thread.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

using GalviTia.Automation.Util;

using torneTec.BusNavigator.Automation;
using torneTec.ToolAutomation.ControlDeskNG;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only IBnFlexRayMonitorConfiguration, whose
    /// members are the dispatcher-routed explicit ones below.
    /// </summary>
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.None),
    ComDefaultInterface(typeof(IBnFlexRayMonitorConfiguration))]

    public class BnFlexRayMonitorConfiguration : IBnFlexRayMonitorConfigurationInternal, IBnFlexRayMonitorConfiguration
    {
        /// <summary>
        /// Serialization key of the options item, set once by the constructor.
        /// </summary>
        private string _key;

        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }


        private torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Resolves the key on every call, so the item is never cached; a null lookup, meaning the
        /// item no longer exists, becomes a NullReferenceException with a readable message.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnHostMonitoringOptions GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnHostMonitoringOptions retValue = ((torneTec.BusNavigator.Automation.Internal.IBnHostMonitoringOptions)(this.KeyAccess.GetItem(Key)));
            if ((retValue == null))
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return retValue;
        }

        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }


        [Browsable(true)]
        [CategoryAttribute("XmlDocSummary")]
        [DescriptionAttribute("Gets the name of the object.")]
        public  string Name { get { return "MonitorConfiguration"; } }

        private IBnFlexRayMonitorInternal _parent;

        [Browsable(true)]
        [DescriptionAttribute("")]
        [CategoryAttribute("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayMonitorInternal Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }


        [Browsable(true)]
        [DescriptionAttribute("Gets or sets the number of buffered frames.")]
        [CategoryAttribute("XmlDocSummary")]
        public int BufferSize
        {
            // The options store the size as a double and the cast truncates toward zero, e.g. 99.7
            // reads as 99.
            get { return ((int)(GetItem(Key).RingBufferSize)); }
            set
            {
                // Checked before touching the options, so a running monitor leaves the item
                // unchanged and the caller gets InvalidOperationException.
                if((Parent.State != RunState.Stopped))
                {
                    throw new System.InvalidOperationException("Monitor must be stopped to configure it.");
                }
                GetItem(Key).RingBufferSize = (double)value;
            }
        }

        [Browsable(true)]
        [DescriptionAttribute("Gets or sets buffer mode. Fixed Buffer: Stop enqueue when full. RingBuffer: overwrite starting with oldest data.")]
        [CategoryAttribute("XmlDocSummary")]
        public BufferMode BufferMode
        {
            get
            {
                // Translates the options enum into the automation enum case by case; any value
                // outside the two handled cases throws.
                switch (GetItem(Key).RingBufferMode)
                {
                    case RingBufferMode.FixedBuffer:
                        return BufferMode.FixedBuffer;
                    case RingBufferMode.RingBuffer:
                        return BufferMode.RingBuffer;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            set
            {
                if((Parent.State != RunState.Stopped))
                {
                    throw new System.InvalidOperationException("Monitor must be stopped to configure it.");
                }
                // The reverse mapping; an undefined BufferMode value, such as one cast from an
                // integer, throws after the stopped check has passed.
                switch (value)
                {
                    case BufferMode.FixedBuffer:
                        GetItem(Key).RingBufferMode = RingBufferMode.FixedBuffer;
                        break;
                    case BufferMode.RingBuffer:
                        GetItem(Key).RingBufferMode = RingBufferMode.RingBuffer;
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        [Browsable(true)]
        [DescriptionAttribute("Gets or sets monitoring data refresh time in milliseconds.")]
        [CategoryAttribute("XmlDocSummary")]
        public int UpdateRate
        {
            get { return GetItem(Key).UpdateRate; }
            set
            {
                if((Parent.State != RunState.Stopped))
                {
                    throw new System.InvalidOperationException("Monitor must be stopped to configure it.");
                }
                GetItem(Key).UpdateRate = value;
            }
        }

        public BnFlexRayMonitorConfiguration(IBnFlexRayMonitorInternal parent, torneTec.BusNavigator.Automation.Internal.IBnHostMonitoringOptions config, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
        {
            // KeyAccess must be assigned before GetKey, which calls through it to derive the key
            // from config.
            Parent = parent;
            KeyAccess = keyAccess;
            Key = GetKey(config);
        }


#region Dynamic Automation Dispatch

        /// <summary>
        /// Each instance owns its dispatcher, so the cached delegates are bound to this object and
        /// the fixed cache keys below cannot collide with another instance.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        int IBnFlexRayMonitorConfiguration.BufferSize
        {
            // The property is looked up on IBnFlexRayMonitorConfigurationInternal and bound to
            // this, so the call lands in the public BufferSize above, including its stopped check
            // on writes. The boxed result is then unboxed to int.
            get { return (int)dispatcher.PropertyGet(this, typeof(IBnFlexRayMonitorConfigurationInternal), "BufferSize", typeof(System.Int32), "get_BufferSize"); }
            set { dispatcher.PropertySet(this, typeof(IBnFlexRayMonitorConfigurationInternal), "BufferSize", value, typeof(System.Int32), "set_BufferSize"); }
        }

        BufferMode IBnFlexRayMonitorConfiguration.BufferMode
        {
            // Getter and setter use separate cache keys because they need different delegate
            // shapes, Func<BufferMode> and Action<BufferMode>.
            get { return (BufferMode)dispatcher.PropertyGet(this, typeof(IBnFlexRayMonitorConfigurationInternal), "BufferMode", typeof(ControlDeskNG.BufferMode), "get_BufferMode"); }
            set { dispatcher.PropertySet(this, typeof(IBnFlexRayMonitorConfigurationInternal), "BufferMode", value, typeof(ControlDeskNG.BufferMode), "set_BufferMode"); }
        }

        int IBnFlexRayMonitorConfiguration.UpdateRate
        {
            get { return (int)dispatcher.PropertyGet(this, typeof(IBnFlexRayMonitorConfigurationInternal), "UpdateRate", typeof(System.Int32), "get_UpdateRate"); }
            set { dispatcher.PropertySet(this, typeof(IBnFlexRayMonitorConfigurationInternal), "UpdateRate", value, typeof(System.Int32), "set_UpdateRate"); }
        }
#endregion
    }
}
