namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using System;
    using System.Collections.Generic;
    using GalviTia.Automation.Util;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.BusNavigator.Accessor;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>Class for BusPlatforms objects.</summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms))]
    public class BnBusPlatforms : IEnumerable, IEnumerator, global::torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformsInternal, torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms
    {
        /// <summary>
        /// Works in two modes decided by Key. With a key, it mirrors a live IBnProcessors and
        /// creates wrappers on demand. With a null key, it is temporary and holds only what
        /// AddExistingItem placed in Cache.
        /// </summary>
        private IBnSystemInternal _parent;
        private string _key;
        /// <summary>
        /// Wrappers by key. Each processor gets one wrapper per collection instance, reused across
        /// lookups and enumerations.
        /// </summary>
        private IDictionary<string, IBnBusPlatformInternal> _cache;
        /// <summary>
        /// Set by GetEnumerator. Until then it is null, so Current returns null and MoveNext
        /// returns false.
        /// </summary>
        private global::System.Collections.IEnumerator _internalenumerator;
        private IBusAccessManager _keyaccess;

        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #region Constructor
        /// <summary>Internal only: Constructor.</summary>
        /// <param name="parent">System Object.</param>
        /// <param name="childCollection">The collection returned from the internal object model.</param>
        /// <param name="keyAccess">The IBusAccessManager instance.</param>
        public BnBusPlatforms(IBnSystemInternal parent, IBnProcessors childCollection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            this._cache = new Dictionary<string, IBnBusPlatformInternal>();

            // A null child collection gives a null Key, and a null Key is what marks the
            // collection as temporary.
            if (null == childCollection)
            {
                this.Key = null;
            }
            else
            {
                this.Key = GetKey(childCollection);
            }
        }
        #endregion

        public void AddExistingItem(IBnBusPlatformInternal Item, string key)
        {
            // Only temporary collections accept items this way; a live collection takes its
            // contents from the internal model.
            if (!this.IsTemporary)
            {
                throw new System.InvalidOperationException("Call only valid for temporary collection.");
            }

            // A key already present is overwritten rather than added twice, so Count never
            // includes a key twice.
            if (this.Cache.ContainsKey(key))
            {
                this.Cache[key] = Item;
                return;
            }

            this.Cache.Add(key, Item);
        }

        #region Properties

#line hidden
        /// <summary>Gets the parent object.</summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gets the parent object.")]
        public IBnSystemInternal Parent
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
#line hidden

        /// <summary>Gets a unqiue key for this instance.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Gets a unqiue key for this instance.")]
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

        /// <summary>Gets the number of elements in the collection.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Gets the number of elements in the collection.")]
        public int Count
        {
            get
            {
                // A live collection asks the internal collection each time. The count follows it,
                // and throws NullReferenceException if the key no longer resolves.
                if (this.IsTemporary)
                {
                    return this.Cache.Count;
                }
                else
                {
                    return GetItem(this.Key).Count;
                }
            }
        }

#line hidden
        /// <summary>Internal only: holds the generated wrapper objects by their key.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Internal only: holds the generated wrapper objects by their key.")]
        public IDictionary<string, IBnBusPlatformInternal> Cache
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
#line hidden

        /// <summary>Internal only: Auxiliar Property to cache the inner Enumerator.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        public global::System.Collections.IEnumerator InternalEnumerator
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
#line hidden

        /// <summary>Internal only: Part for IEnumerator</summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Internal only: Part for IEnumerator")]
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
                    // In temporary mode the inner enumerator walks Cache.Keys, so Current is a key
                    // string used to fetch the wrapper.
                    return Cache[(string)this.InternalEnumerator.Current];
                }
                else
                {
                    IBnProcessor internalItem = (global::torneTec.BusNavigator.Automation.Internal.IBnProcessor)this.InternalEnumerator.Current;
                    string key = GetKey(internalItem);

                    if (null == internalItem)
                    {
                        return null;
                    }

                    if (null == key)
                    {
                        return null;
                    }

                    if (!Cache.ContainsKey(key))
                    {
                        // The first visit to a processor creates and stores its wrapper; later
                        // enumerations return the same instance.
                        Cache.Add(key, CreateItem(this.Parent, internalItem));
                    }

                    return Cache[key];
                }
            }
        }
