/*
 * Presents the physical LIN bus accesses (controllers) of one LIN bus system as a COM-visible
 * collection that is both its own enumerable and its own enumerator. When built with a controller
 * list, it stores that list's key and looks it up live through the IBusAccessManager on each
 * count, lookup or enumeration. Each controller is wrapped in a BnPhysicalLINBusAccess that is
 * created once and kept in Cache under the controller's own key. When built without a list, the
 * key is null, the collection counts as temporary and it works only on wrappers added through
 * AddExistingItem. Item, Contains, Count, GetEnumerator and Current branch on IsTemporary first.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using GalviTia.Automation.Util;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.ToolAutomation.ControlDeskNG;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalLINBusAccesses))]
    public class BnPhysicalLINBusAccesses : IEnumerable, IEnumerator, IBnPhysicalLINBusAccessesInternal, IBnPhysicalLINBusAccesses
    {
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        /// <summary>
        /// Maps a controller key to its wrapper, so the same controller keeps yielding the same
        /// wrapper object. In temporary mode this dictionary is the whole content.
        /// </summary>
        private IDictionary<string, IBnPhysicalLINBusAccessInternal> _cache;
        /// <summary>
        /// Shared by GetEnumerator, MoveNext, Reset and Current; each GetEnumerator call replaces
        /// it.
        /// </summary>
        private IEnumerator _internalenumerator;
        private IBusAccessManager _keyaccess;
        private string _key;
        private IBnLINBusSystemInternal _parent;

        public BnPhysicalLINBusAccesses(IBnLINBusSystemInternal parent, torneTec.BusNavigator.Automation.Internal.IBnControllers childCollection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            // The dictionary is created before any lookup can run, so the members below find an
            // empty cache rather than null.
            this._cache = new Dictionary<string, IBnPhysicalLINBusAccessInternal>();
            // A null controller list leaves Key null, and that alone makes IsTemporary true.
            if (childCollection == null)
            {
                this.Key = null;
            }
            else
            {
                this.Key = this.GetKey(childCollection);
            }
        }

        /// <summary>
        /// Only valid on temporary collections. A key already present has its wrapper replaced
        /// instead of throwing, so adding the same key twice keeps the last item. Adding a new key
        /// during a temporary enumeration changes the dictionary, and its key enumerator then
        /// throws InvalidOperationException on the next MoveNext.
        /// </summary>
        public void AddExistingItem(IBnPhysicalLINBusAccessInternal Item, string key)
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

        /// <summary>
        /// True when Item finds something. In a non-temporary collection a hit also creates and
        /// caches a wrapper, and a key that no longer resolves throws instead of returning false.
        /// </summary>
        public bool Contains(object Index)
        {
            return (this.Item(Index) != null);
        }

        int IBnPhysicalLINBusAccesses.Count
        {
            get
            {
                return (int)this.dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessesInternal), "Count", typeof(int), "get_Count");
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalLINBusAccesses.Parent
        {
            get
            {
                return (torneTec.ToolAutomation.ControlDeskNG.IBnLINBusSystem)this.dispatcher.PropertyGet(this, typeof(IBnPhysicalLINBusAccessesInternal), "Parent", typeof(IBnLINBusSystemInternal), "get_Parent");
            }
        }

        /// <summary>
        /// Forwarded to the dispatcher with the argument, typeof(object) as its declared parameter
        /// type and a signature string; Item below follows the same pattern.
        /// </summary>
        bool IBnPhysicalLINBusAccesses.Contains(object Index)
        {
            return (bool)this.dispatcher.Method(this, typeof(IBnPhysicalLINBusAccessesInternal), "Contains", new object[] { Index }, new System.Type[] { typeof(object) }, "Contains( object )");
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalLINBusAccess IBnPhysicalLINBusAccesses.Item(object Index)
        {
            return (torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalLINBusAccess)this.dispatcher.Method(this, typeof(IBnPhysicalLINBusAccessesInternal), "Item", new object[] { Index }, new System.Type[] { typeof(object) }, "Item( object )");
        }

        IEnumerator IBnPhysicalLINBusAccesses.GetEnumerator()
        {
            return (IEnumerator)this.dispatcher.Method(this, typeof(IBnPhysicalLINBusAccessesInternal), "GetEnumerator", new object[0], new System.Type[0], "GetEnumerator()");
        }

        /// <summary>
        /// Each wrapper gets the bus system as parent, this collection as owner and the shared
        /// KeyAccess. In this class it is called only when the controller's key is not yet in
        /// Cache.
        /// </summary>
        public IBnPhysicalLINBusAccessInternal CreateItem(IBnLINBusSystemInternal parent, torneTec.BusNavigator.Automation.Internal.IBnController internalItem)
        {
            return new BnPhysicalLINBusAccess(parent, internalItem, this, this.KeyAccess);
        }

        /// <summary>
        /// Looks up the collection's own key to get the live controller list; GetItemItem does the
        /// same for one controller key. Both throw NullReferenceException rather than return null.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnControllers GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnControllers target = (torneTec.BusNavigator.Automation.Internal.IBnControllers)this.KeyAccess.GetItem(Key, new object[0]);
            if (target == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return target;
        }

        public torneTec.BusNavigator.Automation.Internal.IBnController GetItemItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnController target = (torneTec.BusNavigator.Automation.Internal.IBnController)this.KeyAccess.GetItem(Key, new object[0]);
            if (target == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return target;
        }

        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        public IBnPhysicalLINBusAccessInternal Item(object Index)
        {
            return this.ItemInternal(Index);
        }

        /// <summary>
        /// An int index is a position in a snapshot of the cache keys: with three cached wrappers,
        /// index 2 returns the third in the dictionary's key order, while 3 or -1 returns null. Any
        /// index type other than int or string gives null.
        /// </summary>
        public IBnPhysicalLINBusAccessInternal ItemFromCache(object Index)
        {
            if (!this.IsTemporary)
            {
                throw new InvalidOperationException("Call only valid for temporary collection.");
            }
            // The keys are copied into a list so they can be indexed by position.
            List<string> list = new List<string>(this.Cache.Keys);
            torneTec.BusNavigator.Automation.Internal.IBnController controller = null;
            if (Index is int)
            {
                int num = (int)Index;
                if ((num >= 0) && (num < list.Count))
                {
                    controller = this.GetItemItem(list[num]);
                    return this.Cache[list[num]];
                }
                return null;
            }
            if (!(Index is string))
            {
                return null;
            }
            // Each cached controller's current Name is fetched through KeyAccess, one key at a
            // time in key order, and the first equal name wins. A key that no longer resolves
            // throws before later keys are tried.
            string name = Index as string;
            foreach (string key in list)
            {
                controller = this.GetItemItem(key);
                if (controller.Name == name)
                {
                    return this.Cache[key];
                }
            }
            return null;
        }

        /// <summary>
        /// Temporary collections go straight to the cache. Otherwise the live controller list is
        /// fetched by Key, throwing if it is gone. An int selects a controller only when 0 &lt;=
        /// index &lt; Count; with Count 3, index 5 gives null. A string selects the first
        /// controller whose Name is equal under ==, which compares case-sensitively.
        /// </summary>
        public IBnPhysicalLINBusAccessInternal ItemInternal(object Index)
        {
            if (this.IsTemporary)
            {
                return this.ItemFromCache(Index);
            }
            torneTec.BusNavigator.Automation.Internal.IBnController item = null;
            torneTec.BusNavigator.Automation.Internal.IBnControllers items = this.GetItem(this.Key);
            if (Index is int)
            {
                int num = (int)Index;
                if ((num >= 0) && (num < items.Count))
                {
                    item = items.Item(num);
                }
            }
            else if (Index is string)
            {
                string name = Index as string;
                foreach (torneTec.BusNavigator.Automation.Internal.IBnController controller in items)
                {
                    if (controller.Name == name)
                    {
                        item = controller;
                        break;
                    }
                }
            }
            // No match, an out-of-range int and an index of any other type all end here with null.
            if (item == null)
            {
                return null;
            }
            string key = this.GetKey(item);
            // A controller without a key cannot be cached, so it is reported as not found.
            if (key == null)
            {
                return null;
            }
            if (!this.Cache.ContainsKey(key))
            {
                this.Cache.Add(key, this.CreateItem(this.Parent, item));
            }
            return this.Cache[key];
        }

        /// <summary>
        /// Chooses the source (cache keys when temporary, live controllers otherwise), stores it on
        /// this object, resets it and returns a MemberwiseClone. The clone is a shallow copy: it
        /// shares Cache, Parent and KeyAccess and holds the same enumerator reference, so advancing
        /// the clone also advances the enumerator this object holds. A later GetEnumerator call
        /// gives this object a new enumerator without changing clones returned earlier.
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

        public void Reset()
        {
            if (this.InternalEnumerator != null)
            {
                this.InternalEnumerator.Reset();
            }
        }

        /// <summary>
        /// Returns false until GetEnumerator has set an enumerator, so calling MoveNext on a fresh
        /// collection yields nothing.
        /// </summary>
        public bool MoveNext()
        {
            return ((this.InternalEnumerator != null) && this.InternalEnumerator.MoveNext());
        }

        [Category("XmlDocSummary"), Browsable(true), TypeConverter(typeof(ExpandableObjectConverter)), Description("Gets the parent object.")]
        public IBnLINBusSystemInternal Parent
        {
            get
            {
                return this._parent;
            }
            internal set
            {
                this._parent = value;
            }
        }

        [Description("Gets a unqiue key for this instance."), Category("XmlDocSummary"), Browsable(true)]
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

        /// <summary>
        /// Temporary: the number of cached wrappers. Otherwise the live controller count, fetched
        /// on every read, which can be larger than Cache.Count while some controllers have not been
        /// wrapped yet.
        /// </summary>
        [Category("XmlDocSummary"), Description("Gets the number of elements in the collection."), Browsable(true)]
        public int Count
        {
            get
            {
                if (this.IsTemporary)
                {
                    return this.Cache.Count;
                }
                return this.GetItem(this.Key).Count;
            }
        }

        [Description("Internal only: holds the generated wrapper objects by their key."), Category("XmlDocSummary"), Browsable(true)]
        public IDictionary<string, IBnPhysicalLINBusAccessInternal> Cache
        {
            get
            {
                return this._cache;
            }
            internal set
            {
                this._cache = value;
            }
        }

        [Browsable(true), Category("XmlDocSummary"), Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        public IEnumerator InternalEnumerator
        {
            get
            {
                return this._internalenumerator;
            }
            internal set
            {
                this._internalenumerator = value;
            }
        }

        /// <summary>
        /// In a temporary enumeration the enumerator yields cache keys, which are turned back into
        /// wrappers here. In a live enumeration it yields controllers, which are wrapped and cached
        /// the first time they are seen, as in ItemInternal. Returns null when no enumerator has
        /// been set or the controller has no key.
        /// </summary>
        [Description("Internal only: Part for IEnumerator"), Browsable(false), Category("XmlDocSummary")]
        public object Current
        {
            get
            {
                if (this.InternalEnumerator == null)
                {
                    return null;
                }
                if (this.IsTemporary)
                {
                    return this.Cache[(string)this.InternalEnumerator.Current];
                }
                torneTec.BusNavigator.Automation.Internal.IBnController internalItem = (torneTec.BusNavigator.Automation.Internal.IBnController)this.InternalEnumerator.Current;
                string key = this.GetKey(internalItem);
                if (internalItem == null)
                {
                    return null;
                }
                if (key == null)
                {
                    return null;
                }
                if (!this.Cache.ContainsKey(key))
                {
                    this.Cache.Add(key, this.CreateItem(this.Parent, internalItem));
                }
                return this.Cache[key];
            }
        }

        [Browsable(true), Description("Internal only: BusNavigator Serialization Service"), TypeConverter(typeof(ExpandableObjectConverter)), Category("XmlDocSummary")]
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

        /// <summary>
        /// Computed, not stored, so it changes whenever Key changes. Key is null only when the
        /// constructor got no controller list or the internal setter clears it.
        /// </summary>
        [Browsable(true), Category("XmlDocSummary"), Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        public bool IsTemporary
        {
            get
            {
                return (null == this.Key);
            }
        }
    }
}
