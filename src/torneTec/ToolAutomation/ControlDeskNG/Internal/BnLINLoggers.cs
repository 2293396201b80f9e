using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Accessor;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// Collection Class for Loggers for LIN.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers))]
    public class BnLINLoggers : torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers, System.Collections.IEnumerable, System.Collections.IEnumerator, IBnCollectionClearRemoveInternal, IBnLINLoggersInternal
    {

        #region member variables
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
        private object _parent;
        private ProtocolType _protocoltype = ProtocolType.LIN;
        private string _key;
        /// <summary>
        /// Maps a native key to its wrapper, so the same native logger always yields the same
        /// wrapper from this collection. In backed mode it fills lazily, on lookup or enumeration.
        /// </summary>
        private IDictionary<string, IBnLINLoggerInternal> _cache;
        /// <summary>
        /// Set by GetEnumerator. The returned clone shares this enumerator object, and a later
        /// GetEnumerator call replaces only this instance's field.
        /// </summary>
        private System.Collections.IEnumerator _internalenumerator;
        private IBusAccessManager _keyaccess;
        #endregion

        #region Externally visible object properties, methods & events

        #region properties (read-only, writeonly, read-write)

        object torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.Parent
        {
            get
            {
                return this.dispatcher.PropertyGet(this, typeof(IBnLINLoggersInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        int torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.Count
        {
            get
            {
                return (int)this.dispatcher.PropertyGet(this, typeof(IBnLINLoggersInternal), "Count", typeof(int), "get_Count");
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Checks whether element with given index exists or not in Collection.
        /// </summary>
        /// <param name="Index">Name or Index of element.</param>
        /// <returns>Returns true if element exists in Collection; otherwise, false.</returns>
        bool torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.Contains(object Index)
        {
            return (bool)this.dispatcher.Method(this, typeof(IBnLINLoggersInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }
        /// <summary>
        /// Returns the element from the collection based on the given index. 
        /// The index can be the zero based index in the collection or the name of the element in the collection.
        /// </summary>
        /// <param name="Index">Get specified element from the collection. 
        /// The index can be the zero based index in the collection or the name of the element in the collection.</param>
        /// <returns>IBnLINLogger</returns>
        torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.Item(object Index)
        {
            return (torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger)this.dispatcher.Method(this, typeof(IBnLINLoggersInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>The enumerator used to iterate the collection.</returns>
        System.Collections.IEnumerator torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this.dispatcher.Method(this, typeof(IBnLINLoggersInternal), "GetEnumerator", new object[] {  }, new Type[] {  }, "GetEnumerator()");
        }

        /// <summary>
        /// Adds a new BnLINLogger object to the collection using the defined name. If no name is specified, the logger name is generated automatically.
        /// </summary>
        /// <param name="Name">Sets the name of the element.</param>
        /// <returns>IBnLINLogger</returns>
        torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.Add(string Name)
        {
            return (torneTec.ToolAutomation.ControlDeskNG.IBnLINLogger)this.dispatcher.Method(this, typeof(IBnLINLoggersInternal), "Add", new object[] { Name }, new Type[] { typeof(string) }, "Add( String )");
        }

        /// <summary>
        /// Removes all elements from the collection. This method fails if a monitor is running.
        /// </summary>
        void torneTec.ToolAutomation.ControlDeskNG.IBnLINLoggers.Clear()
        {
            this.dispatcher.MethodVoid(this, typeof(IBnLINLoggersInternal), "Clear", new object[] { }, new Type[] { }, "Clear()");
        }
        #endregion

        #region events
        #endregion

        #endregion

        #region Externally non visible object properties, methods & events

        #region properties (read-only, read-write)

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Description("Gets the parent object.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        public object Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }
        /// <summary>
        /// Internal only.
        /// </summary>
        [Description("Internal only.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public ProtocolType ProtocolType
        {
            get { return _protocoltype; }
            internal set { _protocoltype = value; }
        }

        /// <summary>
        /// Gets a unqiue key for this instance.
        /// </summary>
        [Description("Gets a unqiue key for this instance.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        [Description("Gets the number of elements in the collection.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public int Count
        {
            // A backed collection counts native items, not cache entries, because the cache only
            // holds wrappers created so far.
            get { if (IsTemporary) return Cache.Count; else return GetItem(Key).Count; }
        }
        /// <summary>
        /// Internal only: holds the generated wrapper objects by their key.
        /// </summary>
        [Description("Internal only: holds the generated wrapper objects by their key.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        public IDictionary<string, IBnLINLoggerInternal> Cache
        {
            get { return _cache; }
            internal set { _cache = value; }
        }
        /// <summary>
        /// Internal only: Auxiliar Property to cache the inner Enumerator.
        /// </summary>
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        public System.Collections.IEnumerator InternalEnumerator
        {
            get { return _internalenumerator; }
            internal set { _internalenumerator = value; }
        }

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        [Description("Internal only: Part for IEnumerator")]
        [Browsable(false)]
        [Category("XmlDocSummary")]
        public object Current
        {
            get
            {
                if (InternalEnumerator == null)
                    return (null);
                if (IsTemporary)
                {
                    // In temporary mode the inner enumerator yields cache keys, so each key maps
                    // straight to its wrapper.
                    return Cache[(string)InternalEnumerator.Current];
                }
                else
                {
                    // In backed mode the inner enumerator yields native objects. A wrapper is
                    // created and cached the first time each one is seen. A null item or null key
                    // yields null.
                    IBnLogging ret = (IBnLogging)InternalEnumerator.Current;
                    string key = GetKey(ret);
                    if ((ret == null) || (key == null))
                        return (null);
                    if (!Cache.ContainsKey(key))
                    {
                        Cache.Add(key, CreateItem(Parent, ret));
                    }
                    return Cache[key];
                }
            }
        }

        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Browsable(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        [Category("XmlDocSummary")]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        /// <summary>
        /// Internal only: True if no Key available which means that this collection has no shadow in the internal object model.
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        public bool IsTemporary
        {
            // A collection created without a native child collection has no key, and stays
            // temporary for its whole life.
            get { return null == Key; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Internal only: Returns a Boolean value that shows whether the collection contains the entered object. 
        /// If the entered index is left out, the existence of the corresponding monitoring elements is checked.
        /// </summary>
        /// <param name="Index">Internal only: Index of the searched element.</param>
        /// <returns>Internal only: Returns true if the object was found - otherwise FALSE.</returns>
        public bool Contains(object Index)
        {
            // Contains goes through Item. For a backed collection, a successful lookup therefore
            // also creates and caches the wrapper.
            return !(Item(Index) == null);
        }
        /// <summary>
        /// Internal only: Returns the corresponding interface object when the index of the collection's object is entered. 
        /// The index can either be the number of the monitoring element from the collection or the monitoring element's name.
        /// </summary>
        /// <param name="Index">Internal only: Index of a monitoring element.</param>
        /// <returns>Internal only: Returns the monitoring element as a BnLINLogger object.</returns>
        public IBnLINLoggerInternal ItemInternal(object Index)
        {
            // Index rules: an int in 0..Count-1 selects by position, and out of range gives null.
            // A string selects the first logger whose name equals it exactly. Any other type gives
            // null.
            if (IsTemporary)
            {
                return ItemFromCache(Index);
            }
            IBnLogging item = null;
            IBnLoggings collection = GetItem(Key);
            if (Index is int)
            {
                int nIndex = (int)Index;
                if (nIndex >= 0 && nIndex < collection.Count)
                {
                    item = collection.Item(nIndex);
                }
            }
            else if (Index is string)
            {
                string sIndex = Index as string;
                foreach (IBnLogging logging in collection)
                {
                    if (logging.Name == sIndex)
                    {
                        item = logging;
                        break;
                    }
                }
            }
            if (item == null)
                return null;
            string ItemKey = GetKey(item);
            // Without a key the native object cannot be cached or resolved later, so it is
            // reported as not found.
            if (ItemKey == null) return null;
            if (!Cache.ContainsKey(ItemKey))
            {
                Cache.Add(ItemKey, CreateItem(Parent, item));
            }
            return Cache[ItemKey];
        }
        /// <summary>
        /// Internal only: Returns the corresponding interface object when the index of the collection's object is entered. 
        /// The index can either be the number of the monitoring element from the collection or the monitoring element's name.
        /// </summary>
        /// <param name="Index">Internal only: Index of a monitoring element.</param>
        /// <returns>Internal only: Returns the monitoring element as a BnLINLogger object.</returns>
        public IBnLINLoggerInternal Item(object Index)
        {
            return ItemInternal(Index);
        }
        /// <summary>
        /// Internal only
        /// </summary>
        public IBnLINLoggerInternal ItemFromCache(object Index)
        {
            // Temporary collections only. Backed collections resolve indices against the native
            // list in ItemInternal.
            if (!IsTemporary) throw new InvalidOperationException("Call only valid for temporary collection.");
            // Snapshot of the keys. An int index refers to the position in the dictionary's key
            // enumeration, which is not insertion-guaranteed.
            List<string> keys = new List<string>(Cache.Keys);
            IBnLogging item = null;
            if (Index is int)
            {
                int nIndex = (int)Index;
                if (nIndex >= 0 && nIndex < keys.Count)
                {
                    // The native lookup result goes unused, but GetItemItem throws if the key no
                    // longer resolves, so stale entries are not returned.
                    item = GetItemItem(keys[nIndex]);
                    return Cache[keys[nIndex]];
                }
            }
            else if (Index is string)
            {
                string sIndex = Index as string;
                foreach (string key in keys)
                {
                    // Each key up to the match is resolved natively. A stale key before the match
                    // throws instead of being skipped.
                    item = GetItemItem(key);
                    if (item.Name == sIndex)
                    {
                        return Cache[key];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Internal only: Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>Internal only: The enumerator used to iterate the collection.</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            if (IsTemporary)
            {
                // Each call restarts iteration on this shared instance. The returned shallow copy
                // is what foreach advances.
                InternalEnumerator = Cache.Keys.GetEnumerator();
            }
            else
            {
                InternalEnumerator = GetItem(Key).GetEnumerator();
            }
            Reset();
            return (System.Collections.IEnumerator)MemberwiseClone();
        }
        /// <summary>
        /// Creates a dynamic instance of the BnLINLogger wrapper class. This allows to call ControlDeskNG-like methods.
        /// </summary>
        /// <param name="parent">The parent instance.</param>
        /// <param name="internalItem">The internal BusNavigator instance object.</param>
        /// <returns>The BnLINLogger instance cast to IBnLINLoggerInternal to allow late-bound calls.</returns>
        public IBnLINLoggerInternal CreateItem(Object parent, IBnLogging internalItem)
        {
            return new BnLINLogger(parent, internalItem, this, KeyAccess);
        }

        /// <summary>
        /// Gets the corresponding native object for a given key via the IBusAccessManager service.
        /// </summary>
        /// <param name="Key">The key to look for.</param>
        /// <returns>The corresponding native object.</returns>
        public IBnLoggings GetItem(string Key)
        {
            // A null result means the key no longer resolves. The cast requires the object to be a
            // logging collection.
            IBnLoggings native = (IBnLoggings)KeyAccess.GetItem(Key);
            if (native == null)
                throw new NullReferenceException("Object is not valid any more.");
            return native;
        }

        /// <summary>
        /// Gets the corresponding native object for a given key via the IBusAccessManager service.
        /// </summary>
        /// <param name="Key">The key to look for.</param>
        /// <returns>The corresponding native object.</returns>
        public IBnLogging GetItemItem(string Key)
        {
            // Same as GetItem, but for a single logger key.
            IBnLogging native = (IBnLogging)KeyAccess.GetItem(Key);
            if (native == null)
                throw new NullReferenceException("Object is not valid any more.");
            return native;
        }

        /// <summary>
        /// Gets the key of a given native instance.
        /// </summary>
        /// <param name="Item">The native object.</param>
        /// <returns>Its corresponding key.</returns>
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        public void Reset()
        {
            if (InternalEnumerator != null)
                InternalEnumerator.Reset();
        }

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        public bool MoveNext()
        {
            if (InternalEnumerator == null)
                return (false);
            return InternalEnumerator.MoveNext();
        }
        #endregion

        #region events
        #endregion

        #endregion

        /// <summary>
        /// Constructor for BnLINLoggers.
        /// </summary>
        public BnLINLoggers(Object parent, IBnLoggings childCollection, IBusAccessManager keyAccess)
        {
            // KeyAccess must be set before GetKey is called. The cache must exist before any
            // lookup. A null childCollection makes the collection temporary.
            Parent = parent;
            KeyAccess = keyAccess;
            _cache = new Dictionary<string, IBnLINLoggerInternal>();
            if (childCollection == null)
                this.Key = null;
            else
                this.Key = GetKey(childCollection);
        }

        /// <summary>
        /// Internal only
        /// </summary>
        public void AddExistingItem(IBnLINLoggerInternal Item, string key)
        {
            // Temporary collections only. A duplicate key replaces the stored wrapper instead of
            // throwing.
            if (!IsTemporary) throw new InvalidOperationException("Call only valid for temporary collection.");
            if (Cache.ContainsKey(key))
            {
                Cache[key] = Item;
                return;
            }
            Cache.Add(key, Item);
        }

        /// <summary>
        /// Internal only: Adds a new BnLINLogger object to the collection using the defined name. 
        /// If no name is specified, the logger name is generated automatically.
        /// </summary>
        public IBnLINLoggerInternal Add()
        {
            if (IsTemporary)
            {
                throw new InvalidOperationException("Can not add to temporary collection.");
            }
            // The native Add receives LIN as the protocol. A null result means the native side
            // refused. With Count still zero, that means not even a first logger could be added.
            IBnLogging item = GetItem(Key).Add(ProtocolType);
            if (item == null)
            {
                if (Count == 0)
                    throw new InvalidOperationException("Can not add item.");
                else
                    throw new InvalidOperationException("Can not add another item.");
            }
            string ItemKey = GetKey(item);
            if (ItemKey == null)
                throw new InvalidOperationException("Can not add item, internal error.");
            // A key already cached reuses its existing wrapper, keeping one wrapper per native
            // logger.
            if (!Cache.ContainsKey(ItemKey))
            {
                Cache.Add(ItemKey, CreateItem(Parent, item));
            }
            return Cache[ItemKey];
        }

        /// <summary>
        /// Internal only: Adds a new BnLINLogger object to the collection using the defined name. 
        /// If no name is specified, the logger name is generated automatically.
        /// </summary>
        public IBnLINLoggerInternal Add(string Name)
        {
            if (IsTemporary)
            {
                throw new InvalidOperationException("Can not add to temporary collection.");
            }
            IBnLINLoggerInternal ret = Add();
            // Null or empty names keep the generated name, which avoids the ArgumentException from
            // the Name setter.
            if (ret != null && Name != "" && Name != null)
            {
                ret.Name = Name;
            }
            return ret;
        }

        /// <summary>
        /// Internal only
        /// </summary>
        public void Remove(object Item)
        {
            if (IsTemporary)
            {
                throw new InvalidOperationException("Can not remove from temporary collection.");
            }
            if (Item == null)
                return;
            // Item must be a BnLINLogger, because only its Key is used to find the native object.
            string ItemKey = (Item as BnLINLogger).Key;
            // The cache entry is dropped before the native removal. If the key no longer resolves,
            // GetItemItem throws after the entry is already gone.
            if (Cache.ContainsKey(ItemKey))
            {
                Cache.Remove(ItemKey);
            }
            IBnLogging item = GetItemItem(ItemKey);
            GetItem(Key).Remove(item);
        }
        /// <summary>
        /// Internal only: Removes all elements from the collection. This method fails if a monitor is running.
        /// </summary>
        public void Clear()
        {
            if (IsTemporary)
            {
                // Wrappers are first copied to a list, because each Remove call goes to the
                // wrapper's owning collection and can change what is being enumerated.
                List<BnLINLogger> items = new List<BnLINLogger>();
                foreach (BnLINLogger item in this)
                {
                    items.Add(item);
                }
                foreach (BnLINLogger item in items)
                {
                    // Each wrapper removes itself through its own Collection, which for cached
                    // wrappers can be a backed collection that deletes the native logger.
                    item.Remove();
                }
            }
            // The cache is cleared in both modes. Only a backed collection then clears the native
            // list.
            Cache.Clear();
            if (!IsTemporary)
                GetItem(Key).Clear();
        }
    }
}
