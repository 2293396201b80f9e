namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using torneTec.BusNavigator.Accessor;

    /// <summary>
    /// Replay collection of BnCANReplay
    /// </summary>
    [ComDefaultInterface(typeof(IBnCANReplays))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class BnCANReplays : System.Collections.IEnumerable, System.Collections.IEnumerator, IBnCollectionClearRemoveInternal, IBnCANReplaysInternal, IBnCANReplays
    {
        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Description("Gets the parent object.")]
        [Browsable(true)]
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

        private object _parent;

        /// <summary>
        /// Internal only.
        /// </summary>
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
                _protocoltype = value;
            }
        }

        private torneTec.BusNavigator.Automation.ProtocolType _protocoltype;

        /// <summary>
        /// Gets a unqiue key for this instance.
        /// </summary>
        [Description("Gets a unqiue key for this instance.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public string Key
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

        private string _key;

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        [Description("Gets the number of elements in the collection.")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        public int Count
        {
            get
            {
                // In temporary mode the count is the number of cached wrappers. Otherwise the
                // internal collection is queried each time, which throws if the key no longer
                // resolves.
                if (IsTemporary)
                {
                    return Cache.Count;
                }
                return GetItem(Key).Count;
            }
        }

        /// <summary>
        /// Internal only: holds the generated wrapper objects by their key.
        /// </summary>
        [Description("Internal only: holds the generated wrapper objects by their key.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public IDictionary<string, IBnCANReplayInternal> Cache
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
        /// Maps each item's serialized key to its wrapper, so repeated lookups of the same internal
        /// item return the same wrapper instance. Entries are added lazily by Current, ItemInternal
        /// and Add.
        /// </summary>
        private IDictionary<string, IBnCANReplayInternal> _cache;

        /// <summary>
        /// Internal only: Auxiliar Property to cache the inner Enumerator.
        /// </summary>
        [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public System.Collections.IEnumerator InternalEnumerator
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

        private System.Collections.IEnumerator _internalenumerator;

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
                {
                    return null;
                }
                if (IsTemporary)
                {
                    // In temporary mode the inner enumerator runs over Cache.Keys, so Current is a
                    // string key that is looked up again here.
                    return Cache[(string)InternalEnumerator.Current];
                }
                else
                {
                    torneTec.BusNavigator.Automation.Internal.IBnReplay item = (torneTec.BusNavigator.Automation.Internal.IBnReplay)InternalEnumerator.Current;
                    string key = GetKey(item);

                    if (item == null)
                    {
                        return null;
                    }
                    if (key == null)
                    {
                        return null;
                    }

                    // The wrapper is created on first access and reused afterwards.
                    if (!Cache.ContainsKey(key))
                    {
                        Cache.Add(key, CreateItem(Parent, item));
                    }
                    return Cache[key];
                }
            }
        }

        /// <summary>
        /// Internal only: BnCANReplay Serialization Service
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public torneTec.BusNavigator.Accessor.IBusAccessManager KeyAccess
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

        private torneTec.BusNavigator.Accessor.IBusAccessManager _keyaccess;

        /// <summary>
        /// Internal only: True if no Key available which means that this collection has no shadow in the internal object model.
        /// </summary>
        [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public bool IsTemporary
        {
            get
            {
                // Two modes hang on Key. With a null Key the collection is temporary and backed
                // only by Cache. With a Key set, the internal collection is authoritative and
                // Cache only reuses wrappers.
                return null == Key;
            }
        }

        public bool Contains(object Index)
        {
            // True only when ItemInternal finds an item. In bound mode, exceptions from resolving
            // the collection propagate rather than giving false.
            return this.Item(Index) != null;
        }

        /// <summary>
        /// Internal only: Internal getter for the Item data.
        /// </summary>
        /// <param name="Index">Internal parameter: Index containing a string value for accessing by name or an int value for accessing by index.</param>
        /// <returns>Returns the found item, null otherwise.</returns>
        public IBnCANReplayInternal ItemInternal(object Index)
        {
            if (IsTemporary)
            {
                return ItemFromCache(Index);
            }
            torneTec.BusNavigator.Automation.Internal.IBnReplay item = null;
            // Get internal collection
            torneTec.BusNavigator.Automation.Internal.IBnReplays internalCollection = GetItem(Key);

            // Access item first using Index if Index refers to a int
            if (Index is Int32)
            {
                int indexInt = (Int32)Index;
                // An out-of-range index gives null, not an exception. Only a boxed Int32 or a
                // String is matched, so a boxed short or long also gives null.
                if ((indexInt >= 0) && (indexInt < internalCollection.Count))
                {
                    item = internalCollection.Item(indexInt);
                }
            }
            else if (Index is String)
            {
                string indexName = Index as String;
                // Linear search by name; with duplicate names the first match in collection order
                // wins.
                foreach (torneTec.BusNavigator.Automation.Internal.IBnReplay it in internalCollection)
                {
                    if (it.Name == indexName)
                    {
                        item = it;
                        break;
                    }
                }
            }
            // Create temporary BnCANReplay wrapper if needed.
            if (item == null)
            {
                return null;
            }

            string key = GetKey(item);          

            // An item whose key cannot be obtained is treated as not found.
            if (key == null)
            {
                return null;
            }
            if (!Cache.ContainsKey(key))
            {
                Cache.Add(key, CreateItem(Parent, item));
            }
            return Cache[key];
        }

        public IBnCANReplayInternal Item(object Index)
        {
            return ItemInternal(Index);
        }

        /// <summary>
        /// Internal only: Special getter (internal) for the Item of a temporary object.
        /// </summary>
        /// <param name="Index">Internal parameter: Index containing a string value for accessing by name or an int value for accessing by index.</param>
        /// <returns>Returns the found item, null otherwise.</returns>
        public IBnCANReplayInternal ItemFromCache(object Index)
        {
            if (IsTemporary == false)
            {
                throw (new System.InvalidOperationException("Call only valid for temporary collection."));
            }

            // The keys are copied to a list so they can be addressed by position. Position follows
            // the enumeration order of Cache.Keys.
            List<string> keys = new List<string>();
            foreach (string key in Cache.Keys)
            {
                keys.Add(key);
            }

            torneTec.BusNavigator.Automation.Internal.IBnReplay item = null;

            // Access item using Index if Index refers to a int
            if (Index is Int32)
            {
                int indexInt = (Int32)Index;
                if ((indexInt >= 0) && (indexInt < keys.Count))
                {
                    // GetItemItem throws if the key no longer resolves, so a stale entry fails
                    // here instead of returning its cached wrapper.
                    item = GetItemItem(keys[indexInt]);
                    return Cache[keys[indexInt]];
                }
            }
            // Access item first using Index if Index refers to a string
            else if (Index is String)
            {
                string indexName = Index as String;
                foreach (string key in keys)
                {
                    item = GetItemItem(key);
                    // Every key before the match is resolved, so one stale entry earlier in the
                    // list throws before a valid match is reached.
                    if (item.Name == indexName)
                    {
                        return Cache[key];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Internal only: Part of the IEnumerator.GetEnumerator()
        /// </summary>
        /// <returns>The part of the IEnumerator.GetEnumerator() result</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Get collection to enumerate
            if (IsTemporary)
            {
                // Enumeration over the Dictionary keys fails if Cache is modified before the
                // enumeration ends.
                InternalEnumerator = Cache.Keys.GetEnumerator();
            }
            else
            {
                // In bound mode the enumeration yields internal IBnReplay objects, which Current
                // wraps on demand.
                InternalEnumerator = GetItem(Key).GetEnumerator();
            }
            // Reset
            Reset();
            // Done
            return (System.Collections.IEnumerator)MemberwiseClone();
        }
        
        /// <summary>
        /// Internal only: Creates an instance of the element inside this collection.
        /// </summary>
        /// <param name="parent">Parent object.</param>
        /// <param name="internalItem">Internal object model.</param>
        /// <returns>New instance of inner collection item.</returns>
        public IBnCANReplayInternal CreateItem(Object parent, torneTec.BusNavigator.Automation.Internal.IBnReplay internalItem)
        {
            // Generate automation object from internal object
            return new BnCANReplay(parent, internalItem, this, KeyAccess);
        }

        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        /// <param name="Key">Internal parameter: Key containing serialized BnCANReplay reference.</param>
        /// <returns>Returns the referenced object or null if referencing fails.</returns>
        public torneTec.BusNavigator.Automation.Internal.IBnReplays GetItem(string Key)
        {
            // A key that resolves to null is reported as NullReferenceException. This overload
            // expects the key of a collection; GetItemItem expects the key of a single replay.
            var item = (torneTec.BusNavigator.Automation.Internal.IBnReplays)KeyAccess.GetItem(Key);
            if (item == null)
            {
                throw (new System.NullReferenceException("Object is not valid any more."));
            }
            return item;
        }

        public torneTec.BusNavigator.Automation.Internal.IBnReplay GetItemItem(string Key)
        {
            var item = (torneTec.BusNavigator.Automation.Internal.IBnReplay)KeyAccess.GetItem(Key);
            if (item == null)
            {
                throw (new System.NullReferenceException("Object is not valid any more."));
            }
            return item;

        }

        /// <summary>
        /// Internal only: BnCANReplays Serialization Service
        /// </summary>
        /// <param name="Item">Internal parameter: Item instance to get the key of.</param>
        /// <returns>Returns the generated automation object if serialization succeeds, throws an exception otherwise.</returns>
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Internal only: Part for interface System.IEnumerator
        /// </summary>
        public void Reset()
        {
            if (InternalEnumerator != null)
            {
                InternalEnumerator.Reset();
            }
        }

        /// <summary>
        /// Internal only: Part for interface System.IEnumerator
        /// </summary>
        /// <returns>Internal parameter</returns>
        public bool MoveNext()
        {
            // Returns false until GetEnumerator has set an inner enumerator, so enumerating before
            // that yields nothing.
            if (InternalEnumerator == null)
            {
                return false;
            }
            return InternalEnumerator.MoveNext();
        }
    }

    public partial class BnCANReplays : IBnCollectionClearRemoveInternal, IBnCANReplaysInternal
    {
        private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="parent">Parent object, the one that holds the given collection</param>
        /// <param name="childCollection">Internal object model</param>
        /// <param name="keyAccess">Interface, to serialize and access the internal objects</param>
        public BnCANReplays(Object parent, torneTec.BusNavigator.Automation.Internal.IBnReplays childCollection, torneTec.BusNavigator.Accessor.IBusAccessManager keyAccess)
        {
            Parent = parent;
            KeyAccess = keyAccess;
            // Internal data
            _cache = new Dictionary<string, IBnCANReplayInternal>();
            // A null collection leaves Key null, which makes the instance temporary. KeyAccess is
            // assigned above because GetKey needs it.
            if (childCollection == null)
            {
                Key = null;
            }
            else
            {
                Key = GetKey(childCollection);
            }
        }

        /// <summary>
        /// Internal only: Special method (internal) to add items to a temporary object.
        /// </summary>
        /// <param name="Item">New automation interface implementor</param>
        /// <param name="key">The key for the new item in Cache</param>
        public void AddExistingItem(IBnCANReplayInternal Item, string key)
        {
            if (IsTemporary == false)
            {
                throw (new System.InvalidOperationException("Call only valid for temporary collection."));
            }

            // A duplicate key replaces the existing wrapper instead of throwing as Dictionary.Add
            // would.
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
        /// Internal only: Adds an unnamed element to the collection.
        /// </summary>
        /// <returns>Returns an object derived from IBnCANReplayInternal upon success, throws an exception otherwise.</returns>
        public IBnCANReplayInternal Add()
        {
            if (IsTemporary)
            {
                throw (new System.InvalidOperationException("Can not add to temporary collection."));
            }

            torneTec.BusNavigator.Automation.Internal.IBnReplay item = GetItem(Key).Add(ProtocolType);

            if (item == null)
            {
                // Better error output
                if (Count == 0)
                {
                    throw (new System.InvalidOperationException("Can not add item."));
                }
                else
                {
                    throw (new System.InvalidOperationException("Can not add another item."));
                }
            }

            // Serialize inner object to use correct key when wrapping the object
            string innerkey = GetKey(item);
            // Without a key the new item cannot be cached or looked up again.
            if (innerkey == null)
            {
                throw (new System.InvalidOperationException("Can not add item, internal error."));
            }
            // Update cache
            if (!Cache.ContainsKey(innerkey))
            {
                Cache.Add(innerkey, CreateItem(Parent, item));
            }
            return Cache[innerkey];
        }

        /// <summary>
        /// Internal only: Adds an element to the collection.
        /// </summary>
        /// <param name="Name">Name of the new collection member.</param>
        /// <returns>Returns an object derived from IBnCANReplayInternal upon success, throws an exception otherwise.</returns>
        public IBnCANReplayInternal Add(string Name)
        {
            if (IsTemporary)
            {
                throw (new System.InvalidOperationException("Can not add to temporary collection."));
            }

            // Create
            IBnCANReplayInternal newItem = Add();

            // Name first, set only when name is not "" (empty string)
            if ((newItem != null) && (Name != "") && (Name != null))
            {
                newItem.Name = Name;
            }

            // Done
            return newItem;
        }
        
        /// <summary>
        /// Internal only: Removes the given item from this collection.
        /// </summary>
        /// <param name="Item">Object to remove from this collection.</param>
        public void Remove(object Item)
        {
            if (IsTemporary)
            {
                throw (new System.InvalidOperationException("Can not remove from temporary collection."));
            }

            // Prechecks
            if (Item == null)
            {
                return;
            }

            // Remove from cache
            string tmpKey = (Item as BnCANReplay).Key;
            if (Cache.ContainsKey(tmpKey))
            {
                Cache.Remove(tmpKey);
            }

            // Get internal item

            torneTec.BusNavigator.Automation.Internal.IBnReplay innerItem = GetItemItem(tmpKey);
            // Remove
            GetItem(Key).Remove(innerItem);
        }

        /// <summary>
        /// Internal only: Removes all items from this collection.
        /// </summary>
        public void Clear()
        {
            if (IsTemporary)
            {
                // Remove all items from collection using Remove() (so children are removed first; Clear() fails for objects with a parent)
                List<BnCANReplay> removeList = new List<BnCANReplay>();

                // The list is filled first so the enumeration over the cache keys completes before
                // any item's Remove call runs.
                foreach (BnCANReplay item in this)
                {
                    removeList.Add(item);
                }
                foreach (BnCANReplay item in removeList)
                {
                    item.Remove();
                }
            }

            // Update cache
            Cache.Clear();

            // Update internal object model
            if (!IsTemporary)
            {
                // In bound mode the cached wrappers are discarded without calling their Remove;
                // only the internal collection is cleared.
                GetItem(Key).Clear();
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.Parent
        {
            get
            {
                // Forwards to the internal interface by name through the dispatcher. The name and
                // the signature strings such as "Contains( object )" must match the implemented
                // members exactly.
                return dispatcher.PropertyGet(this, typeof(IBnCANReplaysInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        int torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.Count
        {
            get
            {
                return (int)dispatcher.PropertyGet(this, typeof(IBnCANReplaysInternal), "Count", typeof(int), "get_Count");
            }
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.Contains(object Index)
        {
            // The two arrays run in parallel: each argument value pairs with its declared
            // parameter type at the same position.
            object[] arguments = new object[] { Index };
            Type[] argumentTypes = new Type[] { typeof(object) };
            return (bool)dispatcher.Method(this, typeof(IBnCANReplaysInternal), "Contains", arguments, argumentTypes, "Contains( object )");
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.Item(object Index)
        {
            object[] arguments = new object[] { Index };
            Type[] argumentTypes = new Type[] { typeof(object) };
            return (torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay)dispatcher.Method(this, typeof(IBnCANReplaysInternal), "Item", arguments, argumentTypes, "Item( object )");
        }

        System.Collections.IEnumerator torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.GetEnumerator()
        {
            return (System.Collections.IEnumerator)dispatcher.Method(this, typeof(IBnCANReplaysInternal), "GetEnumerator", new object[0], new Type[0], "GetEnumerator()");
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.Add(string Name)
        {
            object[] arguments = new object[] { Name };
            Type[] argumentTypes = new Type[] { typeof(string) };
            return (torneTec.ToolAutomation.ControlDeskNG.IBnCANReplay)dispatcher.Method(this, typeof(IBnCANReplaysInternal), "Add", arguments, argumentTypes, "Add( String )");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANReplays.Clear()
        {
            dispatcher.MethodVoid(this, typeof(IBnCANReplaysInternal), "Clear", new object[0], new Type[0], "Clear()");
        }
    }
}
