/*
 * Wraps a BusNavigator monitor collection as the COM-visible IBnLINMonitors collection of
 * BnLINMonitor wrappers, reaching the underlying objects only through IBusAccessManager by their
 * serialization keys. Each explicit IBnLINMonitors member passes its call through the automation
 * dispatcher to the matching public IBnLINMonitorsInternal member on this same instance, and that
 * member does the work. A collection built without a child collection has a null Key and is
 * temporary: it holds wrappers only in Cache, filled through AddExistingItem. Otherwise every
 * operation resolves the underlying collection again by Key and creates wrappers lazily, caching
 * them by each item's key. GetEnumerator prepares the inner enumerator and returns a shallow copy
 * of this object, whose MoveNext, Current and Reset then act on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
  using IBnMonitor = torneTec.BusNavigator.Automation.Internal.IBnMonitor;
  using IBnMonitors = torneTec.BusNavigator.Automation.Internal.IBnMonitors;
  /// <summary>
  /// Implementation of the IBnLINMonitors interface.
  /// </summary> 
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(IBnLINMonitors))]
  public class BnLINMonitors : IBnLINMonitors, IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnLINMonitorsInternal
  {
    #region Private attribute declarations

    private object _parent;
    /// <summary>
    /// Defaults to LIN and is the value handed to the underlying collection when Add creates a new
    /// monitor.
    /// </summary>
    private ProtocolType _protocoltype = ProtocolType.LIN;
    private string _key;
    /// <summary>
    /// Maps an item's serialization key to its wrapper, so repeated lookups of the same underlying
    /// monitor return the same wrapper object; in temporary mode it is the only storage.
    /// </summary>
    private IDictionary<string, IBnLINMonitorInternal> _cache;
    /// <summary>
    /// Set by GetEnumerator: it runs over the Cache keys (strings) in temporary mode and over
    /// IBnMonitor objects otherwise, and Current casts accordingly.
    /// </summary>
    private IEnumerator _internalenumerator;
    private IBusAccessManager _keyaccess;
    /// <summary>
    /// Every explicit IBnLINMonitors member below routes through this, naming the
    /// IBnLINMonitorsInternal member and its signature.
    /// </summary>
    private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

    #endregion // Private attribute declarations

    #region IBnLINMonitors implementation

    object torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.Parent
    {
      get
      {
        return this.dispatcher.PropertyGet(this, typeof(IBnLINMonitorsInternal), "Parent", typeof(object), "get_Parent");
      }
    }

    int torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.Count
    {
      get
      {
        return (System.Int32)this.dispatcher.PropertyGet(this, typeof(IBnLINMonitorsInternal), "Count", typeof(int), "get_Count");
      }
    }

    bool torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.Contains(object Index)
    {
      return (System.Boolean)this.dispatcher.Method(this, typeof(IBnLINMonitorsInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
    }

    IBnLINMonitor torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.Item(object Index)
    {
      return (torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor) this.dispatcher.Method(this, typeof(IBnLINMonitorsInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
    }

    IEnumerator torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.GetEnumerator()
    {
      return (System.Collections.IEnumerator)this.dispatcher.Method(this, typeof(IBnLINMonitorsInternal), "GetEnumerator", new object[] {  }, new Type[] {  }, "GetEnumerator()");
    }

    /// <summary>
    /// Reaches Add(string), which only applies the name when it is neither null nor empty.
    /// </summary>
    IBnLINMonitor torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.Add(string Name)
    {
      return (torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitor)this.dispatcher.Method(this, typeof(IBnLINMonitorsInternal), "Add", new object[] { Name }, new Type[] { typeof(string) }, "Add( String )");
    }

    void torneTec.ToolAutomation.ControlDeskNG.IBnLINMonitors.Clear()
    {
      this.dispatcher.MethodVoid(this, typeof(IBnLINMonitorsInternal), "Clear", new object[] {  }, new Type[] {  }, "Clear()");
    }

    #endregion // IBnLINMonitors implementation

    #region Reference des Requirements für IBnLINMonitors

    /// <summary>
    /// Gets the parent object.
    /// </summary>
    [Category("XmlDocSummary")]
    [Description("Gets the parent object.")]
    [Browsable(true)]
    public object Parent
    {
      get { return _parent; }
      internal set { _parent = value; }
    }
    /// <summary>
    /// Internal only.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Internal only.")]
    public ProtocolType ProtocolType
    {
      get { return _protocoltype; }
      internal set { _protocoltype = value; }
    }
    /// <summary>
    /// Gets a unqiue key for this instance.
    /// </summary>
    [Category("XmlDocSummary")]
    [Description("Gets a unqiue key for this instance.")]
    [Browsable(true)]
    public string Key
    {
      get { return _key; }
      internal set { _key = value; }
    }
    /// <summary>
    /// Gets the number of elements in the collection.
    /// </summary>
    [Category("XmlDocSummary")]
    [Description("Gets the number of elements in the collection.")]
    [Browsable(true)]
    public int Count
    {
      get
      {
        // A temporary collection counts its cached wrappers; otherwise the live underlying
        // collection is counted, and GetItem throws if Key no longer resolves.
        if (IsTemporary)
        {
          return Cache.Count;
        }
        else
        {
          return GetItem(Key).Count;
        }
      }
    }
    /// <summary>
    /// Internal only: holds the generated wrapper objects by their key.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Internal only: holds the generated wrapper objects by their key.")]
    public IDictionary<string, IBnLINMonitorInternal> Cache
    {
      get { return _cache; }
      internal set
      {
        _cache = value;
      }
    }
    /// <summary>
    /// Internal only: Part for IEnumerator
    /// </summary>
    [Browsable(false)]
    [Category("XmlDocSummary")]
    [Description("Internal only: Part for IEnumerator")]
    public object Current
    {
      get
      {
        // Null until GetEnumerator has run, so Current gives null before enumeration starts.
        if (InternalEnumerator == null)
        {
          return null;
        }
        if (IsTemporary)
        {
          // In temporary mode the inner enumerator yields cache keys, so the wrapper is looked up
          // directly by key.
          return Cache[(string)InternalEnumerator.Current];
        }
        IBnMonitor internalitem = (IBnMonitor)InternalEnumerator.Current;
        string key = this.GetKey(internalitem);
        if (internalitem == null)
        {
          return null;
        }
        if (key == null)
        {
          return null;
        }
        // Creates the wrapper the first time a monitor is met, so later enumerations and Item
        // lookups return the same object.
        if (!Cache.ContainsKey(key))
        {
          Cache.Add(key, CreateItem(Parent, internalitem));
        }
        return Cache[key];
      }
    }

    /// <summary>
    /// Internal only: Auxiliar Property to cache the inner Enumerator.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
    public IEnumerator InternalEnumerator
    {
      get { return _internalenumerator; }
      internal set { _internalenumerator = value; }
    }
    /// <summary>
    /// Internal only: BusNavigator Serialization Service
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Internal only: BusNavigator Serialization Service")]
    public IBusAccessManager KeyAccess
    {
      get { return _keyaccess; }
      internal set { _keyaccess = value; }
    }
    /// <summary>
    /// Internal only: True if no Key available which means that this collection has no shadow in the internal object model.
    /// </summary>
    [Browsable(true)]
    [Category("XmlDocSummary")]
    [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
    public bool IsTemporary
    {
      get
      {
        // Key is null when the constructor got no child collection, or when GetKey returned null
        // for the one it got.
        return null == Key;
      }
    }

    #endregion //Reference des Requirements für IBnLINMonitors

    #region constructor

    /// <summary>
    /// Constructor of this instance.
    /// </summary>
    public BnLINMonitors(object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitors childCollection, IBusAccessManager keyAccess)
    {
      this.Parent = parent;
      this.KeyAccess = keyAccess;
      // The cache is created before Key is set, so both temporary and non-temporary instances have
      // one.
      this._cache = new Dictionary<string, IBnLINMonitorInternal>();
      if (childCollection == null)
      {
        this.Key = null;
        return;
      }
      this.Key = GetKey(childCollection);
    }

    #endregion //constructor

    #region public methods

    /// <summary>
    /// Adds an existing item to the collection
    /// </summary>
    public void AddExistingItem(IBnLINMonitorInternal Item, string key)
    {
      // Only temporary collections take items this way; a key already present is overwritten, so
      // the last wrapper given for a key wins.
      if (!IsTemporary)
      {
        throw new System.InvalidOperationException("Call only valid for temporary collection.");
      }
      if (Cache.ContainsKey(key))
      {
        Cache[key] = Item;
      }
      else
      {
        Cache.Add(key, Item);
      }
    }

    /// <summary>
    /// Internal only. Part of IEnumerable.
    /// </summary>
    public bool Contains(object Index)
    {
      // True exactly when Item resolves, so it follows the same index and name rules as
      // ItemInternal.
      return !(Item(Index) == null);
    }
    /// <summary>
    /// Internal only.
    /// </summary>
    public IBnLINMonitorInternal ItemInternal(object Index)
    {
      if (IsTemporary)
      {
        // Temporary collections are served from the cache alone.
        return ItemFromCache(Index);
      }
      IBnMonitor internalitem = null;
      IBnMonitors child = GetItem(Key);
      // An int is checked against the live count, so with three monitors, 0 to 2 resolve and 3 or
      // -1 give null.
      if (Index is int)
      {
        int index = (int)Index;
        if ((index >= 0) && (index < child.Count))
        {
          internalitem = child.Item(Index);
        }
      }
      else if (Index is string)
      {
        string name = (Index as string);
        // A string matches the first monitor whose Name is equal by ordinal comparison; an
        // argument of any other type finds nothing and gives null.
        foreach (IBnMonitor internalobject in child)
        {
          if (internalobject.Name == name)
          {
            internalitem = internalobject;
            break;
          }
        }
      }
      if (internalitem == null)
      {
        return null;
      }
      string key = this.GetKey(internalitem);
			// A monitor without a serialization key cannot be cached, so no wrapper is returned.
			if (key == null)
			{
				return null;
			}
			if (!Cache.ContainsKey(key))
      {
        Cache.Add(key, CreateItem(Parent, internalitem));
      }
      return Cache[key];
    }
    /// <summary>
    /// Gets item by index or name.
    /// </summary>
    public IBnLINMonitorInternal Item(object Index)
    {
      return ItemInternal(Index);
    }
    /// <summary>
    /// Gets the item by index or name out of the temporary cache.
    /// </summary>
    public IBnLINMonitorInternal ItemFromCache(object Index)
    {
      if (!IsTemporary)
      {
        throw new System.InvalidOperationException("Call only valid for temporary collection.");
      }
      // Keys are copied into a list so they can be indexed; an int index follows the dictionary's
      // key order.
      List<string> keys = new List<string>();
      keys.AddRange(Cache.Keys);
      IBnMonitor internalitem = null;

      if (Index is int)
      {
        int i = (int)Index;
        if ((i >= 0) && (i < keys.Count))
        {
          // Throws NullReferenceException if the cached key no longer resolves to a monitor.
          internalitem = this.GetItemItem(keys[i]);
          return Cache[keys[i]];
        }
      }
      else if (Index is string)
      {
        string name = Index as string;
        // Each key is resolved to read the monitor's current Name, and the first match is
        // returned; any stale key met before a match throws.
        foreach (string key in keys)
        {
          internalitem = this.GetItemItem(key);
          if (internalitem.Name == name)
          {
            return Cache[key];
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Internal only. Method of IEnumerable.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      if (IsTemporary)
      {
        // Cache.Keys is enumerated in temporary mode, the live underlying collection otherwise.
        InternalEnumerator = Cache.Keys.GetEnumerator();
      }
      else
      {
        InternalEnumerator = GetItem(Key).GetEnumerator();
      }
      Reset();
      // The shallow copy shares Cache, KeyAccess and the inner enumerator just created; a later
      // GetEnumerator call replaces this instance's enumerator but not the one held by an earlier
      // copy.
      return (IEnumerator)MemberwiseClone();
    }

    /// <summary>
    /// Internal only: Creates an item.
    /// </summary>
    public IBnLINMonitorInternal CreateItem(object parent, IBnMonitor internalItem)
    {
      // Passes this collection as the wrapper's owning collection.
      return new BnLINMonitor(parent, internalItem, this, this.KeyAccess);
    }
    /// <summary>
    /// Internal only: Api access.
    /// </summary>
    public IBnMonitors GetItem(string Key)
    {
      // Resolved again on every call; a null result becomes NullReferenceException, so every
      // non-temporary operation fails once the underlying collection is gone.
      IBnMonitors t = (IBnMonitors)KeyAccess.GetItem(Key);
      if (t == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }
      return t;
    }
    /// <summary>
    /// Internal only: Api access.
    /// </summary>
    public IBnMonitor GetItemItem(string Key)
    {
      IBnMonitor t = (IBnMonitor)KeyAccess.GetItem(Key);
      if (t == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }
      return t;
    }
    /// <summary>
    /// Internal only: Api access.
    /// </summary>
    public string GetKey(object Item)
    {
      return KeyAccess.GetSerializationInfo(Item);
    }
    /// <summary>
    /// Internl only: IEnumerator.
    /// </summary>
    public void Reset()
    {
      // Tolerates being called before any enumerator exists.
      if (InternalEnumerator != null)
      {
        InternalEnumerator.Reset();
      }
    }
    /// <summary>
    /// Internal only: IEnumerator.
    /// </summary>
    public bool MoveNext()
    {
      // Gives false before GetEnumerator has run.
      if (InternalEnumerator == null)
      {
        return false;
      }
      return InternalEnumerator.MoveNext();
    }

    #region IBnCollectionClearRemoveInternal methods

    /// <summary>
    /// Adds a new item.
    /// </summary>
    public IBnLINMonitorInternal Add()
    {
      if (IsTemporary)
      {
        throw new System.InvalidOperationException("Can not add to temporary collection.");
      }
      IBnMonitor internalitem = GetItem(Key).Add(ProtocolType);
      if (internalitem == null)
      {
        // A failed creation on an empty collection reports "Can not add item."; with items already
        // present it reports "Can not add another item.".
        if (Count == 0)
        {
          throw new System.InvalidOperationException("Can not add item.");
        }
        throw new System.InvalidOperationException("Can not add another item.");
      }
			string key = this.GetKey(internalitem);
			if (key == null)
			{
				throw new System.InvalidOperationException("Can not add item, internal error.");
			}
			// A wrapper already cached under this key is kept and returned.
			if (!Cache.ContainsKey(key))
      {
        Cache.Add(key, CreateItem(Parent, internalitem));
      }
      return Cache[key];
    }

    /// <summary>
    /// Adds a new item with name.
    /// </summary>
    public IBnLINMonitorInternal Add(string Name)
    {
      if (IsTemporary)
      {
        throw new System.InvalidOperationException("Can not add to temporary collection.");
      }
      IBnLINMonitorInternal item = Add();
      // Null or empty names leave the item with whatever name the underlying collection gave it.
      if ((item != null) && (Name != "") && (Name != null))
      {
        item.Name = Name;
      }
      return item;
    }
    /// <summary>
    /// Removes an item from the collection. Index is generated connected object.
    /// </summary>	
    public void Remove(object Item)
    {
      if (IsTemporary)
      {
        throw new System.InvalidOperationException("Can not remove from temporary collection.");
      }
      if (Item == null)
      {
        return;
      }
      // Expects a BnLINMonitor; its Key identifies both the cache entry and the underlying
      // monitor.
      string key = (Item as BnLINMonitor).Key;
      if (Cache.ContainsKey(key))
      {
        // The cache entry is dropped before the underlying monitor is resolved, so it stays
        // removed even when GetItemItem then throws.
        Cache.Remove(key);
      }
      IBnMonitor observer = GetItemItem(key);
      GetItem(Key).Remove(observer);
    }
    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    public void Clear()
    {
      // Temporary items are first enumerated through this collection and copied to a list, so each
      // item's Remove runs only after the enumeration over the cache keys has ended.
      if (IsTemporary)
      {
        List<BnLINMonitor> list = new List<BnLINMonitor>(); 
        foreach (BnLINMonitor item in this)
        {
          list.Add(item);
        }
        foreach (BnLINMonitor item in list)
        {
          item.Remove();
        }
      }
      // The cache is emptied in both modes; only a non-temporary collection then clears the
      // underlying collection as well.
      Cache.Clear();
      if (!IsTemporary)
      {
        GetItem(Key).Clear();
      }
  }
    #endregion // IBnCollectionClearRemoveInternal methods

    #endregion // public methods
  }
}
