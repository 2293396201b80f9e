/*
 * Wraps one processor from a bus configuration so that automation clients can reach it through
 * COM. The wrapper keeps only a serialization key from the access manager and looks the live
 * processor up again on each use through GetItem, which fails once the key no longer resolves. The
 * constructor builds the bus-system collection from the processor's hardware list and also fills
 * the CAN, LIN and FlexRay properties from that same list. The explicit IBnBusPlatform members do
 * not read fields directly: each one goes through the automation dispatcher, naming the matching
 * IBnBusPlatformInternal member to call. KeyAccess has to be set before any key work, because
 * GetKey and GetItem both depend on it.
 */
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
  /// COM-visible with no generated class interface, so COM clients see IBnBusPlatform as the
  /// default interface, which is served by the explicit members further down.
  /// </summary>
  [ComVisible(true),
  ClassInterface(ClassInterfaceType.None),
  ComDefaultInterface(typeof(IBnBusPlatform))]
  public class BnBusPlatform : IBnBusPlatformInternal, torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform
  {
    #region attributes and constructor not for automation

    /// <summary>
    /// Each instance has its own dispatcher, and every explicit IBnBusPlatform member routes its
    /// call through it.
    /// </summary>
    private IAutomationDispatcher dispatcher= new AutomationDispatcher();

    /// <summary>
    /// Holds the processor's serialization key, not the processor itself; Name and GetItem resolve
    /// the processor from this value on every call.
    /// </summary>
    private string _key;

    private IBusAccessManager _keyaccess;

    private IBnSystemInternal _parent;

    private IBnBusSystemsInternal _bussystems;

    private IBnCANBusSystemInternal _canbussystem;

    private IBnLINBusSystemInternal _linbussystem;

    private IBnFlexRayBusSystemInternal _flexraybussystem;

    /// <summary>
    /// The constructor never assigns this, so Platform returns null unless the internal setter is
    /// used.
    /// </summary>
    private object _platform;

    /// <summary>Initializes a new instance of the <see cref="BnBusPlatform"/> class.</summary>
    /// <param name="parent">  The parent.</param>
    /// <param name="processor">  The hardware configuration.</param>
    /// <param name="collection">The collection reference for remove operations</param>
    /// <param name="keyAccess">  The serialization accessor</param>
    public BnBusPlatform(IBnSystemInternal parent, IBnProcessor processor, IBnBusPlatformsInternal collection, IBusAccessManager keyAccess)
    {
      this.Parent = parent;
      // KeyAccess must be assigned before the next line, because GetKey calls
      // KeyAccess.GetSerializationInfo and would fail if it were still null.
      this.KeyAccess = keyAccess;
      this.Key = this.GetKey(processor);

      // create child items
      this.BusSystems = new BnBusSystems(this, processor.Hardwares, keyAccess);

      // exception: bus systems are also accessible via direct properties (outside the collection interface)
      foreach (IBnHardware hardware in processor.Hardwares)
      {
        // A later hardware entry of the same bus type overwrites the earlier direct property, so
        // with two CAN entries CANBusSystem refers to the second. A bus type with no hardware
        // entry leaves its property null.
        switch (hardware.BusType)
        {
          case BusType.FlexRay:
            this.FlexRayBusSystem = new BnFlexRayBusSystem(this, hardware, keyAccess);
            break;
          case BusType.CAN:
            this.CANBusSystem = new BnCANBusSystem(this, hardware, keyAccess);
            break;
          case BusType.LIN:
            this.LINBusSystem = new BnLINBusSystem(this, hardware, keyAccess);
            break;
          default:
            // Any other bus type aborts the constructor. By this point BusSystems has already been
            // built, but the object is never handed back to the caller.
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    #endregion

#pragma warning disable 1591   // disable XML comment warnings
    #region IBnBusPlatformInternal Members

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

    /// <summary>Gets the name of the object.</summary>
    /// <value>The name.</value>
    [Category("XmlDocSummary"),
    Description("Gets the name of the object."),
    Browsable(true)]
    public string Name
    {
      get
      {
        // Name is not cached; every read resolves the processor again through the key and throws
        // if it is no longer available.
        return this.GetItem(this.Key).Name;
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
    /// <returns>IBnProcessor.</returns>
    public IBnProcessor GetItem(string Key)
    {
      // The explicit cast throws InvalidCastException if the key resolves to an object that is not
      // an IBnProcessor.
      IBnProcessor item = (IBnProcessor)this.KeyAccess.GetItem(Key);
      // A key that no longer resolves is turned into an exception here, so callers never receive
      // null.
      if (item == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }

      return item;
    }

    /// <summary>Gets the key.</summary>
    /// <param name="Item">The item.</param>
    /// <returns>System.String.</returns>
    public string GetKey(object Item)
    {
      // The key is whatever string the access manager produces for the item. This wrapper stores
      // that string and never parses it.
      return this.KeyAccess.GetSerializationInfo(Item);
    }

    /// <summary>Gets or sets the parent object.</summary>
    /// <value>The parent.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the parent object."),
    Browsable(true)]
    public IBnSystemInternal Parent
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

    /// <summary>Gets or sets the platform bus system.</summary>
    /// <value>The bus system.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the platform bus systems (CAN,LIN,FlexRay)."),
    Browsable(true),
    Hierarchy("IBnBusSystem")]
    public IBnBusSystemsInternal BusSystems
    {
      get
      {
        return this._bussystems;
      }

      internal set
      {
        this._bussystems = value;
      }
    }

    /// <summary>Gets the CAN bus system.</summary>
    /// <value>The CAN bus system.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the CAN bus system."),
    Browsable(true),
    Hierarchy("IBnBusSystem")]
    public IBnCANBusSystemInternal CANBusSystem
    {
      get
      {
        return this._canbussystem;
      }

      internal set
      {
        this._canbussystem = value;
      }
    }

    /// <summary>Gets the LIN bus system.</summary>
    /// <value>The LIN bus system.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the LIN bus system."),
    Browsable(true),
    Hierarchy("IBnBusSystem")]
    public IBnLINBusSystemInternal LINBusSystem
    {
      get
      {
        return this._linbussystem;
      }

      internal set
      {
        this._linbussystem = value;
      }
    }

    /// <summary>Gets the FlexRay bus system.</summary>
    /// <value>The FlexRay bus system.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the FlexRay bus system."),
    Browsable(true),
    Hierarchy("IBnBusSystem")]
    public IBnFlexRayBusSystemInternal FlexRayBusSystem
    {
      get
      {
        return this._flexraybussystem;
      }

      internal set
      {
        this._flexraybussystem = value;
      }
    }

    /// <summary>Gets the associated platform from platform management.</summary>
    /// <value>The platform.</value>
    [Category("XmlDocSummary"),
    Description("Gets the associated platform from platform management."),
    Browsable(true)]
    public object Platform
    {
      get
      {
        return this._platform;
      }

      internal set
      {
        this._platform = value;
      }
    }

    #endregion

    #region IBnBusPlatformInternal non-automation interface

    /// <summary>Gets the bus systems optionally filtered by bus type.</summary>
    /// <param name="BusType">Optional filtering bus type.</param>
    /// <returns>The collection of bus systems</returns>
    public IBnBusSystemsInternal GetBusSystems(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
    {
      // The result collection is created with no hardware list, so it starts empty. It is then
      // filled with the existing BnBusSystem instances instead of newly built wrappers.
      BnBusSystems result = new BnBusSystems(this, null, this.KeyAccess);
      // The foreach casts each element to BnBusSystem, so an element of any other implementation
      // type would throw InvalidCastException.
      foreach (BnBusSystem system in this.BusSystems)
      {
        // btALL matches every system. For example, asking for btCAN when the platform has one CAN
        // system and one LIN system adds only the CAN system.
        if (system.BusType == BusType || BusType == torneTec.ToolAutomation.ControlDeskNG.BusType.btALL)
        {
          result.AddExistingItem(system, system.Key);
        }
      }

      return result;
    }

    #endregion

    #region IBnBusPlatform Members

    // added from IBnBusPlatformInternal
    string IBnBusPlatform.Name
    {
      // The dispatcher takes the internal interface, the member name, the expected return type and
      // a label for the call, and returns an object that is cast to the public type here.
      get { return (string)dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "Name", typeof(string), "get_Name"); }
    }

    // added from IBnBusPlatformInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnSystem IBnBusPlatform.Parent
    {
      // The dispatcher expects IBnSystemInternal, and the result is cast to the public IBnSystem.
      // This only works because the parent object implements both interfaces.
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnSystem)dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "Parent", typeof(IBnSystemInternal), "get_Parent"); }
    }

    // added from IBnBusPlatformInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnBusSystems IBnBusPlatform.BusSystems
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnBusSystems)dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "BusSystems", typeof(IBnBusSystemsInternal), "get_BusSystems"); }
    }

    // added from IBnBusPlatformInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnCANBusSystem IBnBusPlatform.CANBusSystem
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnCANBusSystem)dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "CANBusSystem", typeof(IBnCANBusSystemInternal), "get_CANBusSystem"); }
    }

    // added from IBnBusPlatformInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem IBnBusPlatform.LINBusSystem
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem)dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "LINBusSystem", typeof(IBnLINBusSystemInternal), "get_LINBusSystem"); }
    }

    // added from IBnBusPlatformInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem IBnBusPlatform.FlexRayBusSystem
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnFlexRayBusSystem)dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "FlexRayBusSystem", typeof(IBnFlexRayBusSystemInternal), "get_FlexRayBusSystem"); }
    }

    // added from IBnBusPlatformInternal
    object IBnBusPlatform.Platform
    {
      // Platform is returned without a cast because both the internal and the public member use
      // object.
      get { return dispatcher.PropertyGet(this, typeof(IBnBusPlatformInternal), "Platform", typeof(object), "get_Platform"); }
    }

    // added from IBnBusPlatformInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnBusSystems IBnBusPlatform.GetBusSystems(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
    {
      // BusType is passed both in the argument array and in a matching type array, so the
      // dispatcher can select GetBusSystems(BusType) on the internal interface.
      return (torneTec.ToolAutomation.ControlDeskNG.IBnBusSystems)dispatcher.Method(this, typeof(IBnBusPlatformInternal), "GetBusSystems", new object[] { BusType }, new Type[] { typeof(torneTec.ToolAutomation.ControlDeskNG.BusType) }, "GetBusSystems( BusType )");
    }

    #endregion
#pragma warning restore 1591   // restore XML comment warnings
  }
}
