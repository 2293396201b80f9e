/*
 * Wraps a single BusNavigator replay object, found by its serialization key through
 * IBusAccessManager, as the COM-visible IBnReplay. Each explicit IBnReplay member passes its call
 * through the automation dispatcher to the matching public IBnReplayInternal member. Name,
 * Activated, State, Start and Stop resolve the underlying replay again on each use and throw
 * NullReferenceException once it can no longer be found. Parent, BusType and Configuration are set
 * in the constructor, and Collection is used by Remove to take this wrapper out of its owning
 * collection.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
  /// <summary>
  /// Implements the IBnReplay interface.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(IBnReplay))]
  public class BnReplay : IBnReplay, IBnReplayInternal
  {
    #region Private attribute declarations

    /// <summary>
    /// Serialization key of the wrapped replay, produced in the constructor by GetKey.
    /// </summary>
    private string _key;
    private IBusAccessManager _keyaccess;
    private object _parent;
    private BusType _bustype;
    /// <summary>
    /// Created in the constructor from the same underlying replay, with this object as its parent.
    /// </summary>
    private IBnReplayConfigurationInternal _configuration;
    /// <summary>
    /// Owning collection; Remove does nothing while it is null.
    /// </summary>
    private IBnCollectionClearRemoveInternal _collection;
    /// <summary>
    /// Each explicit IBnReplay member routes through this to the IBnReplayInternal member it names.
    /// </summary>
    private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

    #endregion // Private attribute declarations

    #region IBnReplay implementation

    string IBnReplay.Name
    {
      get
      {
        return (System.String)this.dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Name", typeof(string), "get_Name");
      }
      set
      {
        // Arrives at the Name setter, which rejects null and empty values before touching the
        // underlying replay.
        this.dispatcher.PropertySet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Name", value, typeof(string), "set_Name");
      }
    }

    object IBnReplay.Parent
    {
      get
      {
        return this.dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Parent", typeof(object), "get_Parent");
      }
    }

    BusType IBnReplay.BusType
    {
      get
      {
        return (BusType)this.dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "BusType", typeof(BusType), "get_BusType");
      }
    }

    bool IBnReplay.Activated
    {
      get
      {
        return (System.Boolean)this.dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Activated", typeof(bool), "get_Activated");
      }
      set
      {
        this.dispatcher.PropertySet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Activated", value, typeof(bool), "set_Activated");
      }
    }

    RunState IBnReplay.State
    {
      get
      {
        return (RunState)this.dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "State", typeof(RunState), "get_State");
      }
    }

    IBnReplayConfiguration IBnReplay.Configuration
    {
      get
      {
        // The dispatcher is told the internal configuration type, and its result is cast to the
        // public IBnReplayConfiguration.
        return (torneTec.ToolAutomation.ControlDeskNG.IBnReplayConfiguration)this.dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Configuration", typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayConfigurationInternal), "get_Configuration");
      }
    }

    void IBnReplay.Remove()
    {
      this.dispatcher.MethodVoid(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Remove", new object[] {  }, new Type[] {  }, "Remove()");
    }

    void IBnReplay.Start()
    {
      this.dispatcher.MethodVoid(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Start", new object[] {  }, new Type[] {  }, "Start()");
    }

    void IBnReplay.Stop()
    {
      this.dispatcher.MethodVoid(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnReplayInternal), "Stop", new object[] {  }, new Type[] {  }, "Stop()");
    }

    #endregion // IBnReplay implementation

    #region Reference des Requirements für IBnReplay

    /// <summary>
    /// Gets a unique key for this instance.
    /// </summary>
    [Category("XmlDocSummary")]
    [Description("Gets a unique key for this instance.")]
    [Browsable(true)]
    public string Key
    {
      get { return _key; }
      internal set { _key = value; }
    }
    /// <summary>
    /// Internal only: BusNavigator Serialization Service
    /// </summary>
    [Category("XmlDocSummary")]
    [Description("Internal only: BusNavigator Serialization Service")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Browsable(true)]
    public IBusAccessManager KeyAccess
    {
      get { return _keyaccess; }
      internal set { _keyaccess = value; }
    }
    /// <summary>
    /// Gets the collection replay object.
    /// </summary>
    public torneTec.BusNavigator.Automation.Internal.IBnReplay GetItem(string Key)
    {
      // Resolved on every call, so a replay removed underneath this wrapper is reported as
      // NullReferenceException, not as a stale object.
      torneTec.BusNavigator.Automation.Internal.IBnReplay replay = (torneTec.BusNavigator.Automation.Internal.IBnReplay)KeyAccess.GetItem(Key);
      if (replay == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }
      return replay;
    }
    /// <summary>
    /// Gets the bus navigator serialization info.
    /// </summary>
    public string GetKey(object Item)
    {
      return KeyAccess.GetSerializationInfo(Item);
    }
    /// <summary>
    /// Gets or sets the name of the object.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Gets or sets the name of the object.")]
    public string Name
    {
      get
      {
        return GetItem(Key).Name;
      }
      set
      {
        // Validation happens before the underlying replay is resolved, so an empty name throws
        // ArgumentException even if that replay is gone.
        if (String.IsNullOrEmpty(value))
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
    [Category("XmlDocSummary")]
    [Description("Gets the parent object.")]
    public object Parent
    {
      get { return _parent; }
      internal set { _parent = value; }
    }
    /// <summary>
    /// Gets the type of a bus system.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Gets the type of a bus system.")]
    public BusType BusType
    {
      // Stored once in the constructor, not read from the underlying replay.
      get { return _bustype; }
      internal set { _bustype = value; }
    }
    /// <summary>
    /// Gets or sets the activated flag.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Gets or sets the activated flag.")]
    public bool Activated
    {
      get
      {
        // Maps onto the underlying replay's Active flag; Start and Stop both require it to be
        // true.
        return GetItem(Key).Active;
      }
      set
      {
        GetItem(Key).Active = value;
      }
    }
    /// <summary>
    /// Gets current run state (Running, Stopped).
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Gets current run state (Running, Stopped).")]
    public RunState State
    {
      get
      {
        // Only two states exist here: IsReplayRunning true gives Running, false gives Stopped.
        bool running = GetItem(Key).IsReplayRunning;
        if (running)
        {
          return RunState.Running;
        }
        else
        {
          return RunState.Stopped;
        }
      }
    }
    /// <summary>
    /// Gets the configuration object.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Gets the configuration object.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public IBnReplayConfigurationInternal Configuration
    {
      get { return _configuration; }
      internal set { _configuration = value; }
    }
    /// <summary>
    /// Internal only.
    /// </summary>
    [Category("XmlDocSummary")]
    [Description("Internal only.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Browsable(true)]
    public IBnCollectionClearRemoveInternal Collection
    {
      get { return _collection; }
      // Unlike the other properties this setter is public, so the owning collection can be
      // replaced after construction.
      set { _collection = value; }
    }
    #endregion //Reference des Requirements für IBnReplay

    #region constructor

    /// <summary>
    /// The constructor of this instance.
    /// </summary>
    public BnReplay(object parent, torneTec.BusNavigator.Automation.Internal.IBnReplay replay, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
    {
			this.Parent = parent;
      // KeyAccess must be assigned before GetKey is called, since GetKey asks it for the
      // serialization info.
      this.KeyAccess = keyAccess;
      this.Key = GetKey(replay);
      // Set to CAN whatever the wrapped replay is.
      this.BusType = BusType.btCAN;
      this.Collection = collection;
			// Built last, once KeyAccess is available to the configuration.
			this.Configuration = new BnReplayConfiguration(this, replay, this.KeyAccess);
    }

    #endregion //constructor

    #region public methods

    /// <summary>
    /// Removes this instance from its parent collection.
    /// </summary>
    public void Remove()
    {
      if (Collection != null)
      {
        // Passes this wrapper itself, which the collection's Remove uses to find the item to
        // remove.
        Collection.Remove(this);
      }
    }
    /// <summary>
    /// Starts the replay process.
    /// </summary>
    public void Start()
    {
      // An inactive replay cannot be started; the check reads Active from the underlying replay.
      if (!this.Activated)
      {
        throw new System.InvalidOperationException("Replay is not activated.");
      }
      // The flag is written and then read back from a freshly resolved replay; if the underlying
      // replay refuses to start, the read gives false and "Start replay failed." is thrown.
      GetItem(Key).IsReplayRunning = true;
      if (!GetItem(Key).IsReplayRunning)
      {
        throw new System.InvalidOperationException("Start replay failed.");
      }
    }
    /// <summary>
    /// Stops the replay process.
    /// </summary>
    public void Stop()
    {
      // Stopping also requires the replay to be activated, so an inactive replay throws here even
      // if it is not running.
      if (!this.Activated)
      {
        throw new System.InvalidOperationException("Replay is not activated.");
      }
      this.GetItem(Key).IsReplayRunning = false;
      // Reads the flag back after writing it; still true means the underlying replay did not stop.
      if (this.GetItem(Key).IsReplayRunning)
      {
        throw new System.InvalidOperationException("Stop replay failed.");
      }
    }

    #endregion // public methods
  }
}
