/*
 * Wraps one monitor of the internal BusNavigator object model for COM clients. The wrapper stores
 * only a key, and Name, State, Start, Stop, SaveData and LoadData each resolve the live internal
 * monitor through KeyAccess.GetItem(Key) on every call, so they throw once that key no longer
 * resolves. Parent, BusType, Configuration and Collection are plain fields fixed when the
 * constructor runs. The explicit IBnMonitor members hand the interface type, member name,
 * arguments and signature to the dispatcher rather than calling the public members themselves.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using GalviTia.Automation.Util;

	///<summary>Represents a single monitor.</summary>
	[ComVisibleAttribute(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnMonitor))]
	public class BnMonitor : IBnMonitorInternal, IBnMonitor
	{
		#region IBnMonitor Members
		/// <summary>
		/// One dispatcher per wrapper instance, shared by every explicit IBnMonitor member below.
		/// </summary>
		private readonly IAutomationDispatcher dispatcher = new AutomationDispatcher();
		string IBnMonitor.Name
		{
			get { return (string)dispatcher.PropertyGet(this, typeof(IBnMonitorInternal), "Name", typeof(string), "get_Name"); }
			set { dispatcher.PropertySet(this, typeof(IBnMonitorInternal), "Name", value, typeof(string), "set_Name"); }
		}

		object IBnMonitor.Parent
		{
			get { return dispatcher.PropertyGet(this, typeof(IBnMonitorInternal), "Parent", typeof(object), "get_Parent"); }
		}

		BusType IBnMonitor.BusType
		{
			get { return (BusType)dispatcher.PropertyGet(this, typeof(IBnMonitorInternal), "BusType", typeof(BusType), "get_BusType"); }
		}

		RunState IBnMonitor.State
		{
			get { return (RunState)dispatcher.PropertyGet(this, typeof(IBnMonitorInternal), "State", typeof(RunState), "get_State"); }
		}

		IBnMonitorConfiguration IBnMonitor.Configuration
		{
			// Requests the value typed as IBnMonitorConfigurationInternal and casts the result to
			// the public IBnMonitorConfiguration.
			get { return (IBnMonitorConfiguration)dispatcher.PropertyGet(this, typeof(IBnMonitorInternal), "Configuration", typeof(IBnMonitorConfigurationInternal), "get_Configuration"); }
		}

		void IBnMonitor.Remove()
		{
			dispatcher.MethodVoid(this, typeof(IBnMonitorInternal), "Remove", new object[]{}, new Type[]{}, "Remove()");
		}

		void IBnMonitor.Start()
		{
			dispatcher.MethodVoid(this, typeof(IBnMonitorInternal), "Start", new object[]{}, new Type[]{}, "Start()");
		}

		void IBnMonitor.Stop()
		{
			dispatcher.MethodVoid(this, typeof(IBnMonitorInternal), "Stop", new object[]{}, new Type[]{}, "Stop()");
		}

		void IBnMonitor.SaveData(String LogFileFullPath, LogFileFormat LogFileFormat)
		{
			dispatcher.MethodVoid(this, typeof(IBnMonitorInternal), "SaveData", new object[]{LogFileFullPath, LogFileFormat}, new Type[]{typeof(String), typeof(LogFileFormat)}, "SaveData( String ,  LogFileFormat )");
		}

		void IBnMonitor.LoadData(String LogFileFullPath, int LogFileSection)
		{
			dispatcher.MethodVoid(this, typeof(IBnMonitorInternal), "LoadData", new object[]{LogFileFullPath, LogFileSection}, new Type[]{typeof(String), typeof(int)}, "LoadData( String ,  int )");
		}



		#endregion



		#region Attribute Fields of IBnMonitor 

		/// <summary>
		/// Serialization key from KeyAccess.GetSerializationInfo; it is the only link to the
		/// internal monitor and is resolved again on each live access.
		/// </summary>
		string _key;
		torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;
		object _parent;
		BusType _bustype;
		IBnMonitorConfigurationInternal _configuration;
		/// <summary>
		/// Owning collection that Remove delegates to; when it is null, Remove does nothing.
		/// </summary>
		IBnCollectionClearRemoveInternal _collection;

		#endregion
		#region Attribute Properties of IBnMonitor 

		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets a unique key for this instance.")]
		public string Key
		{
			get
			{
				return _key;
			}

			internal set
			{
				_key=value;
			}
		}

		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Internal only: BusNavigator Serialization Service")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess
		{
			get
			{
				return _keyaccess;
			}

			internal set
			{
				_keyaccess=value;
			}
		}

		#endregion
		#region Remove / Attribute Methods of IBnMonitor 

		///<summary>This property returns an internal object of BusNavigators object model.</summary>
		public torneTec.BusNavigator.Automation.Internal.IBnMonitor GetItem(string Key)
		{
			// Casts whatever KeyAccess returns for the key to the internal monitor type. A null
			// result means the internal object is gone and is reported as a NullReferenceException
			// instead of being returned.
			torneTec.BusNavigator.Automation.Internal.IBnMonitor operationResult=(torneTec.BusNavigator.Automation.Internal.IBnMonitor)KeyAccess.GetItem(Key) ;
			if (null==operationResult)
			{
				throw new NullReferenceException("Object is not valid any more.");
			}
			else
			{
				return operationResult;
			}
		}

		///<summary>Internal only: Protected Property to Serialize the internal BusNavigator object</summary>
		public string GetKey(object Item)
		{
			// Needs KeyAccess to be set already, which is why the constructor assigns KeyAccess
			// before Key.
			return KeyAccess.GetSerializationInfo(Item);
		}
		#endregion


		#region Attribute Methods of IBnMonitor 

		#region Attribute Methods of IBnMonitor 

		///<summary>Gets or sets the name of the object.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets or sets the name of the object.")]
		public string Name
		{
			get
			{
				// Not cached: the name is read from the internal monitor each time, so renames
				// made through the internal model are visible here.
				return GetItem(Key).Name;
			}
			set
			{
				// CHECK_VALID_MEANINGFULL 
				if (string.IsNullOrEmpty(value))
				{
					// Null and empty names are rejected before the internal monitor is resolved,
					// so such a name never reaches it.
					throw new ArgumentException("Name should not be null or empty.");
				}

				GetItem(Key).Name = value;
			}
		}
		#endregion

		#region Attribute Methods of IBnMonitor 

		///<summary>Gets the parent object.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets the parent object.")]
		public object Parent
		{
			get
			{
				return _parent;
			}

			internal set
			{
				_parent=value;
			}
		}
		#endregion

		#region Attribute Methods of IBnMonitor 

		///<summary>Gets the type of a bus system.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets the type of a bus system.")]
		public BusType BusType
		{
			get
			{
				// Set to btALL by the constructor; only the internal setter can change it.
				return _bustype;
			}

			internal set
			{
				_bustype=value;
			}
		}

		#endregion

		#region Attribute Methods of IBnMonitor 

		///<summary>Gets current run state (Running, Stopped).</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets current run state (Running, Stopped).")]
		public RunState State
		{
			get
			{
				// Maps the internal IsMonitoring flag: true gives Running, false gives Stopped; no
				// other RunState value comes from here.
				if(GetItem(Key).IsMonitoring == true)
				{
					return RunState.Running;
				}
				else
				{
					return RunState.Stopped;
				}
			}
		}

		#endregion

		#region Attribute Methods of IBnMonitor 

		///<summary>Gets the configuration object.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets the configuration object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnMonitorConfigurationInternal Configuration
		{
			get
			{
				// Created once in the constructor from the internal monitor's
				// HostMonitoringOptions, not resolved by key like Name or State.
				return _configuration;
			}

			internal set
			{
				_configuration=value;
			}
		}

		#endregion

		#region Attribute Methods of IBnMonitor 

		///<summary>Internal only.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Internal only.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnCollectionClearRemoveInternal Collection
		{
			get
			{
				return _collection;
			}

			set
			{
				_collection=value;
			}
		}
		#endregion

		#region Method Methods of IBnMonitor 

		///<summary>Removes this monitor from the collection of monitors (IBnMonitors).</summary>
		public void Remove()
		{
			// CHECK_VALID_MEANINGFULL 
			if (Collection != null)
			{
				// Removal is left to the owning collection, which receives this wrapper and takes
				// care of the internal model.
				Collection.Remove(this);
			}
		}
		#endregion

		#region Method Methods of IBnMonitor 

		///<summary>Triggers a recording of the monitoring session.</summary>
		public void Start()
		{
			// CHECK_VALID_MEANINGFULL 
			GetItem(Key).IsMonitoring = true;

			// CHECK_RESULT 
			if (GetItem(Key).IsMonitoring == false)
			{
				// IsMonitoring is read back after being set, through a second GetItem call, so a
				// start the internal monitor does not take surfaces as an exception instead of
				// passing silently.
				throw new InvalidOperationException("Start monitor failed.");
			}
		}
		#endregion

		#region Method Methods of IBnMonitor 

		///<summary>Stops the recording of the monitoring session.</summary>
		public void Stop()
		{
			// CHECK_VALID_MEANINGFULL 
			GetItem(Key).IsMonitoring = false;

			// CHECK_RESULT 
			if (GetItem(Key).IsMonitoring == true)
			{
				// Same read-back check as Start, for the opposite flag value.
				throw new InvalidOperationException("Stop monitor failed.");
			}
		}
		#endregion

		#region Method Methods of IBnMonitor 

		///<summary>Saves the recorded monitoring data to the indicated file</summary>
		public void SaveData(string LogFileFullPath, LogFileFormat LogFileFormat)
		{
			// CHECK_VALID_MEANINGFULL 
			if (String.IsNullOrEmpty(LogFileFullPath))
			{
				// Validation happens before the internal monitor is resolved, so a null or empty
				// path fails here with ArgumentException.
				throw new ArgumentException("LogFileFullPath should not be null or empty.");
			}

			GetItem(Key).SaveMonitoringData(LogFileFullPath);
		}
		#endregion

		#region Method Methods of IBnMonitor 

		///<summary>Load the monitoring data from the indicated file</summary>
		public void LoadData(string LogFileFullPath, int LogFileSection)
		{
			// CHECK_VALID_MEANINGFULL 
			if (String.IsNullOrEmpty(LogFileFullPath))
			{
				throw new ArgumentException("LogFileFullPath should not be null or empty.");
			}

			// Checking existence here makes a missing file fail with ArgumentException before the
			// internal monitor is resolved or asked to load.
			if(System.IO.File.Exists(LogFileFullPath) == false)
			{
						throw new ArgumentException("LogFileFullPath does not exist.");
			}

			// LogFileSection is forwarded unchecked; its valid range is left to the internal
			// monitor.
			GetItem(Key).LoadMonitoringData(LogFileFullPath, LogFileSection);
		}
		#endregion
		#endregion

		#region Constructor of IBnMonitor 
		///<summary>Constructor.</summary>
		public BnMonitor(
			object parent,
			torneTec.BusNavigator.Automation.Internal.IBnMonitor monitor,		
			IBnCollectionClearRemoveInternal collection,
			torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
		{
			// PROPERTIES_SET
			Parent=parent;
			// KeyAccess must be assigned before Key, because GetKey reads it.
			KeyAccess = keyAccess;
			// Only the key of monitor is stored; the reference itself is used again just for
			// HostMonitoringOptions below.
			Key = GetKey(monitor);
			// Fixed to btALL; the internal monitor is not consulted for the bus type.
			BusType=BusType.btALL; 
			// Stored for Remove; a null collection is allowed and turns Remove into a no-op.
			Collection = collection;
			// Passing this makes the monitor wrapper the configuration's parent; a null monitor
			// throws a NullReferenceException here when HostMonitoringOptions is read.
			Configuration = new BnMonitorConfiguration(this, monitor.HostMonitoringOptions, KeyAccess);
		}
		#endregion

	}
}