#line hidden

        /// <summary>Internal only: BusNavigator Serialization Service</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Internal only: BusNavigator Serialization Service")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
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
#line hidden

        /// <summary>Internal only: True if no Key available which means that this collection has no shadow in the internal object model.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("XmlDocSummary")]
        [System.ComponentModel.Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        public bool IsTemporary
        {
            get
            {
                return (null == this.Key);
            }
        }
        #endregion

        #region Methods

        /// <summary>Determines if a given item is a member of the collection.</summary>
        /// <param name="Index">The index of the element, supported types are string and integer.</param>
        /// <returns>True, if the given item is a member of the collection.</returns>
        public bool Contains(
            object Index)
        {
            // Relies on ItemInternal returning null for a missing or out-of-range index. A
            // collection key that no longer resolves still throws.
            return null != this.Item(Index);
        }

        /// <summary>Internal only: Gets a element by its index.</summary>
        /// <param name="Index">The index of the element, supported types are string and integer.</param>
        /// <returns>A internal object model object.</returns>
        public IBnBusPlatformInternal ItemInternal(
            object Index)
        {
            if (this.IsTemporary)
            {
                return this.ItemFromCache(Index);
            }

            IBnProcessor internalItem = null;

            IBnProcessors internalChildCollection = GetItem(this.Key);

            // Only int and string indexes are handled; any other type finds nothing and yields
            // null.
            if (Index is int)
            {
                int nIndex = (int)Index;
                // A position outside 0..Count-1 gives null instead of throwing.
                if (nIndex >= 0 && nIndex < internalChildCollection.Count)
                {
                    internalItem = internalChildCollection.Item(nIndex);
                }
            }
            else if (Index is string)
            {
                string strIndex = Index as string;
                foreach (IBnProcessor elem in internalChildCollection)
                {
                    // A string index matches the processor Name with ordinal, case-sensitive
                    // comparison. If names repeat, the first match wins.
                    if (elem.Name == strIndex)
                    {
                        internalItem = elem;
                        break;
                    }
                }
            }

            if (internalItem == null)
            {
                return null;
            }

            string key = GetKey(internalItem);

            // A processor without a key cannot be cached, so it is reported as not found.
            if (null == key)
            {
                return null;
            }

            if (!Cache.ContainsKey(key))
            {
                Cache.Add(key, CreateItem(this.Parent, internalItem));
            }

            return Cache[key];
        }

        /// <summary>Gets a element by its index.</summary>
        /// <param name="Index">The index of the element, supported types are string and integer.</param>
        /// <returns>A torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform object.</returns>
        public IBnBusPlatformInternal Item(
            object Index)
        {
            return ItemInternal(Index);
        }

        /// <summary>Internal only: Gets a element in a temporary collection by its index.</summary>
        /// <param name="Index">The index of the element, supported types are string and integer.</param>
        /// <returns>A torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform object.</returns>
        public IBnBusPlatformInternal ItemFromCache(
            object Index)
        {
            if (!this.IsTemporary)
            {
                throw new InvalidOperationException("Call only valid for temporary collection.");
            }

            // Positions follow the order of Cache.Keys at this moment. The copy keeps the index
            // check and the lookup on the same sequence.
            List<String> keys = new List<string>(Cache.Keys);

            IBnProcessor internalItem = null;

            if (Index is int)
            {
                int nIndex = (int)Index;
                if (nIndex >= 0 && nIndex < keys.Count)
                {
                    // Resolving the key first means an entry whose processor no longer exists
                    // throws NullReferenceException rather than returning its wrapper.
                    internalItem = GetItemItem(keys[nIndex]);
                    return Cache[keys[nIndex]];
                }
            }
            else if (Index is string)
            {
                string strIndex = Index as string;
                foreach (string strKey in keys)
                {
                    // Every key up to the match is resolved. One entry that no longer resolves
                    // throws, even if a later entry would match.
                    internalItem = GetItemItem(strKey);
                    if (internalItem.Name == strIndex)
                    {
                        return Cache[strKey];
                    }
                }
            }

            return null;
        }

        /// <summary>Returns an enumerator that iterates through the collection of elements.</summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public global::System.Collections.IEnumerator GetEnumerator()
        {
            if (this.IsTemporary)
            {
                // Temporary mode enumerates keys, not wrappers; Current maps each key back through
                // Cache.
                this.InternalEnumerator = Cache.Keys.GetEnumerator();
            }
            else
            {
                this.InternalEnumerator = GetItem(this.Key).GetEnumerator();
            }
            // The caller gets a shallow copy holding its own reference to the enumerator just
            // created. A later GetEnumerator call replaces this object's field without disturbing
            // an enumeration already handed out. Cache stays shared between them.
            this.Reset();
            return (global::System.Collections.IEnumerator)this.MemberwiseClone();
        }

        /// <summary>Internal only: Creates a new wrapper object from an internal object model object.</summary>
        /// <param name="parent">System Object.</param>
        /// <param name="internalItem">An element of an internal object model collection object.</param>
        /// <returns>torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform object.</returns>
        public IBnBusPlatformInternal CreateItem(IBnSystemInternal parent, IBnProcessor internalItem)
        {
            // The wrapper gets the same KeyAccess, so its key comes from the same accessor this
            // collection uses for Cache.
            return new BnBusPlatform(parent, internalItem, this, this.KeyAccess);
        }

        /// <summary>Internal only: Return the matching object model collection object based on the given key.</summary>
        /// <param name="Key">The key of the object model collection object.</param>
        /// <returns>An internal object model object.</returns>
        public IBnProcessors GetItem(string Key)
        {
            // A null result passes the cast and becomes the exception below. An object of another
            // type throws InvalidCastException here.
            IBnProcessors childCollection = (IBnProcessors)KeyAccess.GetItem(Key);
            if (null == childCollection)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return (childCollection);
        }

        /// <summary>Internal only: Return the matching object model object based on the given key.</summary>
        /// <param name="Key">The key of the object model object.</param>
        /// <returns>An internal object model object.</returns>
        public IBnProcessor GetItemItem(string Key)
        {
            IBnProcessor childItem = (IBnProcessor)KeyAccess.GetItem(Key);
            if (null == childItem)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }
            return (childItem);
        }

        /// <summary>Internal only: Return the matching key.</summary>
        /// <param name="Item">Internal object model object or wrapper object.</param>
        /// <returns>key as string.</returns>
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>Internal only: Part for IEnumerator</summary>
        public void Reset()
        {
            if (this.InternalEnumerator != null)
            {
                this.InternalEnumerator.Reset();
            }
        }

        /// <summary>Internal only: Part for IEnumerator</summary>
        public bool MoveNext()
        {
            if (this.InternalEnumerator == null)
            {
                return false;
            }
            // Returns false until GetEnumerator has set the inner enumerator.
            return this.InternalEnumerator.MoveNext();
        }


        /// <summary>Determines if a given item is a member of the collection.</summary>
        /// <param name="Index">The index of the element, supported types are string and integer.</param>
        /// <returns>True, if the given item is a member of the collection.</returns>
        bool global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms.Contains(
            object Index)
        {
            // Automation calls go through the dispatcher with the internal interface type, member
            // name and argument types. The argument arrays must match the internal signature.
            return (bool)dispatcher.Method(this, typeof(global::torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformsInternal), "Contains", new object[] { Index }, new System.Type[] { typeof(object) }, "Contains( object )");
        }

        /// <summary>Gets a element by its index.</summary>
        /// <param name="Index">The index of the element, supported types are string and integer.</param>
        /// <returns>A torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform object.</returns>
        global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms.Item(
            object Index)
        {
            return (global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatform)dispatcher.Method(this, typeof(global::torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformsInternal), "Item", new object[] { Index }, new System.Type[] { typeof(object) }, "Item( object )");

        }

        /// <summary>Returns an enumerator that iterates through the collection of elements.</summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        global::System.Collections.IEnumerator global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms.GetEnumerator()
        {
            return (global::System.Collections.IEnumerator)dispatcher.Method(this, typeof(global::torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformsInternal), "GetEnumerator", new object[] {}, new System.Type[] {}, "GetEnumerator()");
        }
        #endregion
        #region Properties (Explicit interface)

        /// <summary>Gets the parent object.</summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnSystem global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms.Parent
        {
            get
            {
                return  (torneTec.ToolAutomation.ControlDeskNG.IBnSystem)dispatcher.PropertyGet(this, typeof(torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformsInternal), "Parent", typeof(global::torneTec.ToolAutomation.ControlDeskNG.Internal.IBnSystemInternal), "get_Parent");
            }
        }

        /// <summary>Gets the number of elements in the collection.</summary>
        int global::torneTec.ToolAutomation.ControlDeskNG.IBnBusPlatforms.Count
        {
            get
            {
                return  (int)dispatcher.PropertyGet(this, typeof(global::torneTec.ToolAutomation.ControlDeskNG.Internal.IBnBusPlatformsInternal), "Count", typeof(int), "get_Count");
            }
        }

        #endregion
    }
}
