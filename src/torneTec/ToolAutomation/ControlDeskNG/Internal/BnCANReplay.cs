namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using GalviTia.Automation.Util;
  using torneTec.BusNavigator.Accessor;
  using torneTec.BusNavigator.Automation;
  using torneTec.BusNavigator.Automation.Internal;

  /// <summary>
  /// This class wraps a native IBnReplay that is addressed only by its serialization key. Each COM
  /// member of IBnCANReplay forwards through the dispatcher to the same-named member of
  /// IBnCANReplayInternal.
  /// </summary>
  [ComVisible(true),
  ClassInterface(ClassInterfaceType.None),
  ComDefaultInterface(typeof(IBnCANReplay))]
  public class BnCANReplay : torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay, IBnCANReplayInternal
  {
    #region attributes and constructor not for automation

    private IAutomationDispatcher dispatcher= new AutomationDispatcher();

    private string _key;

    private IBusAccessManager _keyaccess;

    private object _parent;

    private torneTec.ToolAutomation.ControlDeskNG.BusType _bustype;

    private IBnCANReplayConfigurationInternal _configuration;

    private IBnCollectionClearRemoveInternal _collection;

    /// <summary>Initializes a new instance of the <see cref="BnCANReplay"/> class.</summary>
    /// <param name="parent"> The parent.</param>
    /// <param name="replay"> The replay.</param>
    /// <param name="collection">The collection reference for remove operations</param>
    /// <param name="keyAccess">The serialization accessor</param>
    public BnCANReplay(object parent, IBnReplay replay, IBnCollectionClearRemoveInternal collection, IBusAccessManager keyAccess)
    {
      this.Parent = parent;
      this.KeyAccess = keyAccess;
      // KeyAccess must be set before GetKey runs. The configuration is built last so it receives
      // this fully initialized object and the same KeyAccess.
      this.Key = this.GetKey(replay);

      // The bus type is fixed to CAN for this class, and its setter is internal.
      this.BusType = torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN;
      this.Collection = collection;

      this.Configuration = new BnCANReplayConfiguration(this, replay, this.KeyAccess);
    }

    #endregion

#pragma warning disable 1591   // disable XML comment warnings
    #region IBnCANReplayInternal Members

    /// <summary>Gets or sets a unique key for this instance.</summary>
    /// <value>The key.</value>
    [Browsable(true),
    Category("XmlDocSummary"),
    Description("Gets a unique key for this instance.")]
    public string Key
    {
      get
      {
        return this._key;
      }

      internal set
      {
        this._key = value;
      }
    }

    /// <summary>Gets or sets the serialization accessor.</summary>
    /// <value>The serialization accessor.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Internal only: BusNavigator Serialization Service"),
    Browsable(true)]
    public IBusAccessManager KeyAccess
    {
      get
      {
        return this._keyaccess;
      }

      internal set
      {
        this._keyaccess = value;
      }
    }

    /// <summary>Gets item.</summary>
    /// <param name="Key">The key.</param>
    /// <returns> The object</returns>
    public IBnReplay GetItem(string Key)
    {
      // This throws rather than returning null once the key no longer resolves, so callers never
      // check for null.
      IBnReplay item = (IBnReplay)this.KeyAccess.GetItem(Key);
      if (item == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }

      return item;
    }

    /// <summary>Gets the key.</summary>
    /// <param name="Item">The item.</param>
    /// <returns>The serialization key</returns>
    public string GetKey(object Item)
    {
      return this.KeyAccess.GetSerializationInfo(Item);
    }

    /// <summary>Gets or sets the name of the object.</summary>
    /// <value>The name.</value>
    [Category("XmlDocSummary"),
    Description("Gets or sets the name of the object."),
    Browsable(true)]
    public string Name
    {
      get
      {
        return this.GetItem(this.Key).Name;
      }

      set
      {
        // Null or empty names are rejected before the native object is looked up, so the native
        // name stays unchanged.
        if (string.IsNullOrEmpty(value))
        {
          throw new ArgumentException("Name should not be null or empty.");
        }

        this.GetItem(this.Key).Name = value;
      }
    }

    /// <summary>Gets or sets the parent object.</summary>
    /// <value>The parent.</value>
    [Category("XmlDocSummary"),
    Description("Gets the parent object."),
    Browsable(true)]
    public object Parent
    {
      get
      {
        return this._parent;
      }

      internal set
      {
        this._parent = value;
      }
    }

    /// <summary>Gets the type of a bus system.</summary>
    /// <value>The type of a bus system.</value>
    [Category("XmlDocSummary"),
    Description("Gets the type of a bus system."),
    Browsable(true)]
    public torneTec.ToolAutomation.ControlDeskNG.BusType BusType
    {
      get
      {
        return this._bustype;
      }

      internal set
      {
        this._bustype = value;
      }
    }

    /// <summary>Gets or sets the activated flag.</summary>
    /// <value>The activated.</value>
    [Category("XmlDocSummary"),
    Description("Gets or sets the activated flag."),
    Browsable(true)]
    public bool Activated
    {
      get
      {
        // Activated has no cached copy; every read and write goes to the native Active flag.
        return this.GetItem(this.Key).Active;
      }

      set
      {
        this.GetItem(this.Key).Active = value;
      }
    }

    /// <summary>Gets current run state (Running, Stopped).</summary>
    /// <value>The current run state.</value>
    [Category("XmlDocSummary"),
    Description("Gets current run state (Running, Stopped)."),
    Browsable(true)]
    public torneTec.ToolAutomation.ControlDeskNG.RunState State
    {
      get
      {
        // State is derived from the native running flag on every read, so it is only ever Running
        // or Stopped.
        return this.GetItem(this.Key).IsReplayRunning ? torneTec.ToolAutomation.ControlDeskNG.RunState.Running : torneTec.ToolAutomation.ControlDeskNG.RunState.Stopped;
      }
    }

    /// <summary>Gets the configuration object.</summary>
    /// <value>The configuration object.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the configuration object."),
    Browsable(true)]
    public IBnCANReplayConfigurationInternal Configuration
    {
      get
      {
        return this._configuration;
      }

      internal set
      {
        this._configuration = value;
      }
    }

    /// <summary>Gets or sets the collection.</summary>
    /// <value>The collection.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Internal only."),
    Browsable(true)]
    public IBnCollectionClearRemoveInternal Collection
    {
      get
      {
        return this._collection;
      }

      set
      {
        this._collection = value;
      }
    }

    #endregion
