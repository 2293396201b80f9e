/*
 * A COM-visible collection of logger wrappers that works in two modes. In the keyed mode it
 * mirrors a live logging collection, which KeyAccess resolves again on each call. In that mode it
 * creates BnLogger wrappers on first access and caches them by each item's serialization key, so
 * repeated lookups return the same wrapper. When the constructor receives no child collection, the
 * key is null and the collection is temporary: its contents are only the wrappers placed in Cache
 * through AddExistingItem, and Add and Remove throw. Enumeration stores an inner enumerator on the
 * object, and GetEnumerator hands out a shallow copy. Explicit IBnLoggers members forward through
 * the automation dispatcher.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Accessor;
using torneTec.ToolAutomation.ControlDeskNG;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal {
[ClassInterfaceAttribute(ClassInterfaceType.None),
 ComDefaultInterface(typeof(IBnLoggers)),
 ComVisibleAttribute(true)]
public class BnLoggers : IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnLoggersInternal, IBnLoggers
{
	private IAutomationDispatcher dispatcher = new AutomationDispatcher();
  private Object _parent;

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Gets the parent object.")]
  public Object Parent 
  {
    get 
    { 
      return _parent; 
    } 
    internal set
    { 
      _parent = value; 
    } 
  }

	/// <summary>
	/// Wraps one logging item and sets its BusType from the item's protocol. CAN and J1939 both
	/// become btCAN, so a wrapper cannot tell them apart. Any protocol not listed throws.
	/// </summary>
	public IBnLoggerInternal CreateItem(Object parent, IBnLogging internalItem)
	{
		BnLogger Logging = new BnLogger(parent, internalItem, this, KeyAccess);

		switch (internalItem.ProtocolType)
		{
			case ProtocolType.CAN:
			case ProtocolType.J1939:
				Logging.BusType = BusType.btCAN;
				break;

			case ProtocolType.LIN:
				Logging.BusType = BusType.btLIN;
				break;

			case ProtocolType.FlexRay:
				Logging.BusType = BusType.btFlexRay;
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return Logging;
	}

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Gets a unqiue key for this instance.")]
  public String Key 
  { 
    get 
    { 
      return _key; 
    } 
    internal set
    { 
      _key = value; 
    } 
  }
  private String _key;

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Gets the number of elements in the collection.")]
  public int Count 
  { 
    get 
    { 
      // In keyed mode the count comes from the live collection. Cache may hold fewer entries,
      // because wrappers are only created when an item is first reached.
      if (IsTemporary)
        return Cache.Count;
      else
        return GetItem(Key).Count;
    } 
  }

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Internal only: holds the generated wrapper objects by their key.")]
  public IDictionary<String, IBnLoggerInternal> Cache 
  { 
    get 
    { 
      return _cache; 
    } 
    internal set
    { 
      _cache = value; 
    } 
  }
  /// <summary>
  /// Created in the constructor. Keys are the serialization keys of individual logging items, not
  /// of the collection.
  /// </summary>
  private IDictionary<String, IBnLoggerInternal> _cache;

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
  public IEnumerator InternalEnumerator 
  { 
    get 
    { 
      return _internalenumerator; 
    } 
    internal set
    { 
      _internalenumerator = value; 
    } 
  }
  private IEnumerator _internalenumerator;

  [Browsable(false)]
  [Category("XmlDocSummary")]
  [Description("Internal only: Part for IEnumerator")]
  public Object Current 
  { 
    get
    {
      // Null until GetEnumerator has run, so Current is null before enumeration starts.
      if (InternalEnumerator == null)
        return null;
			// If static shadow
      if (IsTemporary)
			{
				// In temporary mode the inner enumerator walks Cache keys, so each key maps
				// straight to its stored wrapper.
				return Cache[(String)InternalEnumerator.Current];
			}
			// Dynamic shadow
			IBnLogging instance = (IBnLogging)InternalEnumerator.Current;
			string strSerInfo = GetKey(instance);

      // A null item, or one that yields no serialization key, produces null instead of a wrapper.
      if (instance == null) 
        return null;
      if (strSerInfo == null) 
        return null;
      // The wrapper is created once per key and reused on later passes.
      if (!Cache.ContainsKey(strSerInfo))
      {
        Cache.Add(strSerInfo, CreateItem(Parent, instance));
      }
      return Cache[strSerInfo];
    }
  }

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Internal only: BusNavigator Serialization Service")]
  [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public IBusAccessManager KeyAccess 
  { 
    get 
    { 
      return _keyaccess; 
    } 
    internal set
    { 
      _keyaccess = value; 
    } 
  }
  private IBusAccessManager _keyaccess;

  [Browsable(true)]
  [Category("XmlDocSummary")]
  [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
  public Boolean IsTemporary 
  { 
    get
    {
      // Key is null when the constructor received no child collection.
      return null == Key; 
    }
  }

	public bool Contains(object Index)
	{
		// Uses the same index rules as Item. In keyed mode it can create and cache a wrapper as a
		// side effect.
		return null != Item(Index);
	}

	public IBnLoggerInternal ItemInternal(Object Index)
  {
    if (IsTemporary)
      return ItemFromCache(Index);
    else
    {
      IBnLogging instance = null;
      IBnLoggings collection = GetItem(Key);
      // An int index is a position in the live collection. An out-of-range position gives null
      // rather than throwing.
      if (Index is int)
      {
        int iIndex = (int)Index;
        if (iIndex >= 0 && iIndex < collection.Count)
          instance = collection.Item(iIndex);
      }
      else if (Index is String)
      {
        String name = Index as string;
        // A string index matches Name by exact comparison, and the first match wins. If nothing
        // matches, the result is null.
        foreach (IBnLogging entry in collection)
        {
          if (entry.Name == name)
          {
            instance = entry;
            break;
          }
        }
      }
      if (instance == null) 
        return null;

			string key = GetKey(instance);

      if (key == null) 
        return null;
      // Returns the cached wrapper when one exists, so callers holding an earlier wrapper see the
      // same object.
      if (!Cache.ContainsKey(key))
      {
        Cache.Add(key, CreateItem(Parent,instance));
      }
      return Cache[key];
    }
  }

  public IBnLoggerInternal Item(Object Index)
  {
    return ItemInternal(Index);
  }

  public IBnLoggerInternal  ItemFromCache(Object Index)
  {
    if (!IsTemporary) 
      throw new InvalidOperationException("Call only valid for temporary collection.");

    // A positional index follows the order of the dictionary's keys, as copied here.
    List<String> keyList = new List<String>(Cache.Keys);
    IBnLogging instance = null;
    if (Index is int)
    {
      int iIndex = (int)Index;
      if (iIndex >= 0 && iIndex < keyList.Count)
      {
         // The resolved item is not returned. Resolving it makes a cached key that no longer
         // resolves throw.
         instance = GetItemItem(keyList[iIndex]);
         return Cache[keyList[iIndex]];
      }
    }
    else if (Index is String)
    {
      String name = Index as string; 
      foreach (String key in keyList)
      {
        // Each cached key is resolved to read the item's current Name. A key that no longer
        // resolves throws instead of being skipped.
        instance = GetItemItem(key);
        if (instance.Name == name)
        {
          return Cache[key];
        }
      }
    }
    return null;
  }

	public IEnumerator GetEnumerator()
  {
    // Picks the inner enumerator for the mode and stores it on this object. The clone returned
    // below copies that reference, so a later GetEnumerator call replaces only the original's
    // enumerator. Cache stays shared between the original and the clone.
    if (IsTemporary)
      InternalEnumerator = Cache.Keys.GetEnumerator();
    else
    {
      InternalEnumerator = GetItem(Key).GetEnumerator();
    }
    Reset();
    return (IEnumerator)MemberwiseClone();
  }


	/// <summary>
	/// Resolves the collection key. A null result is turned into an exception, as in GetItemItem.
	/// </summary>
	public IBnLoggings GetItem(string Key)
	{
		IBnLoggings collection = (IBnLoggings)KeyAccess.GetItem(Key);
		if (collection == null)
			throw new NullReferenceException("Object is not valid any more.");

		return collection;
	}

	/// <summary>
	/// Same as GetItem, but for the key of a single logging item.
	/// </summary>
	public IBnLogging GetItemItem(string Key)
	{
		IBnLogging Item = (IBnLogging)KeyAccess.GetItem(Key);
		if (Item == null)
			throw new NullReferenceException("Object is not valid any more.");

		return Item;
	}

  public String GetKey(Object Item)
  {
    return KeyAccess.GetSerializationInfo(Item);
  }

  public void Reset()
  {
    if (InternalEnumerator != null)
	    InternalEnumerator.Reset();
  }

  public Boolean MoveNext()
  {
    // Returns false when no enumerator has been created yet.
    if (InternalEnumerator != null)
  	  return InternalEnumerator.MoveNext();
    else
      return false;
  }

	public BnLoggers(Object parent, IBnLoggings childCollection, IBusAccessManager keyAccess)
	{
		Parent = parent;
    // KeyAccess is set before GetKey, which depends on it.
    KeyAccess = keyAccess;
    _cache = new Dictionary<String, IBnLoggerInternal>();
    // A null child collection leaves Key null, which makes the collection temporary.
    if (childCollection == null)
    {
			Key = null;
      return;
    }
    Key = GetKey(childCollection);
	}

  public void AddExistingItem(IBnLoggerInternal Item, String key)
  {
    if (!IsTemporary) 
      throw new InvalidOperationException("Call only valid for temporary collection.");
    // An existing entry under the same key is overwritten, not duplicated.
    if (Cache.ContainsKey(key))
      Cache[key] = Item;
    else
      Cache.Add(key,Item);
  }
	
	public IBnLoggerInternal Add(BusType BusType)
	{
		if (IsTemporary) 
			throw new InvalidOperationException("Can not add to temporary collection.");

		// Every case below overwrites this default. J1939 cannot be requested here.
		ProtocolType internalBusType = ProtocolType.CAN;

		switch (BusType)
		{
			case BusType.btFlexRay:
				internalBusType = ProtocolType.FlexRay;
				break;
			case BusType.btCAN:
				internalBusType = ProtocolType.CAN;
				break;
			case BusType.btLIN:
				internalBusType = ProtocolType.LIN;
				break;
			default:
				throw new ArgumentException("Unsupported bus type.");
		}

		IBnLogging Logging = GetItem(Key).Add(internalBusType);

		// A null result from the live collection means the item was refused. Count, read from the
		// live collection, picks the wording: empty collection versus a further item.
		if (Logging == null)
		{
			if (Count == 0)
				throw new InvalidOperationException("Can not add item.");
			else
				throw new InvalidOperationException("Can not add another item.");
		}

		String key = GetKey(Logging);

		if (key == null)
			throw new InvalidOperationException("Can not add item, internal error.");

		// Stores the new wrapper under its key, or reuses one already cached under that key.
		if (!Cache.ContainsKey(key))
		{
			Cache.Add(key, CreateItem(Parent,Logging));
		}
		return Cache[key];
	}

	public IBnLoggerInternal Add(BusType BusType, String Name)
	{
		if (IsTemporary) 
			throw new InvalidOperationException("Can not add to temporary collection.");

		IBnLoggerInternal Logging = Add(BusType);

		// A null or empty name leaves the logger's name unchanged.
		if (Logging != null && Name != "" && Name != null)
				Logging.Name = Name;

		return Logging;
	}

  public void Remove(Object Item)
  {
    if (IsTemporary) 
      throw new InvalidOperationException("Can not remove from temporary collection.");
    if (Item == null) 
      return;
    // Item must be a BnLogger. Any other type makes the cast yield null, and reading Key then
    // throws.
    String key = (Item as BnLogger).Key;
    IBnLogging instance = GetItemItem(key);
		// Only the live collection changes here. The wrapper for this key remains in Cache.
		GetItem(Key).Remove(instance);
  }

	public void Clear()
	{
		if(IsTemporary)
		{
			// Copies the wrappers into a list first, so no Remove call runs while this collection
			// is being enumerated.
			List<BnLogger> elementList = new List<BnLogger>();
			foreach (BnLogger Logging in this)
			{
				elementList.Add(Logging);
			}
			foreach (BnLogger Logging in elementList)
			{
				Logging.Remove();
			}
		}
		
		// Clear the shadow
		Cache.Clear();

		if(!IsTemporary)
			GetItem(Key).Clear();
	}

	/// <summary>
	/// Each explicit member forwards to the dispatcher with the member name and signature of the
	/// internal interface.
	/// </summary>
	Object IBnLoggers.Parent
	{
		get
		{
			return dispatcher.PropertyGet(this, typeof(IBnLoggersInternal), "Parent", typeof(Object), "get_Parent");
		}
	}

	int IBnLoggers.Count
	{
		get
		{
			return (int)dispatcher.PropertyGet(this, typeof(IBnLoggersInternal), "Count", typeof(int), "get_Count");
		}
	}

	bool IBnLoggers.Contains(Object Index)
	{
		return (bool)dispatcher.Method(this, typeof(IBnLoggersInternal), "Contains",
			new Object[] { Index }, new Type[] { typeof(Object) }, "Contains( object )");
	}

	IBnLogger IBnLoggers.Item(Object Index)
	{
		return (IBnLogger)dispatcher.Method(this, typeof(IBnLoggersInternal), "Item",
			new Object[] { Index }, new Type[] { typeof(Object) }, "Item( object )");
	}

	IEnumerator IBnLoggers.GetEnumerator()
	{
		return (IEnumerator)dispatcher.Method(this, typeof(IBnLoggersInternal), "GetEnumerator",
			new Object[0], new Type[0], "GetEnumerator()");
	}

	IBnLogger IBnLoggers.Add(BusType BusType, String Name)
	{
		return (IBnLogger)dispatcher.Method(this, typeof(IBnLoggersInternal), "Add",
			new Object[] { BusType, Name }, new Type[] { typeof(BusType), typeof(String) }, "Add( BusType ,  String )");
	}

	void IBnLoggers.Clear()
	{
		dispatcher.MethodVoid(this, typeof(IBnLoggersInternal), "Clear", new Object[0], new Type[0], "Clear()");
	}
}
}
