/*
 * Wraps one internal logging object that is identified only by a serialization key obtained from
 * KeyAccess. Name, Activated, State, Start and Stop do not cache internal state; each one looks up
 * the internal object again through GetItem(Key). Parent, BusType, Configuration and the owning
 * collection are stored once, in the constructor. The explicit COM interface members do not call
 * the public members directly: each passes the member name, the IBnLoggerInternal type and a
 * signature string to the automation dispatcher.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	using torneTec.BusNavigator.Accessor;
	using torneTec.BusNavigator.Automation;

	using torneTec.ToolAutomation.ControlDeskNG;

	using GalviTia.Automation.Util;

	using CmnDsTypes = torneTec.ToolAutomation.ControlDeskNG;
	using BnInternal = torneTec.BusNavigator.Automation.Internal;

	/// <summary>
	/// Description of BnLogger.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface( ClassInterfaceType.None )]
	[ComDefaultInterface( typeof( CmnDsTypes.IBnLogger ) )]
	public class BnLogger : CmnDsTypes.IBnLogger, IBnLoggerInternal
	{
		#region IBnLogger implementation

	    /// <summary>
	    /// Each wrapper has its own dispatcher instance, which every explicit interface member
	    /// below goes through.
	    /// </summary>
	    private IAutomationDispatcher dispatcher = new AutomationDispatcher();

	    string CmnDsTypes.IBnLogger.Name
	    {
			get { return ((string)(this.dispatcher.PropertyGet(this, typeof(IBnLoggerInternal), "Name", typeof(string), "get_Name"))); }
			set { this.dispatcher.PropertySet(this, typeof(IBnLoggerInternal), "Name", value, typeof(string), "set_Name"); }
		}

	    object CmnDsTypes.IBnLogger.Parent
	    {
			get { return this.dispatcher.PropertyGet(this, typeof(IBnLoggerInternal), "Parent", typeof(object), "get_Parent"); }
		}

	    CmnDsTypes.BusType CmnDsTypes.IBnLogger.BusType
	    {
			get { return ((CmnDsTypes.BusType)(this.dispatcher.PropertyGet(this, typeof(IBnLoggerInternal), "BusType", typeof(CmnDsTypes.BusType), "get_BusType"))); }
		}

	    bool CmnDsTypes.IBnLogger.Activated
	    {
			get { return ((bool)(this.dispatcher.PropertyGet(this, typeof(IBnLoggerInternal), "Activated", typeof(bool), "get_Activated"))); }
			set { this.dispatcher.PropertySet(this, typeof(IBnLoggerInternal), "Activated", value, typeof(bool), "set_Activated"); }
		}

	    CmnDsTypes.RunState CmnDsTypes.IBnLogger.State
	    {
			get { return ((CmnDsTypes.RunState)(this.dispatcher.PropertyGet(this, typeof(IBnLoggerInternal), "State", typeof(CmnDsTypes.RunState), "get_State"))); }
		}

	    CmnDsTypes.IBnLoggerConfiguration CmnDsTypes.IBnLogger.Configuration
	    {
			// The value type passed to the dispatcher is the internal configuration interface, and
			// the result is then cast to the public IBnLoggerConfiguration.
			get { return ((CmnDsTypes.IBnLoggerConfiguration)(this.dispatcher.PropertyGet(this, typeof(IBnLoggerInternal), "Configuration", typeof(IBnLoggerConfigurationInternal), "get_Configuration"))); }
		}
		
		void CmnDsTypes.IBnLogger.Remove()
		{
			this.dispatcher.MethodVoid(this, typeof(IBnLoggerInternal), "Remove", new Object[0], new Type[0], "Remove()");
		}
		
		void CmnDsTypes.IBnLogger.Start()
		{
			this.dispatcher.MethodVoid(this, typeof(IBnLoggerInternal), "Start", new Object[0], new Type[0], "Start()");
		}
		
		void CmnDsTypes.IBnLogger.Stop()
		{
			this.dispatcher.MethodVoid(this, typeof(IBnLoggerInternal), "Stop", new Object[0], new Type[0], "Stop()");
		}
		
		#endregion
		
		/// <summary>
		/// Serialization key of the wrapped internal logging object, set in the constructor; every
		/// live property read and write resolves the object through it.
		/// </summary>
		private string _key;

		private IBusAccessManager _keyaccess;

		private object _parent;

		private CmnDsTypes.BusType _bustype;

		private IBnLoggerConfigurationInternal _configuration;

		/// <summary>
		/// Owning collection used by Remove; when it is null, Remove does nothing.
		/// </summary>
		private IBnCollectionClearRemoveInternal _collection;
		
		/// <summary>
		/// Gets a unique key for this instance.
		/// </summary>
		[Browsable(true)]
		[Description("Gets a unique key for this instance.")]
		[Category( "XmlDocSummary" )]
		public string Key
		{
			get { return _key; }
			internal set {
				_key = value;
			}
		}

		/// <summary>
		/// Internal only: BusNavigator Serialization Service 
		/// </summary>
		[Browsable(true)]
		[Description("Internal only: BusNavigator Serialization Service")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category( "XmlDocSummary" )]
		public IBusAccessManager KeyAccess
		{
			get { return _keyaccess; }
			internal set {
				_keyaccess = value;
			}
		}

		/// <summary>
		/// Returns the BusNavigatorinternal object.
		/// </summary>
        public BnInternal.IBnLogging GetItem(string Key)
		{
            // KeyAccess resolves the key on every call, so callers always see the current internal
            // object. A null result means the object no longer exists and is reported as an
            // exception, which means callers of GetItem never receive null.
            BnInternal.IBnLogging tmpitem = (BnInternal.IBnLogging)(KeyAccess.GetItem(Key));
			if (tmpitem == null)
			{
				throw new System.NullReferenceException("Object is not valid any more.");
			}
			return tmpitem;
		}

		/// <summary>
		/// Returns the serialization info for the BusNavigator object.
		/// </summary>
		public string GetKey(object Item)
		{
			return KeyAccess.GetSerializationInfo(Item);
		}

		/// <summary>
		/// Gets or sets the name of the object.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets the name of the object.")]
		[Category( "XmlDocSummary" )]
		public string Name
		{
			get {
				return GetItem(Key).Name;
			}
			set {
				// Null and "" are rejected before the internal object is touched, but a
				// whitespace-only name such as " " passes through.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentException("Name should not be null or empty.");
				}
				GetItem(Key).Name = value;
			}
		}

		/// <summary>
		/// Gets the parent object.
		/// </summary>
		[Browsable(true)]
		[Description("Gets the parent object.")]
		[Category( "XmlDocSummary" )]
		public object Parent
		{
			get { return _parent; }
			internal set {
				_parent = value;
			}
		}

		/// <summary>
		/// Gets the type of a bus system.
		/// </summary>
		[Browsable(true)]
		[Description("Gets the type of a bus system.")]
		[Category( "XmlDocSummary" )]
		public CmnDsTypes.BusType BusType
		{
			get { return _bustype; }
			internal set {
				_bustype = value;
			}
		}

		/// <summary>
		/// Gets or sets the activated flag.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets the activated flag.")]
		[Category( "XmlDocSummary" )]
		public bool Activated
		{
			get {
                // Activated is not stored locally; it reads and writes the internal Enabled flag
                // directly.
                return GetItem(Key).Enabled;
			}
			set {
                GetItem(Key).Enabled = value;
			}
		}

		/// <summary>
		/// Gets current run state (Running, Stopped).
		/// </summary>
		[Browsable(true)]
		[Description("Gets current run state (Running, Stopped).")]
		[Category( "XmlDocSummary" )]
		public CmnDsTypes.RunState State
		{
			get {
                // Only two results are possible here: IsLoggingRunning true gives Running, and
                // false gives Stopped.
                if (GetItem(Key).IsLoggingRunning)
				{
					return CmnDsTypes.RunState.Running;
				}
				else
				{
                    return CmnDsTypes.RunState.Stopped;
				}
			}
		}

		/// <summary>
		/// Gets the configuration object.
		/// </summary>
		[Browsable(true)]
		[Description("Gets the configuration object.")]
		[Category( "XmlDocSummary" )]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnLoggerConfigurationInternal Configuration
		{
			get { return _configuration; }
			internal set {
				_configuration = value;
			}
		}

		/// <summary>
		/// Internal only.
		/// </summary>
		[Browsable(true)]
		[Description("Internal only.")]
		[Category( "XmlDocSummary" )]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnCollectionClearRemoveInternal Collection
		{
			get { return _collection; }
			set {
				_collection = value;
			}
		}
		
		public BnLogger(object parent, BnInternal.IBnLogging logger, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
		{
			Parent = parent;
			// KeyAccess must be assigned before GetKey is called on the next line, because GetKey
			// reads it; swapping these two lines would fail on a null KeyAccess.
			KeyAccess = keyAccess;
			Key = GetKey(logger);
			// BusType is always set to btCAN here, whatever the wrapped logger is, and nothing
			// else in this class changes it.
			BusType = CmnDsTypes.BusType.btCAN;
			Collection = collection;
			// Receives the logger's HostLoggingOptions, this wrapper as its parent, and the
			// KeyAccess already assigned above.
			Configuration = new BnLoggerConfiguration(this, logger.HostLoggingOptions, KeyAccess);
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Remove logger from this collection
		/// </summary>
		public void Remove()
		{
			if (Collection != null)
			{
				// Passes the wrapper itself, so the collection can find it by its Key and drop
				// both its cache entry and the internal item.
				Collection.Remove(this);
			}
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Start logging of recorded data
		/// </summary>
		public void Start()
		{
			// Start refuses to run unless the logger is activated, and Stop applies the same
			// check, so a deactivated logger can be neither started nor stopped.
			if (!Activated)
			{
				throw new System.InvalidOperationException("Logger is not activated.");
			}

		    GetItem(Key).IsLoggingRunning = true;
            
            // Reads the flag back through a fresh lookup to confirm that the internal object
            // accepted the write. For example, if it still reports false after being set to true,
            // the start counts as failed.
            if (!GetItem(Key).IsLoggingRunning)
            {
                throw new System.InvalidOperationException("Start logger failed.");
            }
        }

		/// <summary>
		/// Documentation from IasiGen.
		///  Stop logging of recorded data
		/// </summary>
		public void Stop()
		{
			if (!Activated)
			{
				throw new System.InvalidOperationException("Logger is not activated.");
			}

		    GetItem(Key).IsLoggingRunning = false;

		    // Mirror of the Start check: if the flag still reads true after being set to false,
		    // the stop counts as failed.
		    if (GetItem(Key).IsLoggingRunning)
		    {
		        throw new System.InvalidOperationException("Stop logger failed.");
		    }
        }
	}
}
