/*
 * Wraps an internal monitor collection so it can be used over COM, mapping each internal monitor
 * to a cached BnMonitor wrapper. The collection holds no direct reference to the internal list. It
 * stores a key from the key-access service and resolves the list again through that service on
 * every call, so a list that is no longer valid surfaces as a NullReferenceException. With no key,
 * the collection is temporary and backed only by its cache. COM callers reach the explicit
 * IBnMonitors members, which forward through the dispatcher to the public IBnMonitorsInternal
 * members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	#region Automation Wrapper Classes

	/// <summary>
	/// Each explicit interface member hands the dispatcher the IBnMonitorsInternal type, the member
	/// name, the argument values and types, and a signature text, rather than calling the public
	/// member directly.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnMonitors))]
    public class BnMonitors : IBnMonitors, System.Collections.IEnumerable, System.Collections.IEnumerator, IBnCollectionClearRemoveInternal, IBnMonitorsInternal
    {
	#endregion

        #region IBnMonitors Member

        /// <summary>
        /// Backing field for Parent; read directly by ItemInternal when creating wrappers.
        /// </summary>
        private Object _parent;
        object IBnMonitors.Parent
        {
            get
            {
                return dispatcher.PropertyGet(this, typeof(IBnMonitorsInternal), "Parent", typeof(object), "get_Parent");
            }
        }

	[Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Gets the parent object.")]
        public object Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        #endregion

        #region IBnCollectionCore Member
        /// <summary>
        /// The cast to int assumes the dispatched "Count" call returns a boxed int.
        /// </summary>
        int IBnMonitors.Count
        {
            get
            {
                return (int)dispatcher.PropertyGet(this, typeof(IBnMonitorsInternal), "Count", typeof(int), "get_Count");
            }
        }

        #endregion

        #region IBnMonitors Member

        bool IBnMonitors.Contains(object Index)
        {
            return (bool)dispatcher.Method(this, typeof(IBnMonitorsInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }

        IBnMonitor IBnMonitors.Item(object Index)
        {
            return (IBnMonitor)dispatcher.Method(this, typeof(IBnMonitorsInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        System.Collections.IEnumerator IBnMonitors.GetEnumerator()
        {
            return (System.Collections.IEnumerator)dispatcher.Method(this, typeof(IBnMonitorsInternal), "GetEnumerator", new object[0], new Type[0], "GetEnumerator()");
        }

        /// <summary>
        /// Forwards to the two-argument Add, which names the new monitor only when the name is
        /// non-empty.
        /// </summary>
        IBnMonitor IBnMonitors.Add(torneTec.ToolAutomation.ControlDeskNG.BusType BusType, string Name)
        {
            return (IBnMonitor)dispatcher.Method(this, typeof(IBnMonitorsInternal), "Add", new object[] { BusType, Name }, new Type[] { typeof(torneTec.ToolAutomation.ControlDeskNG.BusType), typeof(string) }, "Add( BusType ,  String )");
        }

        void IBnMonitors.Clear()
        {
            dispatcher.MethodVoid(this, typeof(IBnMonitorsInternal), "Clear", new object[0], new Type[0], "Clear()");
        }

        #endregion

        #region Internal
        /// <summary>
        /// Builds a new wrapper that shares this collection's KeyAccess, then sets its BusType from
        /// the internal protocol; callers store the result in Cache so later lookups reuse it.
        /// </summary>
        public IBnMonitorInternal CreateItem(Object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitor internalItem)
        {
                BnMonitor monitor = new BnMonitor(
                    parent, internalItem, this, KeyAccess);

                // CAN and J1939 both map to btCAN, so the mapping cannot be reversed exactly; Add
                // never creates J1939.
                switch (internalItem.ProtocolType)
                {
                    case global::torneTec.BusNavigator.Automation.ProtocolType.CAN:
                    case global::torneTec.BusNavigator.Automation.ProtocolType.J1939:
                        monitor.BusType = ControlDeskNG.BusType.btCAN;
                        break;
                    case global::torneTec.BusNavigator.Automation.ProtocolType.LIN:
                        monitor.BusType = ControlDeskNG.BusType.btLIN;
                        break;
                    case global::torneTec.BusNavigator.Automation.ProtocolType.FlexRay:
                        monitor.BusType = ControlDeskNG.BusType.btFlexRay;
                        break;
                    default:
                        // Any other protocol type aborts wrapper creation, so an unmapped monitor
                        // makes Current, ItemInternal or Add throw.
                        throw new ArgumentOutOfRangeException();
                }

                return monitor;
	}
	
	/// <summary>
	/// Null means temporary (see IsTemporary); it is set once in the constructor.
	/// </summary>
	private string _key;
	[Category("XmlDocSummary")]
	[Browsable(true)]
	[Description("Gets a unqiue key for this instance.")]
	public string Key
	{
	    get { return _key; }
	    internal set { _key = value; }
	}
	
	[Category("XmlDocSummary")]
	[Browsable(true)]
	[Description("Gets the number of elements in the collection.")]
	public int Count
	{
		// A non-temporary count reads the live internal list, so it includes monitors that have no
		// wrapper in Cache yet.
		get
		{
			if(IsTemporary)
				return Cache.Count;
			else
                return GetItem(Key).Count;
		}
	}

	/// <summary>
	/// Maps an item key to its wrapper so repeated lookups return the same object; for a temporary
	/// collection it is the whole content.
	/// </summary>
	private IDictionary<string, IBnMonitorInternal> _cache;
	[Category("XmlDocSummary")]
	[Browsable(true)]
	[Description("Internal only: holds the generated wrapper objects by their key.")]
	public IDictionary<string, IBnMonitorInternal> Cache
	{
		get { return _cache; }
		internal set { _cache = value; }
	}
	
	/// <summary>
	/// Set by GetEnumerator and shared with the clone it returns, so enumeration progress lives in
	/// this enumerator object.
	/// </summary>
	private System.Collections.IEnumerator _internalenumerator;
	[Category("XmlDocSummary")]
	[Browsable(true)]
	[Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
	public System.Collections.IEnumerator InternalEnumerator
	{
		get { return _internalenumerator; }
		internal set { _internalenumerator = value; }
	}
	
	[Category("XmlDocSummary")]
	[Browsable(false)]
	[Description("Internal only: Part for IEnumerator")]
	public object Current
	{
		// Returns null before GetEnumerator has been called.
		get
		{
			if(InternalEnumerator == null)
				return null;
			// A temporary enumerator walks Cache.Keys, so Current is a key string, not an internal
			// monitor.
			if(IsTemporary)
				return Cache[(string)InternalEnumerator.Current];
			
			torneTec.BusNavigator.Automation.Internal.IBnMonitor _item = (torneTec.BusNavigator.Automation.Internal.IBnMonitor)InternalEnumerator.Current;
			string key = GetKey(_item);
			
			if(_item is null)
				return null;
			if(key == null)
				return null;

			// Wrappers are created lazily the first time an item is enumerated.
			if(!Cache.ContainsKey(key))
				Cache.Add(key, CreateItem(Parent, _item));//Add Item to Dictionary
			return Cache[key];
		}
	}
	
	private torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;
	[Category("XmlDocSummary")]
	[Browsable(true)]
	[Description("Internal only: BusNavigator Serialization Service")]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess
	{
		get { return _keyaccess; }
		internal set { _keyaccess = value; }
	}

	[Category("XmlDocSummary")]
	[Browsable(true)]
	[Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
	public bool IsTemporary
	{
		// Also true when the key-access service returned null for the child collection in the
		// constructor.
		get { return null == Key; }
	}

	/// <summary>
	/// Uses the same lookup as Item, so an int out of range, an unmatched name or any other index
	/// type all give false.
	/// </summary>
	public bool Contains(object Index)
	{
		//try accessing
		return null != Item(Index);

	}
	
	/// <summary>
	/// An int is a zero-based position and a string is matched against Name, with the first match
	/// winning. Other index types fall through to null. For example, Item(2) on a list of two
	/// monitors returns null instead of throwing.
	/// </summary>
	public IBnMonitorInternal ItemInternal(object Index)
	{
		if(IsTemporary)
			return ItemFromCache(Index);
		
		torneTec.BusNavigator.Automation.Internal.IBnMonitor _item = null;
		torneTec.BusNavigator.Automation.Internal.IBnMonitors _itemlist = GetItem(Key);
		
		if (Index is int)
		{
			int _index = (int)Index;
			if (_index >= 0 && _index < _itemlist.Count)
				_item = _itemlist.Item(_index);
			
		}
		else
		{
			if(Index is string)
			{
				string _name = Index as string;
				//iterate
				foreach(torneTec.BusNavigator.Automation.Internal.IBnMonitor item in _itemlist)
                {
                    if (item.Name != _name)
                        continue;

                    _item = item;
                    break;
                }
			
			}
		}

		// A null key from the key-access service is treated as not found rather than as an error.
		if(_item is null)
			return null;
		
		string key = GetKey(_item);
		
		if(key == null)
			return null;

		if(!Cache.ContainsKey(key))
			Cache.Add(key, CreateItem(_parent, _item));//Add Item to Dictionary
		return Cache[key];
	}

	public IBnMonitorInternal Item(object Index)
	{
		return ItemInternal( Index);
	}
	
	/// <summary>
	/// Positions follow the enumeration order of Cache.Keys. Resolving each key through KeyAccess
	/// throws if a cached item has become invalid, and a name lookup resolves every key up to the
	/// match.
	/// </summary>
	public IBnMonitorInternal ItemFromCache(object Index)
	{
		if(!IsTemporary)
			throw new InvalidOperationException("Call only valid for temporary collection.");
		
		//this call is only allowed and necessary for temporary collections:
		//convert to list for convenient indexing actions
		List<string> _keys = new List<string>(Cache.Keys);
		torneTec.BusNavigator.Automation.Internal.IBnMonitor _item = null;
		
		if (Index is int)
		{
			int _index = (int)Index;
			if (_index >= 0 && _index < _keys.Count)
			{
				_item = GetItemItem(_keys[_index]);
				return Cache[_keys[_index]];
			}
		}
		else
		{
			if(Index is string)
			{
				string _name = Index as string;
				//iterate
				foreach(string key in _keys)
				{
					_item = GetItemItem(key);
					if(_item.Name == _name)
						return Cache[key];
					
				}
			
			}
		}
		return null;
	}

		/// <summary>
		/// Returns a MemberwiseClone so that foreach gets its own IEnumerator object. The clone
		/// shares Cache, KeyAccess and the InternalEnumerator just assigned, so starting a new
		/// enumeration replaces the enumerator used by this instance.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
	{
		if(IsTemporary)
			InternalEnumerator = Cache.Keys.GetEnumerator();
		else 
            InternalEnumerator = GetItem(Key).GetEnumerator();

		Reset();
		return (System.Collections.IEnumerator)MemberwiseClone();
	}
	
    /// <summary>
    /// Resolves the internal list from its key on every call; a null result from KeyAccess becomes
    /// a NullReferenceException.
    /// </summary>
    public torneTec.BusNavigator.Automation.Internal.IBnMonitors GetItem(string Key)
    {
            torneTec.BusNavigator.Automation.Internal.IBnMonitors _item = (torneTec.BusNavigator.Automation.Internal.IBnMonitors)this.KeyAccess.GetItem(Key, new object[0]);
            if (_item == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return _item;
	}
	
    /// <summary>
    /// Same resolution as GetItem but for a single monitor, used where only a wrapper key is at
    /// hand.
    /// </summary>
    public torneTec.BusNavigator.Automation.Internal.IBnMonitor GetItemItem(string Key)
    {
		torneTec.BusNavigator.Automation.Internal.IBnMonitor _item = (torneTec.BusNavigator.Automation.Internal.IBnMonitor)this.KeyAccess.GetItem(Key, new object[0]);
            if (_item == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return _item;
	}
	
	/// <summary>
	/// Delegates to the key-access service, which may return null; callers treat null as not found
	/// or as a temporary collection.
	/// </summary>
	public string GetKey(object Item)
	{
		return this.KeyAccess.GetSerializationInfo(Item);
	}

	public void Reset()
	{
		if(InternalEnumerator != null)
			InternalEnumerator.Reset();
	}

	public bool MoveNext()
	{
		if(InternalEnumerator == null)
			return false;
		return InternalEnumerator.MoveNext();
	}
	#endregion
	
	private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

	/// <summary>
	/// The cache must exist before any lookup. A null childCollection makes the collection
	/// temporary.
	/// </summary>
	public BnMonitors(object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitors childCollection, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
	{
		Parent = parent;
		KeyAccess = keyAccess;
		//initialize cache to empty dictionary
		_cache = new Dictionary<string, IBnMonitorInternal>();
		
		if(childCollection == null)
		{
			Key = null;
			return;
		}
		Key = GetKey(childCollection);
	}

       /// <summary>
       /// Only temporary collections are filled this way; an existing key has its wrapper replaced.
       /// </summary>
       public void AddExistingItem(IBnMonitorInternal Item, string key)
       {
		if(!IsTemporary)
			throw new InvalidOperationException("Call only valid for temporary collection.");
 		if(Cache.ContainsKey(key))
 			Cache[key] = Item;
 		else
 			Cache.Add(key, Item);
 
	}

	#region IBnMonitorsInternal Member

	/// <summary>
	/// Only CAN, LIN and FlexRay can be requested; the initial CAN value is always overwritten or
	/// the switch throws.
	/// </summary>
	public IBnMonitorInternal Add(torneTec.ToolAutomation.ControlDeskNG.BusType BusType)
	{
		if(IsTemporary)
			throw new InvalidOperationException("Can not add to temporary collection.");
		
		torneTec.BusNavigator.Automation.ProtocolType protocoltype = global::torneTec.BusNavigator.Automation.ProtocolType.CAN;
		switch (BusType)
		{
			case torneTec.ToolAutomation.ControlDeskNG.BusType.btFlexRay:
				protocoltype = torneTec.BusNavigator.Automation.ProtocolType.FlexRay;
				break;
			case torneTec.ToolAutomation.ControlDeskNG.BusType.btCAN:
				protocoltype = torneTec.BusNavigator.Automation.ProtocolType.CAN;
				break;
			case torneTec.ToolAutomation.ControlDeskNG.BusType.btLIN:
				protocoltype = torneTec.BusNavigator.Automation.ProtocolType.LIN;
				break;
			default:
				throw new ArgumentException("Unsupported bus type.");
		}

		torneTec.BusNavigator.Automation.Internal.IBnMonitor _item = GetItem(Key).Add(protocoltype);
		
		if(_item is null)
		{
			// A null result from the internal Add is reported with a message that depends on
			// whether the list was empty.
			if(Count == 0)
				throw new InvalidOperationException("Can not add item.");
			else
				throw new InvalidOperationException("Can not add another item.");
		}
		
		string key = GetKey(_item);
		
		if(key == null)
			throw new InvalidOperationException("Can not add item, internal error.");
		
		// The new wrapper is cached at once so a later Item or enumeration returns the same
		// object.
		if(!Cache.ContainsKey(key))
			Cache.Add(key, CreateItem(Parent, _item));//Add Item to Dictionary

		
		return Cache[key];
	}

	public IBnMonitorInternal Add(torneTec.ToolAutomation.ControlDeskNG.BusType BusType, string Name)
	{
		if(IsTemporary)
			throw new InvalidOperationException("Can not add to temporary collection.");
		IBnMonitorInternal item = Add(BusType);
		// Empty and null names leave the name given by the internal Add.
		if ( item != null && (Name !="" && Name!=null)) item.Name = Name;
		return item;
	}
	
	/// <summary>
	/// Expects a BnMonitor wrapper: its key is resolved back to the internal monitor, which is
	/// removed from the live list. The Cache entry is not removed here.
	/// </summary>
	public void Remove(object Item)
	{
		if(IsTemporary)
			throw new InvalidOperationException("Can not remove from temporary collection.");
		if(Item == null)
			return;
		string key = (Item as BnMonitor).Key;
		torneTec.BusNavigator.Automation.Internal.IBnMonitor _item = GetItemItem(key);
		GetItem(Key).Remove(_item);

	}

	public void Clear()
	{
		if(IsTemporary)
		{
			// Wrappers are first copied into a list so that removing them does not run while the
			// collection is being enumerated.
			List<BnMonitor> _itemstoremove = new List<BnMonitor>();
			foreach(BnMonitor _item in this)
			{
				_itemstoremove.Add(_item);
			}
			foreach(BnMonitor _item in _itemstoremove)
				_item.Remove();
		}
   	   	   	   	   	
		// The cache is emptied in both cases; only a non-temporary collection also clears the
		// internal list.
		Cache.Clear();
		if(!IsTemporary)
			GetItem(Key).Clear();

	}

	#endregion

    }
}
