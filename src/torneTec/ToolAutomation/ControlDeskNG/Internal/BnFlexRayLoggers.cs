namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	using torneTec.BusNavigator.Accessor;
	using torneTec.BusNavigator.Automation;
	using torneTec.BusNavigator.Automation.Util;

	using GalviTia.Automation.Util;

	using CmnDsTypes = torneTec.ToolAutomation.ControlDeskNG;
	using BnInternal = torneTec.BusNavigator.Automation.Internal;

	/// <summary>
	/// Description of BnFlexRayLoggers.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ComDefaultInterface(typeof(CmnDsTypes.IBnFlexRayLoggers))]
	public class BnFlexRayLoggers : IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnFlexRayLoggersInternal, CmnDsTypes.IBnFlexRayLoggers
	{
		/// <summary>
		/// A collection has two modes. It is backed by an internal IBnLoggings when Key is set, or
		/// temporary when Key is null. A temporary collection has members only in Cache.
		/// </summary>
		private object _parent;

		private string _key;

		/// <summary>
		/// Maps a serialization key to its wrapper. Repeated lookups of one internal logger through
		/// Item, Current or Add therefore return the same wrapper instance.
		/// </summary>
		private IDictionary<string, IBnFlexRayLoggerInternal> _cache;

		private IEnumerator _internalenumerator;

		private IBusAccessManager _keyaccess;
		
		/// <summary>
		/// Passed to IBnLoggings.Add, so new internal items are created with this protocol type.
		/// </summary>
		private ProtocolType _protocoltype = ProtocolType.FlexRay;

		#region IBnFlexRayLoggers implementation 

	    private IAutomationDispatcher dispatcher = new AutomationDispatcher();

	    object CmnDsTypes.IBnFlexRayLoggers.Parent
	    {
			get { return this.dispatcher.PropertyGet(this, typeof(IBnFlexRayLoggersInternal), "Parent", typeof(object), "get_Parent"); }
		}

	    int CmnDsTypes.IBnFlexRayLoggers.Count
	    {
			get { return ((int)(this.dispatcher.PropertyGet(this, typeof(IBnFlexRayLoggersInternal), "Count", typeof(int), "get_Count"))); }
		}
		
		bool CmnDsTypes.IBnFlexRayLoggers.Contains(object Index)
		{
			return ((bool)(this.dispatcher.Method(this, typeof(IBnFlexRayLoggersInternal), "Contains", new Object[] {
                    Index}, new Type[] {
                    typeof(object)
                    }, "Contains( object )")));
		}

		CmnDsTypes.IBnFlexRayLogger CmnDsTypes.IBnFlexRayLoggers.Item(object Index)
		{
			return ((CmnDsTypes.IBnFlexRayLogger)(this.dispatcher.Method(this, typeof(IBnFlexRayLoggersInternal), "Item", new Object[] {
                    Index}, new Type[] {
                    typeof(object)
                    }, "Item( object )")));
		}
		
		IEnumerator CmnDsTypes.IBnFlexRayLoggers.GetEnumerator()
		{
			return ((IEnumerator)(this.dispatcher.Method(this, typeof(IBnFlexRayLoggersInternal), "GetEnumerator", new Object[0], new Type[0], "GetEnumerator()")));
		}

		CmnDsTypes.IBnFlexRayLogger CmnDsTypes.IBnFlexRayLoggers.Add(string Name)
		{
			return ((CmnDsTypes.IBnFlexRayLogger)(this.dispatcher.Method(this, typeof(IBnFlexRayLoggersInternal), "Add", new Object[] {
                    Name}, new Type[] {
                    typeof(string)
                    }, "Add( String )")));
		}

		void CmnDsTypes.IBnFlexRayLoggers.Clear()
		{
			this.dispatcher.MethodVoid(this, typeof(IBnFlexRayLoggersInternal), "Clear", new Object[0], new Type[0], "Clear()");
		}

		#endregion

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
		/// Internal only.
		/// </summary>
		[Browsable(true)]
		[Description("Internal only.")]
		[Category( "XmlDocSummary" )]
		public ProtocolType ProtocolType
		{
			get { return _protocoltype; }
			internal set {
				_protocoltype = value;
			}
		}

		/// <summary>
		/// Gets a unqiue key for this instance.
		/// </summary>
		[Browsable(true)]
		[Description("Gets a unqiue key for this instance.")]
		[Category( "XmlDocSummary" )]
		public string Key
		{
			get { return _key; }
			internal set {
				_key = value;
			}
		}

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		[Browsable(true)]
		[Description("Gets the number of elements in the collection.")]
		[Category( "XmlDocSummary" )]
		public int Count
		{
			get {
				// A temporary collection counts its cached wrappers. Otherwise the count comes
				// from the internal collection, which can hold items that have not been wrapped
				// yet.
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
		[Description("Internal only: holds the generated wrapper objects by their key.")]
		[Category( "XmlDocSummary" )]
		public IDictionary<string, IBnFlexRayLoggerInternal> Cache
		{
			get { return _cache; }
			internal set {
				_cache = value;
			}
		}

		/// <summary>
		/// Internal only: Auxiliar Property to cache the inner Enumerator.
		/// </summary>
		[Browsable(true)]
		[Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
		[Category( "XmlDocSummary" )]
		public IEnumerator InternalEnumerator
		{
			get { return _internalenumerator; }
			internal set {
				_internalenumerator = value;
			}
		}

		/// <summary>
		/// Internal only: Part for IEnumerator
		/// </summary>
		[Browsable(false)]
		[Description("Internal only: Part for IEnumerator")]
		[Category( "XmlDocSummary" )]
		public object Current
		{
			get {
				if (InternalEnumerator == null)
				{
					return null;
				}
				if (IsTemporary)
				{
					// In temporary mode the inner enumerator walks Cache.Keys, so its Current is a
					// key, not an internal item.
					return Cache[(string)InternalEnumerator.Current];
				}
				
				//add a new one by an internal item
				BnInternal.IBnLogging tmpInternalItem = (BnInternal.IBnLogging)InternalEnumerator.Current;

				string key = GetKey(tmpInternalItem);
				
				if (tmpInternalItem == null) return null;
				if (key == null) return null;
				// Wrappers are created lazily while enumerating and are kept, so later Item calls
				// return these same objects.
				if (!Cache.ContainsKey(key))
				{
					Cache.Add(key, CreateItem(Parent, tmpInternalItem));
				}
				return Cache[key];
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
		/// Internal only: True if no Key available which means that this collection has no shadow in the internal object model.
		/// </summary>
		[Browsable(true)]
		[Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
		[Category( "XmlDocSummary" )]
		public bool IsTemporary
		{
			// A null Key is the only marker of a temporary collection. The constructor leaves it
			// null when it gets no child collection.
			get { return null == Key; }
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Tests if the given object is a member of the collection.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns>bool</returns>
		public bool Contains( object Index )
		{
			// Takes the same index forms as Item. An out-of-range position, an unknown name or any
			// index that is not int or string gives false.
			return (null != (Item(Index)));
		}

		/// <summary>
		/// Internal only: Short version of Item.
		/// </summary>
		/// <param name="Index"></param>
		public IBnFlexRayLoggerInternal ItemInternal( object Index )
		{
			if (IsTemporary)
			{
				return ItemFromCache(Index);
			}
			BnInternal.IBnLogging tmpInternalItem = null;
			BnInternal.IBnLoggings tmpInternalItems = GetItem(Key);

			// An int index is a zero-based position. Out of range gives null rather than an
			// exception.
			if (Index is int)
			{
				int tmpInt = (int)Index;
				if (tmpInt >= 0 && tmpInt < tmpInternalItems.Count)
				{
					tmpInternalItem = tmpInternalItems.Item(tmpInt);
				}
			}
			else if (Index is string)
			{
				string tmpStr = Index as string;
				// A string index matches by exact, case-sensitive name. With duplicate names the
				// first match wins.
				foreach (BnInternal.IBnLogging ii in tmpInternalItems)
				{
					if (ii.Name == tmpStr)
					{
						tmpInternalItem = ii;
						break;
					}
				}
			}
			if (tmpInternalItem == null) return null;
			string key = GetKey(tmpInternalItem);
			if (key == null) return null;
			if (!Cache.ContainsKey(key))
			{
				Cache.Add(key, CreateItem(Parent, tmpInternalItem));
			}
			return Cache[key];

		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Gets the item of the collection.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns>IBnFlexRayLoggerInternal</returns>
		public IBnFlexRayLoggerInternal Item( object Index )
		{
			return ItemInternal(Index);
		}

		/// <summary>
		/// Internal only: Special version of Item which accesses the cache.
		/// </summary>
		/// <param name="Index"></param>
		public IBnFlexRayLoggerInternal ItemFromCache( object Index )
		{
			if (!IsTemporary)
			{
				throw new System.InvalidOperationException("Call only valid for temporary collection.");
			}
			// Positions follow the enumeration order of Cache.Keys, which Dictionary does not
			// guarantee.
			List<string> keys = new List<string>(Cache.Keys);
			BnInternal.IBnLogging tmpInternalItem = null;
			if (Index is int)
			{
				int tmpInt = (int)Index;
				if (tmpInt >= 0 && tmpInt < keys.Count)
				{
					tmpInternalItem = GetItemItem(keys[tmpInt]);
					return Cache[keys[tmpInt]];
				}
			}
			else if (Index is string)
			{
				string tmpStr = Index as string;
				foreach (string s in keys)
				{
					// Each cached key must still resolve. A stale key throws from GetItemItem
					// instead of being skipped.
					tmpInternalItem = GetItemItem(s);
					if (tmpInternalItem.Name == tmpStr)
					{
						return Cache[s];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Gets Enumerator of the collection.
		/// </summary>
		/// <returns>IEnumerator</returns>
		public IEnumerator GetEnumerator()
		{
			if (IsTemporary)
			{
				InternalEnumerator = Cache.Keys.GetEnumerator();
			}
			else
			{
				InternalEnumerator = GetItem(Key).GetEnumerator();
			}
			Reset();
			// The clone shares Cache and KeyAccess but has its own InternalEnumerator field. A
			// later GetEnumerator call on the collection does not replace the enumerator a caller
			// already holds.
			return (IEnumerator)MemberwiseClone();
		}

		/// <summary>
		/// Internal only: creator for the wrapper objects.
		/// </summary>
		/// <returns>IBnFlexRayLoggerInternal</returns>
		public IBnFlexRayLoggerInternal CreateItem( object parent, BnInternal.IBnLogging internalItem )
		{
			// The wrapper gets this collection, so the wrapper's Remove comes back to
			// Remove(object) here.
			return new BnFlexRayLogger(parent, internalItem, this, KeyAccess);
		}

		/// <summary>
		/// Returns the BusNavigatorinternal object.
		/// </summary>
		public BnInternal.IBnLoggings GetItem(string Key)
		{
			BnInternal.IBnLoggings tmpitem = (BnInternal.IBnLoggings)(KeyAccess.GetItem(Key));
			if (tmpitem == null)
			{
				throw new System.NullReferenceException("Object is not valid any more.");
			}
			return tmpitem;
		}

		/// <summary>
		/// Returns the BusNavigatorinternal object.
		/// </summary>
		public BnInternal.IBnLogging GetItemItem(string Key)
		{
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
		/// IEnumerator.Reset
		/// </summary>
		/// <returns></returns>
		public void Reset()
		{
			if (InternalEnumerator != null) InternalEnumerator.Reset();
		}

		/// <summary>
		/// IEnumerator.MoveNext
		/// </summary>
		/// <returns></returns>
		public bool MoveNext()
		{
			if (InternalEnumerator == null) return false;
			return InternalEnumerator.MoveNext();
		}

		/// <summary>
		/// Creates the collection wrapper; a null child collection gives a temporary collection.
		/// </summary>
		public BnFlexRayLoggers(object parent, BnInternal.IBnLoggings childCollection, IBusAccessManager keyAccess)
		{
			Parent = parent;
			KeyAccess = keyAccess;
			_cache = new Dictionary<string, IBnFlexRayLoggerInternal>();
			// With no child collection the collection is temporary: Count, Item and enumeration
			// all read from Cache.
			if (childCollection == null)
			{
				Key = null;
				return;
			}
			Key = GetKey(childCollection);
		}

		/// <summary>
		/// Internal only:
		///  Adds an already created item (in the cache or non-temporay collection). Use with care.
		/// </summary>
		/// <param name="Item"></param>
		public void AddExistingItem( IBnFlexRayLoggerInternal Item, string key )
		{
			if (!IsTemporary)
			{
				throw new System.InvalidOperationException("Call only valid for temporary collection.");
			}
			// An existing entry for the key is overwritten, so the last item added under a key
			// wins.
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
		/// Documentation from IasiGen.
		///  Create a new configuration in the internal object model adds it to the collection.
		/// </summary>
		/// <returns>IBnFlexRayLoggerInternal</returns>
		public IBnFlexRayLoggerInternal Add()
		{
			if (IsTemporary)
			{
				throw new System.InvalidOperationException("Can not add to temporary collection.");
			}
			// The internal Add can return null when no item can be created. Count only picks which
			// message is thrown.
			BnInternal.IBnLogging tmpitem = GetItem(Key).Add(ProtocolType);
			if (tmpitem == null)
			{
				if (Count == 0)
				{
					throw new System.InvalidOperationException("Can not add item.");
				}
				else
				{
					throw new System.InvalidOperationException("Can not add another item.");
				}
			}
			string key = GetKey(tmpitem);
			// A null key means the new internal item cannot be addressed, so no wrapper is created
			// for it.
			if (key == null)
			{
				throw new System.InvalidOperationException("Can not add item, internal error.");
			}
			if (!Cache.ContainsKey(key))
			{
				Cache.Add(key, CreateItem(Parent, tmpitem));
			}
			return Cache[key];
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Create a new configuration in the internal object model adds it to the collection.
		/// </summary>
		/// <param name="Name">Name</param>
		/// <returns>IBnFlexRayLoggerInternal</returns>
		public IBnFlexRayLoggerInternal Add(string Name)
		{
			if (IsTemporary)
			{
				throw new System.InvalidOperationException("Can not add to temporary collection.");
			}
			IBnFlexRayLoggerInternal addedItem = Add();
			// A null or empty name keeps the internal default name instead of reaching the Name
			// setter, which would throw.
			if ((addedItem != null) && (Name != "") && (Name != null))
			{
				addedItem.Name = Name;
			}
			return addedItem;
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Removes an item from the collection.
		/// </summary>
		/// <param name="Item"></param>
		public void Remove( object Item )
		{
			if (IsTemporary)
			{
				throw new System.InvalidOperationException("Can not remove from temporary collection.");
			}
			if (Item != null)
			{
				// The key is read from the BnFlexRayLogger wrapper, so only that type is accepted
				// as Item.
				string key = (Item as BnFlexRayLogger).Key;
				// The cache entry is dropped before the internal removal, so no lookup can return
				// a wrapper for the removed item.
				if (Cache.ContainsKey(key))
				{
					Cache.Remove(key);
				}
				BnInternal.IBnLogging internalItem = GetItemItem(key);
				GetItem(Key).Remove(internalItem);
			}
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			if (IsTemporary)
			{
				// The wrappers are collected first and removed afterwards. Each wrapper removes
				// itself through its own Collection, which for items added with AddExistingItem
				// can be another collection.
				List<BnFlexRayLogger> mylist = new List<BnFlexRayLogger>();
				foreach (BnFlexRayLogger l in this)
				{
					mylist.Add(l);
				}
				foreach (BnFlexRayLogger l in mylist)
				{
					l.Remove();
				}
			}
			// The cache is cleared in both modes. The internal Clear follows only when the
			// collection is backed by the internal model.
			Cache.Clear();
			if (!IsTemporary)
			{
				GetItem(Key).Clear();
			}
		}
	}
}
