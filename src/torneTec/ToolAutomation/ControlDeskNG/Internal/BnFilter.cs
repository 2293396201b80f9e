/*
 * Wraps one monitoring filter for automation and COM clients. It keeps only a string key from the
 * access manager and looks the live filter up again whenever its name is read or written. The
 * constructor derives that key, sets the bus type to btALL and builds the monitor, logger and
 * replay child collections from the filter's own lists. GetMonitors, GetLoggers and GetReplays
 * copy the children that match a bus type into new collections, and Remove hands this instance to
 * the owning collection. Each explicit IBnFilter member passes its call to the dispatcher by
 * member name, with IBnFilterInternal as the target interface.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using GalviTia.Automation.Util;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation.Internal;
    using System.Runtime.InteropServices;

    /// <summary>
    /// No class interface is generated, so COM clients reach this object through IBnFilter as its
    /// default interface, and their calls land on the explicit IBnFilter implementations at the end
    /// of the class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnFilter))]
    [SuppressMessage("Microsoft.Design", "CA1011")]
    public class BnFilter : torneTec.ToolAutomation.ControlDeskNG.Internal.IBnFilterInternal, torneTec.ToolAutomation.ControlDeskNG.IBnFilter
    {
        /// <summary>
        /// Each instance has its own dispatcher, which only the explicit IBnFilter members use.
        /// </summary>
        IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #region IComInteropProvider

        /// <summary>
        /// Key is the serialization string that KeyAccess produced for the wrapped filter in the
        /// constructor. Name and GetItem find the filter again from it, so no direct reference to
        /// the filter is kept.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }
        private string _key;

        /// <summary>
        /// KeyAccess must be assigned before Key, because GetKey and GetItem both call through it.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [DescriptionAttribute("Internal only: BusNavigator Serialization Service")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }
        private IBusAccessManager _keyaccess;

        /// <summary>
        /// Looks up the key given as the parameter, not the property, and casts the result to
        /// IBnMonitoringFilter; an object of another type throws InvalidCastException.
        /// </summary>
        public IBnMonitoringFilter GetItem(string Key)
        {
            IBnMonitoringFilter value = (IBnMonitoringFilter)KeyAccess.GetItem(Key);

            // A null result means the key no longer resolves, so callers get this exception
            // instead of a null object.
            if (value == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }

            return value;
        }

        /// <summary>
        /// Returns whatever string KeyAccess produces for the item; the constructor stores it as
        /// Key.
        /// </summary>
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        #endregion

        #region IBnFilter
        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets or sets the name of the object.")]
        public string Name
        {
            get
            {
                // The filter is looked up on every read, so this throws once it is gone from the
                // access manager.
                return GetItem(Key).Name;
            }

            set
            {
                // Null or empty names are rejected before any lookup, so they never reach the
                // underlying filter.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Name should not be null or empty.");
                }

                GetItem(Key).Name = value;
            }
        }
        
        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the parent object.")]
        public object Parent
        {
            get { return _parent; }
            
            internal set { _parent = value; }
        }
        private object _parent;
        
        /// <summary>
        /// Gets the type of a bus system.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the type of a bus system.")]
        public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
        {
            // The constructor sets this to btALL, and nothing in this class changes it afterwards.
            get { return _bustype; }
            
            internal set { _bustype = value; }
        }
        private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;
        
        /// <summary>
        /// Gets the monitor collection.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the monitor collection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnMonitor")]
        public IBnMonitorsInternal Monitors
        {
            get { return _monitors; }
            
            internal set { _monitors = value; }
        }
        private IBnMonitorsInternal _monitors;
        
        /// <summary>
        /// Gets the logger collection.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the logger collection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnLogger")]
        public IBnLoggersInternal Loggers
        {
            get { return _loggers; }
            
            internal set { _loggers = value; }
        }
        private IBnLoggersInternal _loggers;
        
        /// <summary>
        /// Gets the replay collection.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the replay collection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Hierarchy("IBnReplay")]
        public IBnReplaysInternal Replays
        {
            get { return _replays; }
            
            internal set { _replays = value; }
        }
        private IBnReplaysInternal _replays;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the BnFilter class.
        /// </summary>
        public BnFilter(object parent, IBnMonitoringFilter monitoringFilter, torneTec.ToolAutomation.ControlDeskNG.Internal.IBnCollectionClearRemoveInternal collection, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
        {
            // The order matters: KeyAccess has to be set before GetKey runs two lines later,
            // because GetKey calls through it.
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            this.Key = GetKey(monitoringFilter);

            this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btALL;
            // Stored so Remove can hand this instance back to its owner; if the collection is
            // null, Remove does nothing.
            this.Collection = collection;

            // The children get this filter as their parent and share the access manager. They read
            // the filter's Monitors, Loggings and Replays lists here, once, so monitoringFilter
            // must not be null.
            this.Monitors = new BnMonitors(this, monitoringFilter.Monitors, keyAccess);
            this.Loggers = new BnLoggers(this, monitoringFilter.Loggings, keyAccess);
            this.Replays = new BnReplays(this, monitoringFilter.Replays, keyAccess);
        }
        #endregion

        #region IBnCollectionClearRemove
        /// <summary>
        /// The setter is public, so code outside the assembly can replace the owner or set it to
        /// null. Remove uses whatever is set when it runs.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Internal only.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return _collection; }
            
            set { _collection = value; }
        }
        private IBnCollectionClearRemoveInternal _collection;
        #endregion

        #region Method
        public void Remove()
        {
            if (this.Collection != null)
            {
                this.Collection.Remove(this);
            }
        }
        #endregion

        /// <summary>
        /// Builds a BnMonitors with this filter as parent and no source list, then adds each
        /// monitor from Monitors that matches. Example: with btFlexRay requested, only monitors
        /// whose BusType equals btFlexRay are added; with btALL, all are added. A monitor whose own
        /// type is btALL is added only when btALL is requested.
        /// </summary>
        public IBnMonitorsInternal GetMonitors(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
        {
            BnMonitors monitors = new BnMonitors(this, null, this.KeyAccess);

            // foreach casts each element to BnMonitor, so an element of another type throws
            // InvalidCastException.
            foreach (BnMonitor monitor in this.Monitors)
            {
                if (monitor.BusType.Equals(BusType) || BusType.Equals(ControlDeskNG.BusType.btALL))
                {
                    // Each match is added under its existing Key rather than a newly derived one.
                    monitors.AddExistingItem(monitor, monitor.Key);
                }
            }

            return monitors;
        }

        /// <summary>
        /// Uses the same selection as GetMonitors, applied to Loggers; a new BnLoggers is built on
        /// every call.
        /// </summary>
        public IBnLoggersInternal GetLoggers(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
        {
            BnLoggers loggers = new BnLoggers(this, null, this.KeyAccess);

            foreach (BnLogger logger in this.Loggers)
            {
                if (logger.BusType.Equals(BusType) || BusType.Equals(ControlDeskNG.BusType.btALL))
                {
                    loggers.AddExistingItem(logger, logger.Key);
                }
            }

            return loggers;
        }

        /// <summary>
        /// Same again for Replays; if Replays is empty, the result is an empty BnReplays.
        /// </summary>
        public IBnReplaysInternal GetReplays(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
        {
            BnReplays replays = new BnReplays(this, null, this.KeyAccess);

            foreach (BnReplay replay in this.Replays)
            {
                if (replay.BusType.Equals(BusType) || BusType.Equals(ControlDeskNG.BusType.btALL))
                {
                    replays.AddExistingItem(replay, replay.Key);
                }
            }

            return replays;
        }


		#region IBnFilter
		string torneTec.ToolAutomation.ControlDeskNG.IBnFilter.Name
		{
			get
			{
				// The dispatcher result is cast to string; the setter below passes the value and
				// its type the same way.
				return ((string)(dispatcher.PropertyGet(this, typeof(IBnFilterInternal), "Name", typeof(string), "get_Name")));
			}
			set
			{
				dispatcher.PropertySet(this, typeof(IBnFilterInternal), "Name", value, typeof(string), "set_Name");
			}
		}
		
		/// <summary>
		/// Gets the parent object.
		/// </summary>
		object torneTec.ToolAutomation.ControlDeskNG.IBnFilter.Parent
		{
			get
			{
				// Through IBnFilter, Parent can only be read, although the public property has an
				// internal setter.
				return dispatcher.PropertyGet(this, typeof(IBnFilterInternal), "Parent", typeof(object), "get_Parent");
			}
		}
		
		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnFilter.BusType
		{
			get
			{
				return ((torneTec.ToolAutomation.ControlDeskNG.BusType)(dispatcher.PropertyGet(this, typeof(IBnFilterInternal), "BusType", typeof(torneTec.ToolAutomation.ControlDeskNG.BusType), "get_BusType")));
			}
		}
		
		/// <summary>
		/// Gets the monitor collection.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnMonitors torneTec.ToolAutomation.ControlDeskNG.IBnFilter.Monitors
		{
			get
			{
				// The internal IBnMonitorsInternal type is named to the dispatcher, and the result
				// is cast to the public IBnMonitors; that cast must succeed for the returned
				// object.
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnMonitors)(dispatcher.PropertyGet(this, typeof(IBnFilterInternal), "Monitors", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnMonitorsInternal), "get_Monitors")));
			}
		}
		
		/// <summary>
		/// Gets the logger collection.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnLoggers torneTec.ToolAutomation.ControlDeskNG.IBnFilter.Loggers
		{
			get
			{
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnLoggers)(dispatcher.PropertyGet(this, typeof(IBnFilterInternal), "Loggers", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnLoggersInternal), "get_Loggers")));
			}
		}
		
		/// <summary>
		/// Gets the replay collection.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnReplays torneTec.ToolAutomation.ControlDeskNG.IBnFilter.Replays
		{
			get
			{
				return ((torneTec.ToolAutomation.ControlDeskNG.IBnReplays)(dispatcher.PropertyGet(this, typeof(IBnFilterInternal), "Replays", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplaysInternal), "get_Replays")));
			}
		}
		
		void torneTec.ToolAutomation.ControlDeskNG.IBnFilter.Remove()
		{
			// Remove takes no arguments, so empty argument and type arrays are passed along with
			// the signature text.
			dispatcher.MethodVoid(this, typeof(IBnFilterInternal), "Remove", new object[0], new Type[0], "Remove()");
		}
		
		torneTec.ToolAutomation.ControlDeskNG.IBnMonitors torneTec.ToolAutomation.ControlDeskNG.IBnFilter.GetMonitors(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
		{
			// The bus type goes in as the only argument, paired with its declared type and the
			// signature text; GetLoggers and GetReplays below do the same.
			return ((torneTec.ToolAutomation.ControlDeskNG.IBnMonitors)(dispatcher.Method(this, typeof(IBnFilterInternal), "GetMonitors", new object[] {
						BusType}, new Type[] {
						typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetMonitors( BusType )")));
		}
		
		torneTec.ToolAutomation.ControlDeskNG.IBnLoggers torneTec.ToolAutomation.ControlDeskNG.IBnFilter.GetLoggers(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
		{
			return ((torneTec.ToolAutomation.ControlDeskNG.IBnLoggers)(dispatcher.Method(this, typeof(IBnFilterInternal), "GetLoggers", new object[] {
						BusType}, new Type[] {
						typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetLoggers( BusType )")));
		}
		
		torneTec.ToolAutomation.ControlDeskNG.IBnReplays torneTec.ToolAutomation.ControlDeskNG.IBnFilter.GetReplays(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
		{
			return ((torneTec.ToolAutomation.ControlDeskNG.IBnReplays)(dispatcher.Method(this, typeof(IBnFilterInternal), "GetReplays", new object[] {
						BusType}, new Type[] {
						typeof(torneTec.ToolAutomation.ControlDeskNG.BusType)}, "GetReplays( BusType )")));
		}
		#endregion
	}
}
