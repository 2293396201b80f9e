/*
 * Wraps an internal monitor collection for COM clients and hands out BnCANMonitor wrappers for its
 * entries. The internal collection is found again on every call by resolving Key through
 * KeyAccess. Each wrapper is stored in Cache under the key of the internal item it wraps, so
 * repeated lookups return the same wrapper. When no child collection is given, Key stays null and
 * the collection is temporary: it holds only wrappers placed into Cache with AddExistingItem and
 * refuses Add and Remove. The explicit IBnCANMonitors members forward through the automation
 * dispatcher to the public members, which do the work.
 */
using System;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;



namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	
	

	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnCANMonitors))]
	[ComVisible(true)]
	public class BnCANMonitors : IBnCANMonitors, IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnCANMonitorsInternal
	{
		/// <summary>
		/// Used only by the explicit interface members to route COM calls to the
		/// IBnCANMonitorsInternal implementation on this object.
		/// </summary>
		private readonly IAutomationDispatcher dispatcher = new AutomationDispatcher();
		private object _parent;
		

		[Browsable(true)]
		[Description("Gets the parent object.")]
		[Category("XmlDocSummary")]
		public object Parent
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





		[Description("Internal only.")]
		[Category("XmlDocSummary")]
		[Browsable(true)]
		public torneTec.BusNavigator.Automation.ProtocolType ProtocolType
		{
			get;
			internal set;
		}


		[Description("Gets a unqiue key for this instance.")]
		[Category("XmlDocSummary")]
		[Browsable(true)]
		public string Key
		{
			get;
			internal set;
		}

		[Description("Gets the number of elements in the collection.")]
		[Browsable(true)]
		[Category("XmlDocSummary")]
		public int Count
		{
			// A temporary collection counts its cached wrappers; otherwise the internal collection
			// is resolved and counted, which throws if Key no longer resolves.
			get
			{
				if (this.IsTemporary)
				{
					return this.Cache.Count;
				}
                return this.GetItem(this.Key).Count;
			}
		}

		/// <summary>
		/// Keys are serialization keys from KeyAccess. In a temporary collection the cache is the
		/// whole content; otherwise it holds only the wrappers created so far.
		/// </summary>
		[Browsable(true)]
		[Description("Internal only: holds the generated wrapper objects by their key.")]
		[Category("XmlDocSummary")]
		public IDictionary<string, IBnCANMonitorInternal> Cache
		{
			get;
			internal set;
		}

		[Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
		[Browsable(true)]
		[Category("XmlDocSummary")]
		public IEnumerator InternalEnumerator
		{
			get;
			internal set;
		}
		[Description("Internal only: Part for IEnumerator")]
		[Browsable(false)]
		[Category("XmlDocSummary")]
		public Object Current
		{
			// In temporary mode the inner enumerator walks Cache keys, so each key maps straight
			// to its wrapper. Otherwise the current item is an internal monitor, which gets a
			// wrapper created and cached the first time it is seen.
			get
			{
				if (InternalEnumerator == null) { return null; }
				if (this.IsTemporary)
				{
					return this.Cache[(string)InternalEnumerator.Current];
				}
                torneTec.BusNavigator.Automation.Internal.IBnMonitor item = (torneTec.BusNavigator.Automation.Internal.IBnMonitor)InternalEnumerator.Current;
                var key = this.GetKey(item);
                if (item == null) { return null; }
                if (key == null) { return null; }
                if (!Cache.ContainsKey(key))
                {
                    this.Cache.Add(key,CreateItem(_parent,item));
                }
                return this.Cache[key];
			}
		}
		[Description("Internal only: BusNavigator Serialization Service")]
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBusAccessManager KeyAccess
		{
			get;
			internal set;
		}

		[Browsable(true)]
		[Category("XmlDocSummary")]
		[Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
		public bool IsTemporary
		{
			get{ return null == this.Key; }
		}



		/// <summary>
		/// A null childCollection makes the collection temporary; otherwise its key is taken once
		/// here and resolved again by every later access.
		/// </summary>
		public BnCANMonitors(object parent,torneTec.BusNavigator.Automation.Internal.IBnMonitors childCollection, IBusAccessManager keyAccess)
		{
			this.Parent = parent;
			this.KeyAccess = keyAccess;
			this.Cache = new Dictionary<string, IBnCANMonitorInternal>();
			if (childCollection == null)
			{
				this.Key = null;
				return;
			}
			this.Key = this.GetKey(childCollection);
		}


        /// <summary>
        /// Only temporary collections accept this. An existing key has its wrapper replaced, so
        /// repeating a key never grows Count.
        /// </summary>
        public void AddExistingItem(IBnCANMonitorInternal Item, string key)
        {
            if (!this.IsTemporary)
            {
                throw new InvalidOperationException("Call only valid for temporary collection.");
            }

            if (this.Cache.ContainsKey(key))
            {
                this.Cache[key] = Item;
            }
            else
            {
                this.Cache.Add(key, Item);
            }
        }

		#region IBnCANMonitors Properties
		/// <summary>
		/// Explicit COM-facing members: each passes the member name, argument types and a signature
		/// text to the dispatcher, which calls the matching IBnCANMonitorsInternal member on this
		/// object.
		/// </summary>
		object IBnCANMonitors.Parent
		{
			get
			{
				return dispatcher.PropertyGet(this, typeof (IBnCANMonitorsInternal), "Parent", typeof (Object), "get_Parent");
			}
		}

		int IBnCANMonitors.Count
		{
			get
			{
                return (int)dispatcher.PropertyGet(this, typeof(IBnCANMonitorsInternal), "Count", typeof(System.Int32), "get_Count");
			}
		}
		#endregion

		#region IBnCANMonitors Methods
		bool IBnCANMonitors.Contains(Object Index)
		{
			return (bool)dispatcher.Method(this, typeof (IBnCANMonitorsInternal), "Contains", new Object[] {Index}, new Type[] {typeof (Object)}, "Contains( object )");
		}

		IBnCANMonitor IBnCANMonitors.Item(Object Index)
		{
			return (IBnCANMonitor)dispatcher.Method(this, typeof (IBnCANMonitorsInternal), "Item", new Object[] {Index}, new Type[] {typeof (Object)}, "Item( object )");
		}

		IEnumerator IBnCANMonitors.GetEnumerator()
		{
			return (IEnumerator)dispatcher.Method(this, typeof (IBnCANMonitorsInternal), "GetEnumerator", new Object[] {}, new Type[] {}, "GetEnumerator()");
		}

		IBnCANMonitor IBnCANMonitors.Add(String Name)
		{
			return (IBnCANMonitor)dispatcher.Method(this, typeof (IBnCANMonitorsInternal), "Add", new Object[] {Name}, new Type[] {typeof (String)}, "Add( String )");
		}

		void IBnCANMonitors.Clear()
		{
			dispatcher.MethodVoid(this, typeof (IBnCANMonitorsInternal), "Clear", new Object[] {}, new Type[] {}, "Clear()");
		}
		#endregion IBnCANMonitors

		#region BnCANMonitorsInternal methods
        /// <summary>
        /// True when Item finds an entry; on a keyed collection the check can create and cache a
        /// wrapper as a side effect.
        /// </summary>
        public bool Contains(object Index)
        {
            return null != this.Item(Index);
        }

        /// <summary>
        /// Accepts an int position or a name; any other index type, an out-of-range position or an
        /// unknown name yields null. With two internal monitors, Index 1 returns the second one and
        /// Index 2 returns null.
        /// </summary>
        public IBnCANMonitorInternal ItemInternal(object Index)
		{
			if (IsTemporary) { return ItemFromCache(Index); }
			torneTec.BusNavigator.Automation.Internal.IBnMonitor retObj = null;
			var coll = this.GetItem(Key);
			if (Index is int)
			{
				var i = (int)Index;
				if (i >= 0 && i < coll.Count)
				{
					retObj = coll.Item(i);
				}
			}
			else if (Index is string)
			{
				var v = Index as string;
				// Linear search where the first monitor whose Name matches exactly wins, so
				// duplicate names hide later entries.
				foreach (torneTec.BusNavigator.Automation.Internal.IBnMonitor item in coll)
				{
					if (item.Name == v)
					{
						retObj = item;
						break;
					}
				}
			}
			if (retObj == null) { return null; }
			// Wrappers are keyed by the internal item's serialization key, so an item reached by
			// position and the same item reached by name share one wrapper.
			var key = this.GetKey(retObj);
			if (key == null) { return null; }
			if (!Cache.ContainsKey(key))
			{
				Cache.Add(key, CreateItem(_parent,retObj));
			}
			return this.Cache[key];
		}

		public IBnCANMonitorInternal Item(object Index)
		{
			return this.ItemInternal(Index);
		}

		/// <summary>
		/// Positions index a snapshot of the Cache keys in the dictionary's enumeration order.
		/// </summary>
		public IBnCANMonitorInternal ItemFromCache(object Index)
		{
			if (!IsTemporary) { throw new InvalidOperationException("Call only valid for temporary collection."); }
			List<string> keys = new List<string>(this.Cache.Keys);
            torneTec.BusNavigator.Automation.Internal.IBnMonitor item = null;
			if (Index is int)
			{
				var i = (int)Index;
				if (i >= 0 && i < keys.Count)
				{
                    // The key is resolved before returning, so a wrapper whose internal item is
                    // gone makes this throw instead of returning the wrapper.
                    item = this.GetItemItem(keys[i]);
					return this.Cache[keys[i]];
				}
			}
			else if (Index is string)
			{
				var v = Index as string;
				foreach (var s in keys)
				{
                    // Names come from the internal items, so every key up to the match must still
                    // resolve or the lookup throws.
                    item = this.GetItemItem(s);
					if (item.Name == v) { return this.Cache[s]; }
				}
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Points the inner enumerator at the Cache keys or at the internal collection, rewinds it,
		/// and returns a shallow copy of this object as the enumerator. The copy shares Cache and
		/// KeyAccess with this instance and keeps the enumerator reference assigned here; a later
		/// call reassigns this instance's field but leaves earlier copies alone.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			if (this.IsTemporary)
			{
				this.InternalEnumerator = this.Cache.Keys.GetEnumerator();
			}
			else
			{
				this.InternalEnumerator = this.GetItem(this.Key).GetEnumerator();
			}
			this.Reset();
			return (IEnumerator)this.MemberwiseClone();
		}

        public IBnCANMonitorInternal CreateItem(object parent, torneTec.BusNavigator.Automation.Internal.IBnMonitor internalItem)
        {
            return new BnCANMonitor(parent, internalItem,this, this.KeyAccess);
        }

        /// <summary>
        /// Resolves a key to the internal monitor collection. A key that no longer resolves throws
        /// NullReferenceException, which propagates out of Count, Add, Remove, Clear and
        /// enumeration.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnMonitors GetItem(string Key)
		{
            var o = (torneTec.BusNavigator.Automation.Internal.IBnMonitors)this.KeyAccess.GetItem(Key);
			if (o == null) { throw new NullReferenceException("Object is not valid any more."); }
			return o;
		}

        /// <summary>
        /// Same lookup for a single internal monitor; used by the temporary lookups and by Remove.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnMonitor GetItemItem(string Key)
        {
            var o = (torneTec.BusNavigator.Automation.Internal.IBnMonitor)this.KeyAccess.GetItem(Key);
            if (o == null) { throw new NullReferenceException("Object is not valid any more."); }
            return o;
        }


		/// <summary>
		/// Delegates to KeyAccess; callers treat a null result as an item that cannot be wrapped.
		/// </summary>
		public string GetKey(object Item)
		{
			return this.KeyAccess.GetSerializationInfo(Item);
		}





		public void Reset()
		{
			if (InternalEnumerator != null)
			{
				InternalEnumerator.Reset();
			}
		}

		/// <summary>
		/// Returns false until GetEnumerator has set an inner enumerator.
		/// </summary>
		public bool MoveNext()
		{
			if (InternalEnumerator == null) { return false; }
			return InternalEnumerator.MoveNext();
		}

		/// <summary>
		/// Creates an internal monitor of this collection's ProtocolType. A null result throws, and
		/// Count picks the message: "Can not add item" when the collection is empty, "Can not add
		/// another item" otherwise.
		/// </summary>
		public IBnCANMonitorInternal Add()
		{
			if (IsTemporary) { throw new InvalidOperationException("Can not add to temporary collection."); }
			var internalItem = this.GetItem(Key).Add(this.ProtocolType);
			if (internalItem == null) { if (this.Count == 0) { throw new InvalidOperationException("Can not add item."); } throw new InvalidOperationException("Can not add another item."); }
			var key = this.GetKey(internalItem);
			if (key == null) { throw new InvalidOperationException("Can not add item, internal error."); }
			if (!Cache.ContainsKey(key))
			{
                Cache.Add(key, this.CreateItem(_parent,internalItem));
			}
            return this.Cache[key];
		}


		/// <summary>
		/// The name is applied only when it is neither null nor empty; otherwise the new item keeps
		/// the name it was created with.
		/// </summary>
		public IBnCANMonitorInternal Add(string Name)
		{
			if (IsTemporary) { throw new InvalidOperationException("Can not add to temporary collection."); }
            var retObj = this.Add();
			if (retObj != null)
			{
				if (Name != "" && Name != null) { retObj.Name = Name; }
			}
			return retObj;
		}

		/// <summary>
		/// Null is ignored. The wrapper's Key is dropped from Cache first, then resolved to the
		/// internal monitor, which is removed from the internal collection. If that key no longer
		/// resolves, the cache entry is already gone when GetItemItem throws.
		/// </summary>
		public void Remove(object Item)
		{
			if (IsTemporary) { throw new InvalidOperationException("Can not remove from temporary collection."); }
			if (Item == null) { return; }
            string key = (Item as BnCANMonitor).Key;
			if (Cache.ContainsKey(key))
			{
                Cache.Remove(key);
			}
            var item = this.GetItemItem(key);
            this.GetItem(Key).Remove(item);
		}


		/// <summary>
		/// In temporary mode Remove is called on each cached wrapper; in both modes the cache is
		/// emptied afterwards.
		/// </summary>
		public void Clear()
		{
			if (IsTemporary)
			{
                // Wrappers are copied into a list first so the enumeration over Cache keys has
                // finished before any Remove runs.
                List<BnCANMonitor> itemstoBeRemoved = new List<BnCANMonitor>();

                foreach (BnCANMonitor item in this)
                {
                    itemstoBeRemoved.Add(item);
                }

                foreach (BnCANMonitor item in itemstoBeRemoved)
                {
                    item.Remove();
                }
			}
            Cache.Clear();
			// Only a keyed collection also clears the internal collection it shadows.
			if (!IsTemporary)
			{
                this.GetItem(Key).Clear();
			}
			
		}


	}// Class
}// Namespace
