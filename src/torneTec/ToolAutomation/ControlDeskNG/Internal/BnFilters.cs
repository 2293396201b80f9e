using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using GalviTia.Automation.Util;
using torneTec.BusNavigator;
using torneTec.ToolAutomation.ControlDeskNG;

using BNAI = torneTec.BusNavigator.Automation.Internal;
using BNA = torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Accessor;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
  /// <summary>
  /// Internal only: Collection of stim- or monitoring filter.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  [ComDefaultInterface(typeof(IBnFilters))]
  public class BnFilters : IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnFiltersInternal, IBnFilters
  {
    /// <summary>
    /// Collection of filter wrappers. When Key is set, it mirrors a live filter collection reached
    /// through KeyAccess. When Key is null (IsTemporary), it exists only as the wrappers held in
    /// Cache.
    /// </summary>
    private object _parent;
    /// <summary>
    /// Gets the parent object.
    /// </summary>
    /// <value>The parent object.</value>
    [Browsable(true), Description("Gets the parent object.")]
    [Category("XmlDocSummary")]
    public object Parent { get { return _parent; } internal set { _parent = value; } }

    /// <summary>
    /// Maps protocol to bus type. Example: CAN and J1939 both become btCAN. Any other protocol
    /// throws ArgumentOutOfRangeException, so callers never cache a wrapper for it.
    /// </summary>
    public IBnFilterInternal CreateItem(object parent, BNAI.IBnMonitoringFilter internalItem)
    {
        BnFilter ret =  new BnFilter(parent, internalItem, this, KeyAccess);
        switch (internalItem.ProtocolType)
        {
          case BNA.ProtocolType.CAN:
          case BNA.ProtocolType.J1939:    ret.BusType = ControlDeskNG.BusType.btCAN; break;
          case BNA.ProtocolType.LIN:    ret.BusType = ControlDeskNG.BusType.btLIN; break;            
          case BNA.ProtocolType.FlexRay: ret.BusType = ControlDeskNG.BusType.btFlexRay; break;
          default : throw new ArgumentOutOfRangeException();
        }

        return ret;

    }

    private string _key;
    /// <summary>
    /// Gets a unqiue key for this instance.
    /// </summary>
    /// <value>The unique key.</value>
    [Browsable(true), Description("Gets a unqiue key for this instance.")]
    [Category("XmlDocSummary")]
    public string Key { get { return _key; } internal set { _key = value; } }

    /// <summary>
    /// Gets the number of elements in the collection.
    /// </summary>
    [Browsable(true), Description("Gets the number of elements in the collection.")]
    [Category("XmlDocSummary")]
    public int Count { get
      {
        // A live collection reports the count of the underlying model. That can exceed
        // Cache.Count, since wrappers are created only on demand.
        if (IsTemporary)
        {
          return Cache.Count;
        }
        return GetItem(Key).Count;
      }
    }

    /// <summary>
    /// One wrapper per key, reused so that repeated lookups of the same filter return the same
    /// instance.
    /// </summary>
    private IDictionary<string, IBnFilterInternal> _cache;
    /// <summary>
    /// Internal only: holds the generated wrapper objects by their key.
    /// </summary>
    [Browsable(true), Description("Internal only: holds the generated wrapper objects by their key.")]
    [Category("XmlDocSummary")]
    public IDictionary<string, IBnFilterInternal> Cache { get { return _cache; } internal set { _cache = value; } }

    private IEnumerator _internalenumerator;
    /// <summary>
    /// Internal only: Auxiliar Property to cache the inner Enumerator.
    /// </summary>
    [Browsable(true), Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
    [Category("XmlDocSummary")]
    public IEnumerator InternalEnumerator { get { return _internalenumerator; } internal set { _internalenumerator = value; } }

    /// <summary>
    /// Internal only: Part for IEnumerator
    /// </summary>
    [Browsable(false), Description("Internal only: Part for IEnumerator")]
    [Category("XmlDocSummary")]
    public object Current
    {
      get
      {
        if (InternalEnumerator == null)
        {
          return null;
        }
        // For a temporary collection, the inner enumerator runs over cache keys, so Current is a
        // key lookup.
        if (IsTemporary)
        {
          return Cache[(string)InternalEnumerator.Current];
        }

        //next step
        BNAI.IBnMonitoringFilter item = (BNAI.IBnMonitoringFilter)InternalEnumerator.Current;
        string key = GetKey(item);

        if (item == null)
        {
          return null;
        }
        // Filters without a serialization key are returned as null and never cached.
        if (key == null)
        {
          return null;
        }
        // A wrapper is created lazily the first time enumeration reaches a filter, and reused
        // afterwards.
        if (!Cache.ContainsKey(key))
        {
          Cache.Add(key, CreateItem(Parent, item));
        }
        return Cache[key];
      }
    }

    private IBusAccessManager _keyaccess;
    /// <summary>
    /// Internal only: BusNavigator Serialization Service
    /// </summary>
    [Browsable(true), Description("Internal only: BusNavigator Serialization Service")]
    [Category("XmlDocSummary"), TypeConverter(typeof(ExpandableObjectConverter))]
    public IBusAccessManager KeyAccess { get { return _keyaccess; }  internal set { _keyaccess = value; } }

    

    //Internal Only Properties ENDS

    /// <summary>
    /// Internal only: True if no Key available which means that this collection has no shadow in the internal object model.
    /// </summary>
    [Browsable(true), Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
    [Category("XmlDocSummary")]
    public bool IsTemporary { get { return null == Key; } }

    private IAutomationDispatcher dispatcher = new AutomationDispatcher();

    /// <summary>
    /// Internal only: Creates the collection wrapper.
    /// </summary>
    public BnFilters(object parent, BNAI.IBnMonitoringFilters childCollection, IBusAccessManager keyAccess)
    {
      Parent = parent;
      KeyAccess = keyAccess;
      // The cache is created before the early return, because temporary collections depend on it
      // entirely.
      _cache = new Dictionary<string, IBnFilterInternal>();
      // A null child collection makes this collection temporary: it only accepts AddExistingItem
      // and cannot Add or Remove.
      if (childCollection == null)
      {
        Key = null;
        return;
      }
      Key = GetKey(childCollection);
    }

    /// <summary>
    /// On a live collection, a successful lookup also creates and caches a wrapper.
    /// </summary>
    public bool Contains(object Index)
    {
      return Item(Index) != null;
    }

    /// <summary>
    /// Internal only: Gets the entry specified by Index from the collection.  Index can be either the item name or item index
    /// </summary>
    /// <param name="Index">Index can be either an integer index into the collection, or a string name for the channel.</param>
    /// <returns>A single item, or null if not found</returns>
    public IBnFilterInternal ItemInternal(object Index)
    {
      if (IsTemporary)
      {
        return ItemFromCache(Index);
      }

      //next step
      BNAI.IBnMonitoringFilter item = null;
      BNAI.IBnMonitoringFilters items = GetItem(Key);
      // An out-of-range index returns null instead of throwing. Index types other than int and
      // string also return null.
      if (Index is int)
      {
        int i = (int)Index;
        if (i >= 0 && i < items.Count)
        {
          item = items.Item(i);
        }
      }
      else if (Index is string)
      {
        string itemname = Index as string;
        foreach(BNAI.IBnMonitoringFilter current in items)
        {
          // Takes the first filter whose name matches, using case-sensitive string equality.
          if (current.Name == itemname)
          {
            item = current;
            break;
          }
        }
      }

      if (item == null)
      {
        return null;
      }
      string itemkey = GetKey(item);
      if (itemkey == null)
      {
        return null;
      }
      if (!Cache.ContainsKey(itemkey))
      {
        Cache.Add(itemkey, CreateItem(Parent, item));
      }
      return Cache[itemkey];
    }

    /// <summary>
    /// Internal only: Gets the entry specified by Index from the collection.  Index can be either the item name or item index
    /// </summary>
    /// <param name="Index">Index can be either an integer index into the collection, or a string name for the channel.</param>
    /// <returns>A single item, or null if not found</returns>
    public IBnFilterInternal Item(object Index)
    {
      return ItemInternal(Index);
    }

    /// <summary>
    /// Internal only: Returns the item from cache.
    /// </summary>
    public IBnFilterInternal ItemFromCache(object Index)
    {
      if (!IsTemporary)
      {
        throw new InvalidOperationException("Call only valid for temporary collection.");
      }

      // Positions follow the dictionary's key enumeration order, taken from a snapshot of the
      // keys.
      List<string> keys = new List<string>(Cache.Keys);
      BNAI.IBnMonitoringFilter item = null;

      if (Index is int)
      {
        int i = (int)Index;
        if (i >= 0 && i < keys.Count)
        {
          // Throws if the key no longer resolves, so a stale cache entry is never handed out by
          // index.
          item = GetItemItem(keys[i]);
          return Cache[keys[i]];
        }
      }
      else if (Index is string)
      {
        string itemname = Index as string;
        foreach(string currentkey in keys)
        {
          // Resolves each live filter in turn, so a stale key met before a match throws instead of
          // being skipped.
          item = GetItemItem(currentkey);
          if (item.Name == itemname)
          {
            return Cache[currentkey];
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator GetEnumerator()
    {
      if (IsTemporary)
      {
        // Enumerates a snapshot of neither side: changing Cache during enumeration invalidates
        // this key enumerator.
        InternalEnumerator = Cache.Keys.GetEnumerator();
      }
      else
      {
        InternalEnumerator = GetItem(Key).GetEnumerator();
      }
      // Reset runs before cloning, so the clone starts before the first element. MemberwiseClone
      // is shallow, so the clone shares this inner enumerator and the Cache. A later GetEnumerator
      // call replaces only this instance's field.
      Reset();
      return (IEnumerator)MemberwiseClone();
    }


   
    /// <summary>
    /// Internal only: Gets the BNAI object.
    /// </summary>
    public BNAI.IBnMonitoringFilters GetItem(string Key)
    {
      BNAI.IBnMonitoringFilters ret = (BNAI.IBnMonitoringFilters)KeyAccess.GetItem(Key);
      if (ret == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }

      return ret;
    }
    /// <summary>
    /// Internal only: Gets the BNAI object.
    /// </summary>
    public BNAI.IBnMonitoringFilter GetItemItem(string Key)
    {
      BNAI.IBnMonitoringFilter ret = (BNAI.IBnMonitoringFilter)KeyAccess.GetItem(Key);
      if (ret == null)
      {
        throw new NullReferenceException("Object is not valid any more.");
      }

      return ret;
    }



    /// <summary>
    /// Internal only: Creates a new serialization key for the object specified by the Item.
    /// </summary>
    /// <param name="Item">Item the object for that to be new created serialization key.</param>
    public string GetKey(object Item)
    {
      return KeyAccess.GetSerializationInfo(Item);
    }

    /// <summary>
    /// Sets the enumerator to its initial position, which is before the first element in the collection.
    /// </summary>
    public void Reset()
    {
      if (InternalEnumerator != null)
      {
        InternalEnumerator.Reset();
      }
    }

    /// <summary>
    /// Advances the enumerator to the next element of the collection.
    /// </summary>
    /// <returns>
    /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
    /// </returns>
    /// <exception cref="T:System.InvalidOperationException">The collection was modified after the enumerator was created. </exception>
    public bool MoveNext()
    {
      // Before GetEnumerator has been called there is no inner enumerator, so MoveNext reports an
      // empty sequence and Current returns null.
      if (InternalEnumerator == null)
      {
        return false;
      }
      return InternalEnumerator.MoveNext();
    }

    /// <summary>
    /// Internal only: Adds an already existing wrapper to a temporary collection.
    /// </summary>
    public void AddExistingItem(IBnFilterInternal Item, string key)
    {
      // Only for temporary collections. A duplicate key replaces the stored wrapper instead of
      // throwing.
      if (!IsTemporary)
      {
        throw new InvalidOperationException("Call only valid for temporary collection.");
      }
      if (Cache.ContainsKey(key))
      {
        Cache[key] = Item;
        return;
      }
      Cache.Add(key, Item);
    }

    /// <summary>
    /// Internal only: Adds a new filter for the given bus type to the collection.
    /// </summary>
    public IBnFilterInternal Add(ControlDeskNG.BusType BusType)
    {
      if (IsTemporary)
      {
        throw new InvalidOperationException("Can not add to temporary collection.");
      }
      BNA.ProtocolType protocol = BNA.ProtocolType.CAN;
      // Only FlexRay, CAN and LIN can be created; btALL and other values throw. J1939 cannot be
      // requested here, although CreateItem maps it to btCAN.
      switch (BusType)
      {
        case ControlDeskNG.BusType.btFlexRay: protocol = BNA.ProtocolType.FlexRay; break;
        case ControlDeskNG.BusType.btCAN:    protocol = BNA.ProtocolType.CAN; break;
        case ControlDeskNG.BusType.btLIN:     protocol = BNA.ProtocolType.LIN; break;
        default: throw new ArgumentException("Unsupported bus type.");
      }
      BNAI.IBnMonitoringFilter item = GetItem(Key).Add(protocol);
      if (item == null)
      {
        // The message depends on whether the collection was empty when the model refused to add.
        if (Count == 0)
        {
          throw new InvalidOperationException("Can not add item.");
        }
        throw new InvalidOperationException("Can not add another item.");
      }
      string itemkey = GetKey(item);
      if (itemkey == null)
      {
        throw new InvalidOperationException("Can not add item, internal error.");
      }
      // Reuses a wrapper already cached under the new key.
      if (!Cache.ContainsKey(itemkey))
      {
        Cache.Add(itemkey, CreateItem(Parent, item));
      }
      return Cache[itemkey];
    }

    /// <summary>
    /// Internal only: Adds a new filter for the given bus type with the given name to the collection.
    /// </summary>
    public IBnFilterInternal Add(ControlDeskNG.BusType BusType, string Name)
    {
      if (IsTemporary)
      {
        throw new InvalidOperationException("Can not add to temporary collection.");
      }
      IBnFilterInternal item = Add(BusType);
      // A null or empty name leaves the default name, which avoids the ArgumentException from the
      // BnFilter.Name setter.
      if (item != null && Name != "" && Name != null)
      {
        item.Name = Name;
      }
      return item;
    }

    /// <summary>
    /// Internal only: Removes the given filter from the collection.
    /// </summary>
    public void Remove(object Item)
    {
      if (IsTemporary)
      {
        throw new InvalidOperationException("Can not remove from temporary collection.");
      }
      if (Item == null)
      {
        return;
      }
      // Item must be a BnFilter. Any other non-null type makes the as-cast yield null, and the Key
      // read then throws.
      string itemkey = (Item as BnFilter).Key;
      // Resolving the filter first means a stale wrapper throws before anything is removed from
      // the model.
      BNAI.IBnMonitoringFilter item = GetItemItem(itemkey);
      GetItem(Key).Remove(item);
    }

    /// <summary>
    /// Internal only: Removes all filters from the collection.
    /// </summary>
    public void Clear()
    {
      if (IsTemporary)
      {
        // Wrappers are snapshotted first because each filter.Remove goes through the filter's own
        // owning collection and can change the model while it is being enumerated.
        List<BnFilter> filters = new List<BnFilter>();
        foreach (BnFilter filter in this)
        {
          filters.Add(filter);
        }
        foreach (BnFilter filter in filters)
        {
          filter.Remove();
        }
      }
      // The cache is emptied in both modes. Only a live collection then also clears the underlying
      // model.
      Cache.Clear();
      if (!IsTemporary)
      {
        GetItem(Key).Clear();
      }
    }

    /// <summary>
    /// The IBnFilters members are reached by COM clients and dispatched to the public
    /// IBnFiltersInternal members with the same name and signature.
    /// </summary>
    object IBnFilters.Parent
    {
      get { return dispatcher.PropertyGet(this, typeof(IBnFiltersInternal), "Parent", typeof(object), "get_Parent"); }
    }

    int IBnFilters.Count
    {
      get { return (int)dispatcher.PropertyGet(this, typeof(IBnFiltersInternal), "Count", typeof(int), "get_Count"); }
    }

    bool IBnFilters.Contains(object Index)
    {
      return (bool)dispatcher.Method(this, typeof(IBnFiltersInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
    }

    IBnFilter IBnFilters.Item(object Index)
    {
      return (IBnFilter)dispatcher.Method(this, typeof(IBnFiltersInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
    }

    IEnumerator IBnFilters.GetEnumerator()
    {
      return (IEnumerator)dispatcher.Method(this, typeof(IBnFiltersInternal), "GetEnumerator", new object[0], new Type[0], "GetEnumerator()");
    }

    IBnFilter IBnFilters.Add(ControlDeskNG.BusType BusType, string Name)
    {
      return (IBnFilter)dispatcher.Method(this, typeof(IBnFiltersInternal), "Add", new object[] { BusType, Name }, new Type[] { typeof(ControlDeskNG.BusType), typeof(string) }, "Add( BusType ,  String )");
    }

    void IBnFilters.Clear()
    {
      dispatcher.MethodVoid(this, typeof(IBnFiltersInternal), "Clear", new object[0], new Type[0], "Clear()");
    }

  }
}
