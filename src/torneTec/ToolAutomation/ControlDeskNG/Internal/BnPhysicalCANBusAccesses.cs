/*
 * Exposes physical CAN bus access wrappers as an automation collection. Normally it mirrors a
 * controller collection held by the bus access manager; when constructed without one, it stands
 * alone as a temporary collection backed only by its cache. Key is null exactly in the temporary
 * case, and Count, item lookup, Current and enumeration each branch on it. Wrappers are created
 * lazily and stored in Cache under the controller's serialization key, so repeated lookups of the
 * same controller return one wrapper. The class is its own enumerator: GetEnumerator stores an
 * inner enumerator and returns a shallow copy, and Current turns each inner element into a cached
 * wrapper.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
	using System;
	using System.Windows.Forms;
	using GalviTia.Automation.Util;
	using torneTec.BusNavigator.Automation.Internal;
	using torneTec.BusNavigator.Accessor;
	using System.Collections.Generic;
	using System.ComponentModel;


	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses))]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class BnPhysicalCANBusAccesses :
		IBnPhysicalCANBusAccessesInternal, torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses, System.Collections.IEnumerable, System.Collections.IEnumerator
	{   
		public BnPhysicalCANBusAccesses(IBnCANBusSystemInternal parent, IBnControllers childCollection, IBusAccessManager keyAccess) 
		{
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            // The cache is created in both modes, because a temporary collection can only be
            // filled through AddExistingItem.
            _cache = new Dictionary<string, IBnPhysicalCANBusAccessInternal>();
            if (null == childCollection)
            {
                // A null Key makes IsTemporary true. From then on, items come only from the cache,
                // and the manager is used only to resolve the controllers behind the cached keys.
                Key = null;
            }
            else
            {
                Key = GetKey(childCollection);
            }
		}
		
		IBnCANBusSystemInternal _parent;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Gets the parent object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBnCANBusSystemInternal Parent 
		{
			get {return _parent;}
			internal set {_parent = value;}
		}
		
        string _key;
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets a unqiue key for this instance.")]
		public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        [Description("Gets the number of elements in the collection.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
		public int Count
		{
			get 
            {
                // temporary collection return cache count
                if (IsTemporary)
                {
                    // For a temporary collection this counts cache entries. Otherwise it is the
                    // live controller count, not the number of wrappers built so far.
                    return this.Cache.Count;
                }
                else
                {
                    return this.GetItem(this.Key).Count;
                }
			}
		}
		public bool Contains( object Index)
		{
			// This is false for an out-of-range position, an unmatched name, or an index that is
			// neither int nor string. A key that can no longer be resolved still throws.
			return (Item( Index ) != null );
		}
		

		// for access to internal properties without automation clutter
        IDictionary<string, IBnPhysicalCANBusAccessInternal> _cache;
        [Browsable(true)]
        [Description("Internal only: holds the generated wrapper objects by their key.")]
        [Category("XmlDocSummary")]
        public IDictionary<string, IBnPhysicalCANBusAccessInternal> Cache
        {
            get { return _cache; }
            internal set { _cache = value; }
        }

		public IBnPhysicalCANBusAccessInternal ItemInternal( object Index)
		{
            // if we have no shadow in internal object model than return from cache
            if (IsTemporary)
            {
                return ItemFromCache(Index);
            }
            else
            {
                IBnController internalItem = null;
                IBnControllers internalColl = this.GetItem(Key);
                // Index may be an int position or a string name. Any other type leaves
                // internalItem null, so the method returns null.
                if (Index is int)
                {
                    int idx = (int)Index;
                    if (idx >= 0 && idx < internalColl.Count)
                    {
                        internalItem = internalColl.Item(idx);
                    }
                }
                else if (Index is string)
                {
                    string id = Index as string;
                    // Name matching uses ordinal string equality, and the first controller with
                    // that name wins.
                    foreach (IBnController controller in internalColl)
                    {
                        if (controller.Name == id)
                        {
                            internalItem = controller;
                            break;
                        }
                    }
                }
                if (null == internalItem) return null;
                // Wrappers are keyed by the controller's serialization key. Asking by position and
                // by name for the same controller therefore yields one shared wrapper, and a
                // controller without a key yields null.
                string key = this.GetKey(internalItem);
                if (null == key) return null;
                if (!this.Cache.ContainsKey(key))
                {
                    this.Cache.Add(key, CreateItem(Parent, internalItem));
                }
                return this.Cache[key];
            }
		}


		
	
		
		public IBnPhysicalCANBusAccessInternal Item( object Index)
		{
            return this.ItemInternal( Index);
		}


		// for access from internal to internal
		public IBnControllers GetItem(string Key)
		{
            // The cast assumes the key maps to a controller collection. A null result is raised as
            // NullReferenceException rather than returned.
            IBnControllers result = (IBnControllers)this.KeyAccess.GetItem(Key);
            if (null == result)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return result;
		}

        public IBnController GetItemItem(string Key)
        {
            // This resolves a single controller; it fails the same way as GetItem when the key no
            // longer resolves.
            IBnController result = (IBnController)this.KeyAccess.GetItem(Key);
            if (null == result)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return result;
        }

		public string GetKey(object Item)
		{
			return this.KeyAccess.GetSerializationInfo(Item);
		}
		
		
		// for enumerator support
		System.Collections.IEnumerator _internalenumerator;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
		public System.Collections.IEnumerator InternalEnumerator 
		{
			get {return _internalenumerator;}
			internal set {_internalenumerator = value;}
		}

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        [Browsable(false), Category("XmlDocSummary"), Description("Internal only: Part for IEnumerator")]
        public object Current
		{
			get
			{
                if (null == this.InternalEnumerator) return null;

                if (IsTemporary)
                {
                    // In temporary mode the inner enumerator walks the cache keys, so each key is
                    // mapped back to its stored wrapper.
                    return this.Cache[(string)this.InternalEnumerator.Current];
                }

                IBnController internalItem = (IBnController)this.InternalEnumerator.Current;
                string key = this.GetKey(internalItem);
                if (null == internalItem) return null;
                if (null == key) return null;
                // This creates the wrapper lazily and caches it, just as ItemInternal does, so
                // enumeration and indexed lookup share the same wrapper objects.
                if (!this.Cache.ContainsKey(key))
                {
                    this.Cache.Add(key, this.CreateItem(Parent, internalItem));
                }
                return this.Cache[key];


				}
		}

		IBusAccessManager _keyaccess;
		[Category("XmlDocSummary")]
		[Browsable(true)]
		[Description("Internal only: BusNavigator Serialization Service")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IBusAccessManager KeyAccess 
		{
			get {return _keyaccess;}
			internal set {_keyaccess = value;}
		}

		[Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
		public bool IsTemporary
		{
			get{ return (null == this.Key); }
		}
		
		public IBnPhysicalCANBusAccessInternal ItemFromCache( object Index)
		{
            if (!this.IsTemporary) throw new System.InvalidOperationException("Call only valid for temporary collection.");
            // Positions in temporary mode follow the dictionary's key enumeration order, which is
            // copied into a fresh list on every call.
            List<string> keys = new List<string>(this.Cache.Keys);

            IBnController internalItem = null;
            if (Index is int)
            {
                int idx = (int)Index;
                if (idx >= 0 && idx < keys.Count)
                {
                    // The controller is resolved before the wrapper is returned, so a stale key
                    // throws NullReferenceException even for a lookup by position.
                    internalItem = this.GetItemItem(keys[idx]);
                    return this.Cache[keys[idx]];
                }
            }
            else if (Index is string)
            {
                string id = Index as string;
                foreach (string k in keys)
                {
                    // Each cached key is resolved to its controller so that its name can be
                    // compared. The first match returns, and a stale key throws before any later
                    // keys are checked.
                    internalItem = this.GetItemItem(k);
                    if (internalItem.Name == id)
                    {
                        return this.Cache[k];
                    }
                }
            }
            return null;

		}


		public System.Collections.IEnumerator GetEnumerator()
		{
			if (this.IsTemporary)
			{
				// The source of the enumeration depends on the mode: cache keys for a temporary
				// collection, the live controller enumerator otherwise.
				this.InternalEnumerator = this.Cache.Keys.GetEnumerator();
			}
			else
			{
				this.InternalEnumerator = this.GetItem(this.Key).GetEnumerator();
			}
			this.Reset();
			// The returned MemberwiseClone shares this instance's inner enumerator, cache and key,
			// so advancing the clone also advances the enumerator stored here. A later
			// GetEnumerator call replaces only the enumerator stored here, not the one an earlier
			// clone holds.
			return (System.Collections.IEnumerator)this.MemberwiseClone();
		}

        public IBnPhysicalCANBusAccessInternal CreateItem(IBnCANBusSystemInternal parent, IBnController internalItem)
        {
            // Each wrapper receives this collection as its owner, together with the parent and the
            // access manager.
            return new BnPhysicalCANBusAccess(parent, internalItem, this, this.KeyAccess);
        }
		
		IAutomationDispatcher dispatcher = new AutomationDispatcher();
		public void AddExistingItem(IBnPhysicalCANBusAccessInternal Item,string key)
		{
            // Only a temporary collection accepts items from outside. An existing key is
            // overwritten rather than rejected, so adding it again replaces the wrapper.
            if (!this.IsTemporary) throw new System.InvalidOperationException("Call only valid for temporary collection.");
            if (this.Cache.ContainsKey(key))
            {
                this.Cache[key] = Item;
            }
            else
            {
                this.Cache.Add(key, Item);
            }
		}
		// parent
		torneTec.ToolAutomation.ControlDeskNG.IBnCANBusSystem torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses.Parent
		{
            get
            {
                // The dispatcher returns the internal parent, which is then cast to the public bus
                // system interface, so the parent must implement both.
                return (torneTec.ToolAutomation.ControlDeskNG.IBnCANBusSystem)this.dispatcher.PropertyGet(this,typeof(IBnPhysicalCANBusAccessesInternal),"Parent",typeof(IBnCANBusSystemInternal),"get_Parent");
            }
		}
		// count
		int torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses.Count
		{
            get
            {
                return (int)this.dispatcher.PropertyGet(this,typeof(IBnPhysicalCANBusAccessesInternal),"Count",typeof(int),"get_Count");
            }
		}
		bool torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses.Contains( object Index)
		{
            // This goes through the dispatcher to the public Contains, so the same lookup rules
            // and exceptions apply to COM callers.
            return (bool)this.dispatcher.Method(this,typeof(IBnPhysicalCANBusAccessesInternal),"Contains",new object[]{Index},new Type[]{typeof(object)},"Contains( object )");
		}
		torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccess torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses.Item( object Index)
		{
            return (torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccess)this.dispatcher.Method(this,typeof(IBnPhysicalCANBusAccessesInternal),"Item",new object[]{Index},new Type[]{typeof(object)},"Item( object )");
		}
		
		System.Collections.IEnumerator torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalCANBusAccesses.GetEnumerator()
		{
            return (System.Collections.IEnumerator)this.dispatcher.Method(this,typeof(IBnPhysicalCANBusAccessesInternal),"GetEnumerator",new object[]{},new Type[]{},"GetEnumerator()");
		}
		// for enumerator support

		public void Reset()
		{
			// Before GetEnumerator has set an inner enumerator, Reset does nothing, MoveNext
			// returns false and Current returns null.
			if (this.InternalEnumerator != null) this.InternalEnumerator.Reset();
		}
		public bool MoveNext()
		{
            if (this.InternalEnumerator == null) return false;
            return this.InternalEnumerator.MoveNext();
		}


	}
}
