namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
  using System;
  using System.ComponentModel;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using GalviTia.Automation.Util;
  using torneTec.BusNavigator.Accessor;
  using torneTec.BusNavigator.Automation;
  using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
  using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;
  using Microsoft.Win32;

  /// <summary>Class BnBusNavigator.</summary>
  [Guid("607934ED-8E6E-4323-AA4A-7D9DD521B1FA"),
  ComVisible(true),
  ClassInterface(ClassInterfaceType.None),
  ComDefaultInterface(typeof(IBnBusNavigator)),
  ProgId("BusNavigator")]
  public class BnBusNavigator : torneTec.ToolAutomation.ControlDeskNG.IBnBusNavigator, IBnBusNavigatorInternal
  {
    #region com interface and registration functions

    private static IBusNavigator _busNavigator;

    private static IComCreationClient _client;

    private static IBusAccessManager _busAccessManager;

    #endregion

    #region attributes and constructor not for automation

    private IAutomationDispatcher dispatcher= new AutomationDispatcher();

    private string _key;

    private IBusAccessManager _keyaccess;

    private IBnSystemsInternal _systems;

    /// <summary>Initializes a new instance of the <see cref="BnBusNavigator"/> class.</summary>
    public BnBusNavigator()
    {
      // AutomationDispatcher.Init is called before any dispatched member can run, in both
      // constructors.
      AutomationDispatcher.Init();

      // COM clients create instances through this parameterless constructor, so InitComServer must
      // already have set the static fields; otherwise the dereference of _busNavigator and the
      // call on _client fail.
      this.KeyAccess = _busAccessManager;
      // KeyAccess must be assigned first, because GetKey resolves the key through it.
      this.Key = this.GetKey(_busNavigator);

      this.Systems = new BnSystems(this, _busNavigator.Configurations, _busAccessManager);

      // The client is notified only after the key and systems are set, so it never sees a
      // half-built instance.
      _client.COMInstanceCreated(this);
    }

    /// <summary>Initializes the COM server. Called from Major/Minor implementation during startup.</summary>
    /// <param name="client">        Proxy to back end service.</param>
    /// <param name="busNavigator">  The internal server implementation.</param>
    /// <param name="busAccessManager">The serialization service.</param>
    /// <exception cref="Exception"><c>Exception</c>.</exception>
    public static void InitComServer(IComCreationClient client, IBusNavigator busNavigator, IBusAccessManager busAccessManager)
    {
      // These statics are shared by every instance the parameterless constructor creates later.
      _busNavigator = busNavigator;
      _client = client;
      _busAccessManager = busAccessManager;

      RegistrationServices registerObj = new RegistrationServices();

      try
      {
        Assembly ownAssy = Assembly.GetExecutingAssembly();
        // RegisterAssembly also invokes the method marked ComRegisterFunction, which writes the
        // LocalServer32 and ProgId keys.
        registerObj.RegisterAssembly(ownAssy, AssemblyRegistrationFlags.SetCodeBase);

        Type type = typeof(BnBusNavigator);

        try
        {
          // Runs after RegisterAssembly, which writes an InprocServer32 entry; removing it leaves
          // LocalServer32 for COM to use. Any failure here is ignored so registration continues.
          Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{" + type.GUID + "}" + @"\InprocServer32", false);
        }
        catch (Exception)
        {
          // not existing - no error
        }

        Guid typeGuid = type.GUID;
        // Publishes the class object of this running process, so client activations of the CLSID
        // reach it.
        registerObj.RegisterTypeForComClients(type, ref typeGuid);
      }
      catch (Exception ex)
      {
        // Every registration failure surfaces as one exception, with the cause kept as the inner
        // exception.
        throw new Exception("Failed to initialise COM Server", ex);
      }
    }

    /// <summary>The COM registration function.</summary>
    /// <param name="t">  The class type.</param>
    [ComRegisterFunction]
    public static void RegisterFunction(Type t)
    {
      // get assigned prog id and GUID
      AttributeCollection attributes = TypeDescriptor.GetAttributes(t);
      var progIdAttribute = attributes[typeof(ProgIdAttribute)] as ProgIdAttribute;
      // Without a ProgId attribute the full type name serves as the program id, here and in
      // UnregisterFunction alike.
      string progID = progIdAttribute != null ? progIdAttribute.Value : t.FullName;
      var guidAttribute = attributes[typeof(GuidAttribute)] as GuidAttribute;
      // GuidAttribute.Value carries no braces, while registry CLSID keys need them.
      string strClsId = "{" + guidAttribute.Value + "}";

      // register server (exe) for GUID
      using RegistryKey registerGuidKey = Registry.ClassesRoot.CreateSubKey(string.Format(@"CLSID\{0}\LocalServer32", strClsId));
      registerGuidKey.SetValue(null, t.Module.FullyQualifiedName);

      // register program id for GUID
      using RegistryKey registerProgId = Registry.ClassesRoot.CreateSubKey(string.Format(@"CLSID\{0}\ProgId", strClsId));
      registerProgId.SetValue(null, progID);

      // register GUID for program id
      using RegistryKey registerClsid = Registry.ClassesRoot.CreateSubKey(string.Format(@"{0}\CLSID", progID));
      registerClsid.SetValue(null, strClsId);
    }

    /// <summary>The COM deregistration function.</summary>
    /// <param name="t">  The class type.</param>
    [ComUnregisterFunction]
    public static void UnregisterFunction(Type t)
    {
      // get assigned prog id and GUID
      AttributeCollection attributes = TypeDescriptor.GetAttributes(t);
      var progIdAttribute = attributes[typeof(ProgIdAttribute)] as ProgIdAttribute;
      string progID = progIdAttribute != null ? progIdAttribute.Value : t.FullName;

      // remove keys
      Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{" + t.GUID + "}", false);
      // Passing false means keys that do not exist are not treated as an error.
      Registry.ClassesRoot.DeleteSubKeyTree(progID, false);
    }

    #endregion

#pragma warning disable 1591   // disable XML comment warnings
    #region IBnBusNavigatorInternal Members

    // added from IBnBusNavigatorInternal
    string IBnBusNavigator.Name
    {
      // Explicit members route through the dispatcher; the name strings must match members of
      // IBnBusNavigatorInternal.
      get { return (string)dispatcher.PropertyGet(this, typeof(IBnBusNavigatorInternal), "Name", typeof(string), "get_Name"); }
    }

    // added from IBnBusNavigatorInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnSystems IBnBusNavigator.Systems
    {
      get { return (torneTec.ToolAutomation.ControlDeskNG.IBnSystems)dispatcher.PropertyGet(this, typeof(IBnBusNavigatorInternal), "Systems", typeof(IBnSystemsInternal), "get_Systems"); }
    }

    // added from IBnBusNavigatorInternal
    torneTec.ToolAutomation.ControlDeskNG.IBnSystems IBnBusNavigator.GetSystems(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
    {
      return (torneTec.ToolAutomation.ControlDeskNG.IBnSystems)dispatcher.Method(this, typeof(IBnBusNavigatorInternal), "GetSystems", new object[] { BusType }, new Type[] { typeof(torneTec.ToolAutomation.ControlDeskNG.BusType) }, "GetSystems( BusType )");
    }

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
    /// <returns>IBusNavigator.</returns>
    public IBusNavigator GetItem(string Key)
    {
      IBusNavigator item = (IBusNavigator)this.KeyAccess.GetItem(Key);
      if (item == null)
      {
        // A key that no longer resolves means the object behind it is gone, which is reported as
        // an exception rather than returned as null.
        throw new NullReferenceException("Object is not valid any more.");
      }

      return item;
    }

    /// <summary>Gets the key.</summary>
    /// <param name="Item">The item.</param>
    /// <returns>System.String.</returns>
    public string GetKey(object Item)
    {
      return this.KeyAccess.GetSerializationInfo(Item);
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
        return "BusNavigator";
      }
    }

    /// <summary>Gets or sets the existing environments.</summary>
    /// <value>The system list.</value>
    [TypeConverter(typeof(ExpandableObjectConverter)),
    Category("XmlDocSummary"),
    Description("Gets the collection of loaded bus configurations."),
    Browsable(true),
    Hierarchy("IBnSystem")]
    public IBnSystemsInternal Systems
    {
      get
      {
        return this._systems;
      }

      internal set
      {
        this._systems = value;
      }
    }
    #endregion
#pragma warning restore 1591   // restore XML comment warnings

    #region IBnBusNavigatorInternal non-automation Members

    /// <summary>Initializes a new instance of the <see cref="BnBusNavigator" /> class.</summary>
    /// <param name="busNavigator">  The bus navigator.</param>
    /// <param name="keyAccess"> The access manager, necessary for automation serialization.</param>
    public BnBusNavigator(IBusNavigator busNavigator, IBusAccessManager keyAccess)
    {
      AutomationDispatcher.Init();

      this.KeyAccess = keyAccess;
      this.Key = this.GetKey(busNavigator);
      this.Systems = new BnSystems(this, busNavigator.Configurations, keyAccess);
    }

    /// <summary>Gets the systems optionally filtered by bus type.</summary>
    /// <param name="BusType">Optional filtering bus type.</param>
    /// <returns>The collection of systems</returns>
    public IBnSystemsInternal GetSystems(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
    {
      BnSystems result = new BnSystems(this, null, this.KeyAccess);
      foreach (BnSystem system in this.Systems)
      {
        foreach (IBnBusPlatformInternal busPlatform in system.BusPlatforms)
        {
          foreach (IBnBusSystemInternal busSystem in busPlatform.BusSystems)
          {
            // btALL matches every bus system. A system with no bus platforms or bus systems is
            // never added, even for btALL.
            if (busSystem.BusType == BusType || BusType == torneTec.ToolAutomation.ControlDeskNG.BusType.btALL)
            {
              // This runs once per matching bus system, so a system with several matches is passed
              // to AddExistingItem more than once.
              result.AddExistingItem(system, system.Key);
            }
          }
        }
      }

      return result;
    }
    #endregion
  }
}