#pragma warning restore 1591   // restore XML comment warnings

    #region IBnCANReplayInternal non-automation members

    /// <summary>Removes this instance from a collection.</summary>
    public void Remove()
    {
      // Without a collection, Remove does nothing. Removal is left to the collection so it can
      // also drop its cached wrapper.
      if (this.Collection != null)
      {
        this.Collection.Remove(this);
      }
    }

    /// <summary>Starts replay (write trace).</summary>
    /// <exception cref="InvalidOperationException">Replay is not activated.</exception>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="NullReferenceException">Item can not be null.</exception>
    public void Start()
    {
      if (!this.Activated)
      {
        throw new InvalidOperationException("Replay is not activated.");
      }

      // Start requires Activated. The running flag is read back after it is set, so a start that
      // does not take effect is reported as InvalidOperationException instead of passing silently.
      this.GetItem(this.Key).IsReplayRunning = true;
      if (!this.GetItem(this.Key).IsReplayRunning)
      {
        throw new InvalidOperationException("Start replay failed.");
      }
    }

    /// <summary>Stops replay (write trace).</summary>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    /// <exception cref="InvalidOperationException">Replay is not activated.</exception>
    /// <exception cref="NullReferenceException">Item can not be null.</exception>
    public void Stop()
    {
      // Stop has the same Activated precondition, so a replay that was deactivated while running
      // cannot be stopped through this method.
      if (!this.Activated)
      {
        throw new InvalidOperationException("Replay is not activated.");
      }

      this.GetItem(this.Key).IsReplayRunning = false;
      if (this.GetItem(this.Key).IsReplayRunning)
      {
        throw new InvalidOperationException("Stop replay failed.");
      }
    }

    #endregion

    #region IBnCANReplay Members

    // added from IBnCANReplayInternal
    string IBnCANReplay.Name
    {
      get { return (string)dispatcher.PropertyGet(this, typeof(IBnCANReplayInternal), "Name", typeof(string), "get_Name"); }
      set { dispatcher.PropertySet(this, typeof(IBnCANReplayInternal), "Name", value, typeof(string), "set_Name"); }
    }

    // added from IBnCANReplayInternal
    object IBnCANReplay.Parent
    {
      get { return dispatcher.PropertyGet(this, typeof(IBnCANReplayInternal), "Parent", typeof(object), "get_Parent"); }
    }

    // added from IBnCANReplayInternal
    torneTec.ToolAutomation.ControlDeskNG.BusType IBnCANReplay.BusType
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.BusType)dispatcher.PropertyGet(this, typeof(IBnCANReplayInternal), "BusType", typeof(torneTec.ToolAutomation.ControlDeskNG.BusType), "get_BusType"); }
    }

    // added from IBnCANReplayInternal
    bool IBnCANReplay.Activated
    {
      get { return (bool)dispatcher.PropertyGet(this, typeof(IBnCANReplayInternal), "Activated", typeof(bool), "get_Activated"); }
      set { dispatcher.PropertySet(this, typeof(IBnCANReplayInternal), "Activated", value, typeof(bool), "set_Activated"); }
    }

    // added from IBnCANReplayInternal
    torneTec.ToolAutomation.ControlDeskNG.RunState IBnCANReplay.State
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.RunState)dispatcher.PropertyGet(this, typeof(IBnCANReplayInternal), "State", typeof(torneTec.ToolAutomation.ControlDeskNG.RunState), "get_State"); }
    }

    // added from IBnCANReplayInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnCANReplayConfiguration IBnCANReplay.Configuration
    {
      // The dispatcher is given the internal configuration type, and the cast then requires the
      // returned object to implement the public configuration interface as well.
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnCANReplayConfiguration)dispatcher.PropertyGet(this, typeof(IBnCANReplayInternal), "Configuration", typeof(IBnCANReplayConfigurationInternal), "get_Configuration"); }
    }

    // added from IBnCANReplayInternal
    void torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay.Remove()
    {
      dispatcher.MethodVoid(this, typeof(IBnCANReplayInternal), "Remove", new object[] {}, new Type[] {}, "Remove()");
    }

    // added from IBnCANReplayInternal
    void torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay.Start()
    {
      dispatcher.MethodVoid(this, typeof(IBnCANReplayInternal), "Start", new object[] {}, new Type[] {}, "Start()");
    }

    // added from IBnCANReplayInternal
    void torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay.Stop()
    {
      dispatcher.MethodVoid(this, typeof(IBnCANReplayInternal), "Stop", new object[] {}, new Type[] {}, "Stop()");
    }
    #endregion
  }
}
