/*
 * Exposes a LIN bus monitor to automation while holding no reference to the monitor itself, only
 * the serialization key that the access manager returned for it at construction. Name, State,
 * Start, Stop, SaveData and LoadData each resolve that key back to the monitor on every call. A
 * monitor that the manager no longer resolves therefore surfaces as a NullReferenceException at
 * the point of use. The explicit COM-facing members do not call the public members directly: they
 * go through an AutomationDispatcher, passing it the internal interface and the member name.
 * Remove is handed on to the owning collection given to the constructor.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	using System;
	using System.Windows.Forms;
	using GalviTia.Automation.Util;
	using torneTec.BusNavigator.Automation.Internal;	
	using torneTec.BusNavigator.Accessor;
	using System.ComponentModel;
	using System.IO;
	
	[System.Runtime.InteropServices.ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor))]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class BnLINMonitor : 
		IBnLINMonitorInternal, torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor
	{
        public BnLINMonitor(object parent, IBnMonitor monitor, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            // KeyAccess must be assigned before this line because GetKey reads it, and reversing
            // the two assignments would call through a null manager.
            this.Key = this.GetKey(monitor);

            this.BusType = BusType.btLIN;
            this.Collection = collection;

            // The configuration receives the monitor's HostMonitoringOptions as read now, together
            // with this wrapper and the same access manager.
            this.Configuration = new BnLINMonitorConfiguration( this, monitor.HostMonitoringOptions, this.KeyAccess);
        }

        string _key;
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unique key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }


		IBusAccessManager _keyaccess;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Internal only: BusNavigator Serialization Service")]
		public IBusAccessManager KeyAccess 
		{
			get {return _keyaccess;}
			internal set {_keyaccess = value;}
		}


		public IBnMonitor GetItem(string Key)
		{
            // The monitor is looked up by key on each call rather than cached. The cast assumes
            // the key maps to an IBnMonitor; any other object type throws InvalidCastException
            // before the null check is reached.
            IBnMonitor result = (IBnMonitor)this.KeyAccess.GetItem(Key);
            if (null == result)
            {
                // A key that resolves to null is reported as NullReferenceException instead of
                // returning null, so Name, State, Start, Stop, SaveData and LoadData all fail this
                // way once the monitor is gone.
                throw new NullReferenceException("Object is not valid any more.");
            }
            return result;
            
		}
		
		public string GetKey( object Item)
		{
            return this.KeyAccess.GetSerializationInfo(Item);
		}
		
	
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets or sets the name of the object.")]
		public string Name 
		{
            get { return this.GetItem(this.Key).Name; }
			set 
			{
				// An empty or null name is rejected before any lookup, so it never reaches the
				// underlying monitor.
				if (string.IsNullOrEmpty(value)) 
				{
					throw new System.ArgumentException("Name should not be null or empty.");			
				}
                this.GetItem(this.Key).Name = value;
			}
		}

		object _parent;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets the parent object.")]
		public object Parent 
		{
			get {return _parent;}
			internal set {_parent = value;}
		}
		
		ControlDeskNG.BusType _bustype;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets the type of a bus system.")]
		public ControlDeskNG.BusType BusType 
		{
			get {return _bustype;}
			internal set {_bustype = value;}
		}
		
	
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets current run state (Running, Stopped).")]
		public ControlDeskNG.RunState State
		{
			get 
            { 
                // The state is read fresh from the monitor's IsMonitoring flag each time; this
                // class stores no run state of its own.
                if (this.GetItem(this.Key).IsMonitoring)
                {
                    return ControlDeskNG.RunState.Running;
                }
                else
                {
                    return ControlDeskNG.RunState.Stopped;
                }
            }
		}
		
		IBnLINMonitorConfigurationInternal _configuration;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets the configuration object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnLINMonitorConfigurationInternal Configuration 
		{
			get {return _configuration;}
			internal set {_configuration = value;}
		}

        IBnCollectionClearRemoveInternal _collection;
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("XmlDocSummary"), Description("Internal only.")]
        public IBnCollectionClearRemoveInternal Collection
        {
            get { return this._collection; }
            set { this._collection = value; }
        }

        public void Remove()
        {
            // Without an owning collection, Remove does nothing and raises no error.
            if (this.Collection != null)
            {
                this.Collection.Remove(this);
            }
        }

        public void Start()
        {
            // The flag is written and then read back through a second lookup. If the monitor
            // leaves it false, the read-back turns that into InvalidOperationException.
            this.GetItem(this.Key).IsMonitoring = true;
            if (!this.GetItem(this.Key).IsMonitoring)
            {
                throw new InvalidOperationException("Start monitor failed.");
            }
        }

        public void Stop()
        {
            // This follows the same write-then-verify step as Start: a flag that is still true
            // after the write means the stop failed.
            this.GetItem(this.Key).IsMonitoring = false;
            if (this.GetItem(this.Key).IsMonitoring)
            {
                throw new InvalidOperationException("Stop monitor failed.");
            }
        }

        public void SaveData(string LogFileFullPath, ControlDeskNG.LogFileFormat LogFileFormat)
        {
            if (string.IsNullOrEmpty(LogFileFullPath))
            {
                throw new System.ArgumentException("LogFileFullPath should not be null or empty.");
            }
            this.GetItem(this.Key).SaveMonitoringData(LogFileFullPath);
        }

        public void LoadData(string LogFileFullPath, int LogFileSection)
        {
            if (string.IsNullOrEmpty(LogFileFullPath))
            {
                throw new System.ArgumentException("LogFileFullPath should not be null or empty.");
            }
            // A missing file is reported here as ArgumentException, before the monitor is looked
            // up. LogFileSection is passed through without a range check.
            if (!File.Exists(LogFileFullPath))
            {
                throw new System.ArgumentException("LogFileFullPath does not exist.");
            }
            this.GetItem(this.Key).LoadMonitoringData(LogFileFullPath, LogFileSection);
        }


		/// <summary>
		/// A single dispatcher serves all the explicit interface members below. Each call names the
		/// internal interface type, the member, its parameter types and a signature string so that
		/// the dispatcher can reach the matching public member of this object.
		/// </summary>
		IAutomationDispatcher dispatcher = new AutomationDispatcher();
		// name
		string torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.Name
		{
            get
            {
                // Because the call reaches the public Name through the dispatcher, its empty-name
                // check and lookup failures still apply to COM callers.
                return (string)this.dispatcher.PropertyGet(this,typeof(IBnLINMonitorInternal),"Name",typeof(string),"get_Name");
            }
            set
            {
                this.dispatcher.PropertySet(this,typeof(IBnLINMonitorInternal),"Name",value,typeof(string),"set_Name");
            }
		}
		// parent
		object torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.Parent
		{
            get
            {
                return this.dispatcher.PropertyGet(this,typeof(IBnLINMonitorInternal),"Parent",typeof(object),"get_Parent");
            }
		}
		// bustype
		torneTec.ToolAutomation.ControlDeskNG.BusType torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.BusType
		{
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.BusType)this.dispatcher.PropertyGet(this,typeof(IBnLINMonitorInternal),"BusType",typeof(torneTec.ToolAutomation.ControlDeskNG.BusType),"get_BusType");
            }
		}
		// state
		torneTec.ToolAutomation.ControlDeskNG.RunState torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.State
		{
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.RunState)this.dispatcher.PropertyGet(this,typeof(IBnLINMonitorInternal),"State",typeof(torneTec.ToolAutomation.ControlDeskNG.RunState),"get_State");
            }
		}
		// configuration
		torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitorConfiguration torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.Configuration
		{
            get
            {
                // The dispatcher is told that the result type is the internal configuration
                // interface, and the value is then cast to the public one, so the configuration
                // object must implement both.
                return (torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitorConfiguration)this.dispatcher.PropertyGet(this,typeof(IBnLINMonitorInternal),"Configuration",typeof(IBnLINMonitorConfigurationInternal),"get_Configuration");
            }
		}
		// remove
		void torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.Remove()
		{
            this.dispatcher.MethodVoid(this,typeof(IBnLINMonitorInternal),"Remove",new object[]{},new Type[]{},"Remove()");
		}
		// start
		void torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.Start()
		{
            this.dispatcher.MethodVoid(this,typeof(IBnLINMonitorInternal),"Start",new object[]{},new Type[]{},"Start()");
		}
		// stop
		void torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.Stop()
		{
            this.dispatcher.MethodVoid(this,typeof(IBnLINMonitorInternal),"Stop",new object[]{},new Type[]{},"Stop()");
		}
		// savedata
		void torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.SaveData( string LogFileFullPath, ControlDeskNG.LogFileFormat LogFileFormat)
		{
            // The argument array and the Type array must stay in the same order as the SaveData
            // signature; if they do not, the dispatcher cannot match the member.
            this.dispatcher.MethodVoid(this,typeof(IBnLINMonitorInternal),"SaveData",new object[]{LogFileFullPath,LogFileFormat},new Type[]{typeof(string),typeof(torneTec.ToolAutomation.ControlDeskNG.LogFileFormat)},"SaveData( String ,  LogFileFormat )");
		}
		// loaddata
		void torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor.LoadData( string LogFileFullPath, int LogFileSection)
		{
            this.dispatcher.MethodVoid(this,typeof(IBnLINMonitorInternal),"LoadData",new object[]{LogFileFullPath,LogFileSection},new Type[]{typeof(string),typeof(int)},"LoadData( String ,  int )");
		}


	}

    

}
