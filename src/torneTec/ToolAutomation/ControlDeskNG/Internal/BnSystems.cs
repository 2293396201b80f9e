/*
 * Presents the bus configurations of a BusNavigator as a COM-visible collection of BnSystem
 * wrappers. The internal configuration collection is resolved from Key through KeyAccess on each
 * access. Wrappers are created lazily and kept in Cache under the key of the configuration they
 * wrap, and a null Key marks a temporary collection filled only through AddExistingItem. It offers
 * no Add, Remove or Clear, only lookup, Contains, Count and enumeration, which the explicit
 * IBnSystems members reach through the automation dispatcher.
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
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;



namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{


	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnSystems))]
	public class BnSystems : IEnumerable, IEnumerator, IBnSystemsInternal, IBnSystems
	{
		private readonly IAutomationDispatcher dispatcher = new AutomationDispatcher();
		/// <summary>
		/// Typed as the internal BusNavigator; every wrapper created here receives it as its
		/// parent.
		/// </summary>
		private IBnBusNavigatorInternal _parent;



		[Description("Gets the parent object.")]
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnBusNavigatorInternal Parent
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
	






		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets a unqiue key for this instance.")]
		public string Key
		{
			get;
			internal set;
		}

		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets the number of elements in the collection.")]
		public int Count
		{
			// Temporary collections report the cache size; otherwise the configuration collection
			// is resolved, so an invalidated Key surfaces here as NullReferenceException.
			get
			{
				if (this.IsTemporary)
				{
					return this.Cache.Count;
				}
                return this.GetItem(this.Key).Count;
			}
		}

		[Description("Internal only: holds the generated wrapper objects by their key.")]
		[Category("XmlDocSummary")]
		[Browsable(true)]
		public IDictionary<string, IBnSystemInternal> Cache
		{
			get;
			internal set;
		}

		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
		public IEnumerator InternalEnumerator
		{
			get;
			internal set;
		}
		[Category("XmlDocSummary")]
		[Browsable(false)]
		[Description("Internal only: Part for IEnumerator")]
		public Object Current
		{
			// Read through the enumeration copies. In temporary mode a cached key maps straight to
			// its wrapper; otherwise the current configuration is wrapped and cached the first
			// time it is seen.
			get
			{
				if (InternalEnumerator == null) { return null; }
				if (this.IsTemporary)
				{
					return this.Cache[(string)InternalEnumerator.Current];
				}
				torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration item = (torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration)InternalEnumerator.Current;
                var key = this.GetKey(item);
                if (item == null) { return null; }
                if (key == null) { return null; }
                if (!Cache.ContainsKey(key))
                {
                    this.Cache.Add(key, CreateItem(_parent,item));
                }
                return this.Cache[key];
			}
		}
		[Browsable(true)]
		[Category("XmlDocSummary")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Internal only: BusNavigator Serialization Service")]
		public IBusAccessManager KeyAccess
		{
			get;
			internal set;
		}

		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
		public bool IsTemporary
		{
			get{ return null == this.Key; }
		}



		/// <summary>
		/// Passing null for childCollection produces a temporary collection with an empty cache.
		/// </summary>
		public BnSystems(IBnBusNavigatorInternal parent,IBusConfigurations childCollection, IBusAccessManager keyAccess)
		{
			this.Parent = parent;
			this.KeyAccess = keyAccess;
			this.Cache = new Dictionary<string, IBnSystemInternal>();
			if (childCollection == null)
			{
				this.Key = null;
				return;
			}
			this.Key = this.GetKey(childCollection);
		}


        /// <summary>
        /// Rejected on a keyed collection; reusing a key overwrites the stored wrapper.
        /// </summary>
        public void AddExistingItem(IBnSystemInternal Item, string key)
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

		#region IBnSystems Properties
		/// <summary>
		/// The dispatcher result is cast to the public IBnBusNavigator interface, so the parent
		/// object must also implement it or the cast throws.
		/// </summary>
		torneTec.ToolAutomation.ControlDeskNG.IBnBusNavigator IBnSystems.Parent
		{
			get
			{
				return (torneTec.ToolAutomation.ControlDeskNG.IBnBusNavigator)dispatcher.PropertyGet(this, typeof (IBnSystemsInternal), "Parent", typeof (IBnBusNavigatorInternal), "get_Parent");
			}
		}

		int IBnSystems.Count
		{
			get
			{
				return (int)dispatcher.PropertyGet(this, typeof (IBnSystemsInternal), "Count", typeof (Int32), "get_Count");
			}
		}
		#endregion

		#region IBnSystems Methods
		/// <summary>
		/// Each explicit member hands its name, argument values and types and a signature string to
		/// the dispatcher, which invokes the matching IBnSystemsInternal member.
		/// </summary>
		bool IBnSystems.Contains(Object Index)
		{
			return (bool)dispatcher.Method(this, typeof (IBnSystemsInternal), "Contains", new Object[] {Index}, new Type[] {typeof (Object)}, "Contains( object )");
		}

		torneTec.ToolAutomation.ControlDeskNG.IBnSystem IBnSystems.Item(Object Index)
		{
			return (torneTec.ToolAutomation.ControlDeskNG.IBnSystem)dispatcher.Method(this, typeof (IBnSystemsInternal), "Item", new Object[] {Index}, new Type[] {typeof (Object)}, "Item( object )");
		}

		System.Collections.IEnumerator IBnSystems.GetEnumerator()
		{
			return (System.Collections.IEnumerator)dispatcher.Method(this, typeof (IBnSystemsInternal), "GetEnumerator", new Object[] {}, new Type[] {}, "GetEnumerator()");
		}
		#endregion IBnSystems

		#region BnSystemsInternal methods
        /// <summary>
        /// Built on lookup, so a successful check may leave a new wrapper in Cache.
        /// </summary>
        public bool Contains(object Index)
        {
            return null != this.Item(Index);
        }

        /// <summary>
        /// An int is checked against the configuration count, and a string is matched against
        /// configuration names with the first match winning. For example, with three
        /// configurations, Index 3 or an unknown name returns null, as does an index of any other
        /// type.
        /// </summary>
        public IBnSystemInternal ItemInternal(object Index)
		{
			if (IsTemporary) { return ItemFromCache(Index); }
			torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration retObj = null;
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
				foreach (torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration item in coll)
				{
					if (item.Name == v)
					{
						retObj = item;
						break;
					}
				}
			}
			if (retObj == null) { return null; }
			// A configuration whose key is null cannot be cached and is reported as not found.
			var key = this.GetKey(retObj);
			if (key == null) { return null; }
			if (!Cache.ContainsKey(key))
			{
				Cache.Add(key, CreateItem(_parent,retObj));
			}
			return this.Cache[key];
		}

		public IBnSystemInternal Item(object Index)
		{
			return this.ItemInternal(Index);
		}

		/// <summary>
		/// Works on a snapshot of the Cache keys: int positions follow the dictionary's enumeration
		/// order, and name matching resolves each key to its configuration, throwing if one is no
		/// longer valid.
		/// </summary>
		public IBnSystemInternal ItemFromCache(object Index)
		{
			if (!IsTemporary) { throw new InvalidOperationException("Call only valid for temporary collection."); }
			List<string> keys = new List<string>(this.Cache.Keys);
			torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration item = null;
			if (Index is int)
			{
				var i = (int)Index;
				if (i >= 0 && i < keys.Count)
				{
                    item = this.GetItemItem(keys[i]);
					return this.Cache[keys[i]];
				}
			}
			else if (Index is string)
			{
				var v = Index as string;
				foreach (var s in keys)
				{
                    item = this.GetItemItem(s);
					if (item.Name == v) { return this.Cache[s]; }
				}
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Stores the new inner enumerator on this instance, rewinds it and returns a
		/// MemberwiseClone. The returned enumerator shares Cache with this collection but keeps its
		/// own copy of the InternalEnumerator reference.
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

		/// <summary>
		/// Always builds a new wrapper; Current and ItemInternal check Cache first, so each key
		/// gets only one.
		/// </summary>
		public IBnSystemInternal CreateItem(IBnBusNavigatorInternal parent, torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration internalItem)
		{
			return new BnSystem(parent,internalItem,this, this.KeyAccess);
		}

		/// <summary>
		/// Resolves Key to the configuration collection and turns a missing object into
		/// NullReferenceException.
		/// </summary>
		public IBusConfigurations GetItem(string Key)
		{
			var o = (IBusConfigurations)this.KeyAccess.GetItem(Key);
			if (o == null) { throw new NullReferenceException("Object is not valid any more."); }
			return o;
		}

        /// <summary>
        /// Resolves a single configuration key the same way; only ItemFromCache uses it.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration GetItemItem(string Key)
        {
            var o = (torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration)this.KeyAccess.GetItem(Key);
            if (o == null) { throw new NullReferenceException("Object is not valid any more."); }
            return o;
        }

		/// <summary>
		/// The serialization key from KeyAccess serves both as the Cache key and as this
		/// collection's Key.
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

	}// Class
}// Namespace
