namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using GalviTia.Automation.Util;

	///<summary>Represents the rules for filtering signals which are to be included or excluded from the configuration. </summary>
	[ComVisibleAttribute(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnLINFilters))]
	public class BnLINFilters :IBnLINFilters, IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnLINFiltersInternal
	{
		#region IBnLINFilters Members
		/// <summary>
		/// Each explicit IBnLINFilters member below forwards by name to the IBnLINFiltersInternal
		/// member of the same name. The names are strings and must follow any rename.
		/// </summary>
		private readonly IAutomationDispatcher dispatcher = new AutomationDispatcher();
		object IBnLINFilters.Parent
		{
			get { return dispatcher.PropertyGet(this, typeof(IBnLINFiltersInternal), "Parent", typeof(object), "get_Parent"); }
		}

		int IBnLINFilters.Count
		{
			get { return (int)dispatcher.PropertyGet(this, typeof(IBnLINFiltersInternal), "Count", typeof(int), "get_Count"); }
		}

		bool IBnLINFilters.Contains(object Index)
		{
			return (bool)dispatcher.Method(this, typeof(IBnLINFiltersInternal), "Contains", new object[]{Index}, new Type[]{typeof(object)}, "Contains( object )");
		}

		IBnLINFilter IBnLINFilters.Item(object Index)
		{
			return (IBnLINFilter)dispatcher.Method(this, typeof(IBnLINFiltersInternal), "Item", new object[]{Index}, new Type[]{typeof(object)}, "Item( object )");
		}

		IEnumerator IBnLINFilters.GetEnumerator()
		{
			return (IEnumerator)dispatcher.Method(this, typeof(IBnLINFiltersInternal), "GetEnumerator", new object[]{}, new Type[]{}, "GetEnumerator()");
		}

		IBnLINFilter IBnLINFilters.Add(String Name)
		{
			return (IBnLINFilter)dispatcher.Method(this, typeof(IBnLINFiltersInternal), "Add", new object[]{Name}, new Type[]{typeof(String)}, "Add( String )");
		}

		void IBnLINFilters.Clear()
		{
			dispatcher.MethodVoid(this, typeof(IBnLINFiltersInternal), "Clear", new object[]{}, new Type[]{}, "Clear()");
		}



		#endregion



		#region Attribute Fields of IBnLINFilters 

		object _parent;
		string _key;
		/// <summary>
		/// Cache maps a BusNavigator serialization key to a single wrapper, so repeated lookups of
		/// the same filter return the same BnLINFilter object. For a temporary collection, Cache is
		/// the entire content.
		/// </summary>
		IDictionary<string, IBnLINFilterInternal> _cache;
		IEnumerator _internalenumerator;
		torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;
		/// <summary>
		/// ProtocolType is passed to the BusNavigator Add call and defaults to LIN.
		/// </summary>
		torneTec.BusNavigator.Automation.ProtocolType _protocoltype=  torneTec.BusNavigator.Automation.ProtocolType.LIN;
		#endregion
		#region Attribute Properties of IBnLINFilters 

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

		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Internal only.")]
		public torneTec.BusNavigator.Automation.ProtocolType ProtocolType
		{
			get
			{
				return _protocoltype;
			}

			internal set
			{
				_protocoltype=value;
			}
		}

		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets a unqiue key for this instance.")]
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

		///<summary>Gets the number of elements in the collection.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Gets the number of elements in the collection.")]
		public int Count
		{
			get
			{
				// A temporary collection counts its Cache. Otherwise the count comes from the live
				// BusNavigator collection, which can hold filters that have no wrapper yet.
				if (IsTemporary)
				{
					return Cache.Count;
				}
				return GetItem(Key).Count;
			}
		}

		///<summary>Internal only: holds the generated wrapper objects by their key.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Internal only: holds the generated wrapper objects by their key.")]
		public IDictionary<String, IBnLINFilterInternal> Cache
		{
			get
			{
				return _cache;
			}

			internal set
			{
				_cache=value;
			}
		}

		///<summary>Internal only: Auxiliar Property to cache the inner Enumerator.</summary>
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
				_internalenumerator=value;
			}
		}

		///<summary>Internal only: Part for IEnumerator</summary>
		[Browsable(false)]
		[Category("XmlDocSummary")]
		[Description("Internal only: Part for IEnumerator")]
		public object Current
		{
			get
			{
				if (InternalEnumerator == null)
				{
					return null;
				}

				// For a temporary collection the inner enumerator runs over Cache.Keys, so Current
				// is a key string that is looked up in Cache.
				if (IsTemporary)
				{
					return Cache[(string)InternalEnumerator.Current];
				}

				torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter internalitem = (torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter)InternalEnumerator.Current;

				string key = GetKey(internalitem);

				if (internalitem == null)
				{
					return null;
				}
				if (key == null)
				{
					return null;
				}

				// Wrappers are created the first time enumeration reaches them and reused after
				// that.
				if (!Cache.ContainsKey(key))
				{
					Cache.Add(key, CreateItem(Parent, internalitem));
				}

				return Cache[key];
			}
		}

		///<summary>Internal only: BusNavigator Serialization Service</summary>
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


		///<summary>Internal only: True if no Key available which means that this collection has no shadow in the internal object model. Can only be true if the parent object has been created by the old interfaces.</summary>
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
		public Boolean IsTemporary
		{
			get
			{
				// Key is null only when the constructor received a null child collection.
				return null == Key;
			}
		}
		#endregion
		#region Attribute Methods of IBnLINFilters 

		///<summary>Checks if the collection contains an element which can be accessed by Index.</summary>
		public Boolean Contains(Object Index)
		{
			// Contains goes through Item, so a hit also creates and caches a wrapper.
			return (Item(Index) != null);
		}
		#endregion


		#region Attribute Methods of IBnLINFilters 

		///<summary>Returns a LIN filter object at a specified position or for a specified name. Internal only: Returns a LIN filter object at a specified position or for a specified name.</summary>
		public IBnLINFilterInternal ItemInternal(object Index)
		{
			if (IsTemporary)
			{
				return ItemFromCache(Index);
			}

			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter internalitem = null;
			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilters internalcollection = GetItem(Key);

			// An int index outside 0..Count-1 yields null instead of throwing, and so does any
			// index that is neither int nor string. With 3 filters, Item(3) and Item(-1) both
			// return null.
			if (Index is int)
			{
				var intIndex = (int)Index;
				if (intIndex >= 0 && intIndex < internalcollection.Count)
				{
					internalitem = internalcollection.Item(intIndex) ;
				}
			}
			else if (Index is string)
			{
				var strIndex = Index as string;


				// This is a linear scan that takes the first name match. When names repeat, the
				// later filters cannot be reached by name.
				foreach (torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter item in internalcollection)
				{
					if (item.Name == strIndex)
					{
						internalitem = item;
						break;
					}
				}
			}
			if (null == internalitem)
			{
				return null;
			}

			string key = GetKey(internalitem);
			if (key == null)
			{
				return null;
			}

			if ( !Cache.ContainsKey(key))
			{
				Cache.Add(key, CreateItem(Parent, internalitem));
			}

			return Cache[key];

		}
		#endregion



		#region Attribute Methods of IBnLINFilters 

		///<summary>Returns a LIN filter object at a specified position or for a specified name.</summary>
		public IBnLINFilterInternal Item(object Index)
		{
			return ItemInternal(Index);
		}
		#endregion


		#region Attribute Methods of IBnLINFilters 

		///<summary>Internal Only: Returns a LIN filter object which is not part of the internal object model</summary>
		public IBnLINFilterInternal ItemFromCache(object Index)
		{
			if (!IsTemporary)
			{
				throw new InvalidOperationException("Call only valid for temporary collection.");
			}

			// int positions index into this copy of the keys. Dictionary does not promise an
			// order, so positions follow whatever order Cache.Keys yields.
			var keyCache = new List<string>(Cache.Keys);

			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter internalitem = null;


			if (Index is int)
			{
				var intIndex = (int)Index;
				if (intIndex >= 0 && intIndex < keyCache.Count)
				{
					internalitem = GetItemItem(keyCache[intIndex]);
					return Cache[keyCache[intIndex]];
				}
			}
			else if (Index is string)
			{
				var strIndex = Index as string;


				foreach (string key in keyCache)
				{
					// Every cached key is resolved through KeyAccess in turn. A key that no longer
					// resolves throws from GetItemItem and ends the search.
					internalitem = GetItemItem(key);

					if (internalitem.Name == strIndex)
					{
						return Cache[key];
					}
				}
			}
			return null;
		}
		#endregion



		#region Attribute Methods of IBnLINFilters 

		///<summary>Returns an enumerator that can iterate through the collection.</summary>
		public IEnumerator GetEnumerator()
		{
			if (IsTemporary)
			{
				// Each call creates a fresh inner enumerator, resets it and returns a shallow copy
				// that holds it. A later GetEnumerator call replaces the field here without
				// disturbing copies already handed out, but those copies still share Cache with
				// this collection.
				InternalEnumerator = Cache.Keys.GetEnumerator();
			}
			else
			{
				InternalEnumerator = GetItem(Key).GetEnumerator();
			}

			Reset();

			return (IEnumerator)MemberwiseClone();
		}
		#endregion


		#region Attribute Methods of IBnLINFilters 

		///<summary>Internal only: Creates a wrapper object using an internal object.</summary>
		public IBnLINFilterInternal CreateItem(object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter internalItem)
		{
			return new BnLINFilter(parent, internalItem, this, KeyAccess);
		}
		#endregion

		#region Attribute Methods of IBnLINFilters 

		///<summary>This property returns an internal object of BusNavigators object model.</summary>
		public torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilters GetItem(string Key)
		{
			// A null result means the collection behind Key is gone, and that is reported as a
			// NullReferenceException.
			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilters operationResult=(torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilters)KeyAccess.GetItem(Key) ;
			if (null==operationResult)
			{
				throw new NullReferenceException("Object is not valid any more.");
			}
			else
			{
				return operationResult;
			}
		}
		#endregion

		#region Attribute Methods of IBnLINFilters 

		///<summary>This property returns an internal object of BusNavigators object model.</summary>
		public torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter GetItemItem(string Key)
		{
			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter operationResult=(torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter)KeyAccess.GetItem(Key) ;
			if (null==operationResult)
			{
				throw new NullReferenceException("Object is not valid any more.");
			}
			else
			{
				return operationResult;
			}
		}
		#endregion

		#region Attribute Methods of IBnLINFilters 

		///<summary>Internal only: Protected Property to Serialize the internal BusNavigator object</summary>
		public string GetKey(object Item)
		{
			return KeyAccess.GetSerializationInfo(Item);
		}
		#endregion



		#region Attribute Methods of IBnLINFilters 

		///<summary>Internal only: Enumerator Support: Resetting the inner enumerator</summary>
		public void Reset()
		{
			if (InternalEnumerator != null)
			{
				InternalEnumerator.Reset();
			}
		}
		#endregion



		#region Attribute Methods of IBnLINFilters 

		///<summary>Internal only: Enumerator Support: Moving the inner enumerator to the next element</summary>
		public bool MoveNext()
		{
			if (InternalEnumerator == null)
			{
				return false;
			}

			return InternalEnumerator.MoveNext();
		}
		#endregion


		#region Constructor of IBnLINFilters 
		///<summary>Used internaly to create a wrapper.</summary>
		public BnLINFilters (
			object   parent ,
			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilters   childCollection ,
			torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess
		) 
		{
			// PROPERTIES_SET
			Parent=parent;
			KeyAccess = keyAccess;
			// Cache is created before the early return below, because a temporary collection
			// depends on it.
			_cache=new Dictionary<string, IBnLINFilterInternal>();

			// A null child collection makes the collection temporary: Key stays null. In that
			// state, AddExistingItem is the only method in this class that fills Cache.
			if (childCollection == null)
			{
				Key = null;
				// Can only happen at the moment if the parent collection is accessed using the old interfaces 
				return;
			}
			Key = GetKey(childCollection);
		}
		#endregion
		#region Method Methods of IBnLINFilters 

		///<summary>Internal only: adds an existing item to a temporary collection, used by the internal object model.</summary>
		public void AddExistingItem(IBnLINFilterInternal Item, string key)
		{
			if (IsTemporary == false)
			{
				throw new InvalidOperationException("Call only valid for temporary collection.");
			}

			// An existing key is overwritten, not rejected, so adding the same key again replaces
			// its wrapper.
			if (Cache.ContainsKey(key))
			{
				Cache[key] = Item;
			}
			else
			{
				Cache.Add(key, Item);
			}
		}
		#endregion


		#region Attribute Methods of IBnLINFilters 

		///<summary>Adds a filter rule to a LIN bus</summary>
		public IBnLINFilterInternal Add()
		{
			if (IsTemporary)
			{
				throw new InvalidOperationException("Can not add to temporary collection.");
			}
			var internalitem = GetItem(Key).Add(ProtocolType);
			if (internalitem == null)
			{
				// The message tells a failed first add apart from a failed later add. Count here
				// reads the live BusNavigator collection again.
				if (0 == Count)
				{
					throw new InvalidOperationException("Can not add item.");
				}
				else
				{
					throw new InvalidOperationException("Can not add another item.");
				}
			}

			string key = GetKey(internalitem);

			if ( key == null)
			{
				throw new InvalidOperationException("Can not add item, internal error.");
			}

            // If the new item's key is already cached, the existing wrapper is returned rather
            // than a second one.
            if (!Cache.ContainsKey(key))
            {
                Cache.Add(key, CreateItem(Parent, internalitem));
            }

			return Cache[key];

		}
		#endregion

		#region Attribute Methods of IBnLINFilters 

		///<summary>Adds a filter rule to a LIN bus</summary>
		public IBnLINFilterInternal Add(String Name)
		{
			// CHECK_VALID_MEANINGFULL 
			if (IsTemporary)
			{
				throw new InvalidOperationException("Can not add to temporary collection.");
			}

			IBnLINFilterInternal item = Add();
			// A null or empty Name leaves the name produced by Add unchanged and never reaches the
			// BnLINFilter.Name setter, which would throw.
			if ((null != item) && (Name != "") && (Name != null))
			{
				item.Name = Name;
			}
			return item;
		}
		#endregion

		#region Attribute Methods of IBnLINFilters 

		///<summary>Removes a LIN filter from the collection.</summary>
		public void Remove(Object Item)
		{
			// CHECK_VALID_MEANINGFULL 
			if (IsTemporary)
			{
				throw new InvalidOperationException("Can not remove from temporary collection.");
			}

			if (Item == null)
			{
				return;
			}

			string key = (Item as BnLINFilter).Key;
				
			// The wrapper leaves Cache before the BusNavigator object is removed. GetItemItem
			// still resolves the key because the object exists until the Remove call below.
			if ( Cache.ContainsKey(key))
			{
				Cache.Remove(key);
			}

			torneTec.BusNavigator.Automation.Internal.IBnMonitoringFilter internalItem = GetItemItem(key);
			

			GetItem(Key).Remove(internalItem);
		}
		#endregion

		#region Attribute Methods of IBnLINFilters 

		///<summary>Clears the collection. All filters are removed.</summary>
		public void Clear()
		{
			if (IsTemporary)
			{
				List<BnLINFilter> itemsToDelete = new List<BnLINFilter>();
				foreach (BnLINFilter item in this)
				{
					itemsToDelete.Add(item);
				}
				foreach (BnLINFilter item in itemsToDelete)
				{
					item.Remove();
				}
			}

			// Wrappers already handed to callers are not told about the clear. Only this
			// collection's Cache is emptied.
			Cache.Clear();
			if (!IsTemporary)
			{
				GetItem(Key).Clear();
			}
		}
		#endregion

	}
}
