using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using GalviTia.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// FlexRay counterpart of the CAN access collection, with the same two modes. In keyed mode it
    /// mirrors an IBnControllers collection, resolved by Key on every call. In temporary mode Key
    /// is null and it holds only what AddExistingItem added to Cache. It is also its own
    /// enumerator.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnPhysicalFlexRayBusAccesses))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BnPhysicalFlexRayBusAccesses : IEnumerable, IEnumerator, IBnPhysicalFlexRayBusAccessesInternal, IBnPhysicalFlexRayBusAccesses
    {
        /// <summary>
        /// The explicit IBnPhysicalFlexRayBusAccesses members below reach the public members of
        /// this class through this dispatcher. Each target is named by string, including signature
        /// text such as "Item( object )", so a rename or signature change is not caught by the
        /// compiler.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #region Explicit Interface Implementations

        #region IBnPhysicalFlexRayBusAccesses

        IBnFlexRayBusSystem IBnPhysicalFlexRayBusAccesses.Parent
        {
            get { return (IBnFlexRayBusSystem)dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessesInternal), "Parent", typeof(IBnFlexRayBusSystemInternal), "get_Parent"); }
        }

        int IBnPhysicalFlexRayBusAccesses.Count
        {
            get { return (int)dispatcher.PropertyGet(this, typeof(IBnPhysicalFlexRayBusAccessesInternal), "Count", typeof(int), "get_Count"); }
        }

        bool IBnPhysicalFlexRayBusAccesses.Contains(object Index)
        {
            return (bool)dispatcher.Method(this, typeof(IBnPhysicalFlexRayBusAccessesInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }

        IBnPhysicalFlexRayBusAccess IBnPhysicalFlexRayBusAccesses.Item(object Index)
        {
            // The dispatcher result is cast to the public IBnPhysicalFlexRayBusAccess, so the
            // internal wrapper it returns must implement that interface.
            return (IBnPhysicalFlexRayBusAccess)dispatcher.Method(this, typeof(IBnPhysicalFlexRayBusAccessesInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        IEnumerator IBnPhysicalFlexRayBusAccesses.GetEnumerator()
        {
            return (IEnumerator)dispatcher.Method(this, typeof(IBnPhysicalFlexRayBusAccessesInternal), "GetEnumerator", new object[] { }, new Type[] { }, "GetEnumerator()");
        }
        #endregion
        #endregion

        #region Internal
        #region Properties

        private IBnFlexRayBusSystemInternal _parent;// Parent
        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets the parent object.")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnFlexRayBusSystemInternal Parent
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

        private string _key;// Key
        /// <summary>
        /// Gets a unqiue key for this instance.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Gets a unqiue key for this instance.")]
        [Browsable(true)]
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

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary> 
        [Category("XmlDocSummary")]
        [Description("Gets the number of elements in the collection.")]
        [Browsable(true)]
        public int Count
        {
            get
            {
                // Keyed mode counts the inner controllers. Wrappers are created lazily on lookup,
                // so Cache.Count may be smaller. Temporary mode has no inner collection, so the
                // cache is the whole content.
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
        /// Keyed by serialization key. In keyed mode it makes repeated lookups of one controller
        /// yield the same wrapper instance; in temporary mode it is the only storage.
        /// </summary>
        private IDictionary<String, IBnPhysicalFlexRayBusAccessInternal> _cache;// Cache
        /// <summary>
        /// Internal only: holds the generated wrapper objects by their key.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Internal only: holds the generated wrapper objects by their key.")]
        [Browsable(true)]
        public IDictionary<String, IBnPhysicalFlexRayBusAccessInternal> Cache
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
        /// Set by GetEnumerator and shared by reference with the copies that GetEnumerator returns.
        /// </summary>
        private IEnumerator _internalenumerator;// InternalEnumerator
        /// <summary>
        /// Internal only: Auxiliar Property to cache the inner Enumerator.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        [Browsable(true)]
        public IEnumerator InternalEnumerator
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


        #endregion //Properties
        #region IEnumerator

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Internal only: Part for IEnumerator")]
        [Browsable(false)]
        public object Current
        {
            get
            {
                // No enumeration has been started -> return null.
                if (InternalEnumerator == null)
                {
                    return null;
                }
                // For temporary instances, return the item from the cache.
                if (IsTemporary)
                {
                    // Temporary mode enumerates Cache.Keys, so the inner Current is a key string.
                    return Cache[((string)InternalEnumerator.Current)];
                }
                // For non-temporary instances, find or create the proper wrapper.
                else
                {
                    // Get the controller instance.
                    torneTec.BusNavigator.Automation.Internal.IBnController item = (torneTec.BusNavigator.Automation.Internal.IBnController)InternalEnumerator.Current;
                                        
                    // Get the key of the item
                    string key = GetKey(item);
                    
                    if (item == null)
                    {
                        return null;
                    }

                    if (key == null)
                    {
                        return null;
                    }

                    // A controller seen for the first time during enumeration gets its wrapper
                    // created and cached here. Enumeration therefore fills Cache as a side effect.
                    if (!Cache.ContainsKey(key))
                        Cache.Add(key, CreateItem(Parent, item));
                    return Cache[key];
                }
            }
        }

        #endregion //IEnumerator

        private IBusAccessManager _keyaccess;// KeyAccess
        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Internal only: BusNavigator Serialization Service")]
        public IBusAccessManager KeyAccess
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

        /// <summary>
        /// Internal only: True if no Key available which means that this collection has
        /// no shadow in the internal object model.
        /// </summary>
        [Category("XmlDocSummary")]
        [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        [Browsable(true)]
        public bool IsTemporary { get { return (null == Key); } }

        #endregion //Internal
        #region Public

        #region Functions

        /// <summary>
        /// Checks whether a controller with the given name or at the given index exists 
        /// (within the related ControlDesk Instance).
        /// </summary>
        ///
        /// <param name="Index">The name or the index of the controller to check for.</param>
        /// 
        /// <returns>True if the controller exists.</returns>
        public bool Contains(object Index)
        {
            // Goes through Item, so in keyed mode a hit also creates and caches the wrapper. A
            // collection that can no longer be resolved throws instead of returning false.
            return (Item(Index) != null);
        }

        /// <summary>
        /// Internal only.
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Index"></param>
        /// 
        /// <returns></returns>
        ///
        public IBnPhysicalFlexRayBusAccessInternal ItemInternal(object Index)
        {
            if (IsTemporary)
                return ItemFromCache(Index);

            // Scan the inner collection for the item with the given key.
            torneTec.BusNavigator.Automation.Internal.IBnController item = null;

            // Get the controller collection (we need to know each time since the object may have become invalid).
            torneTec.BusNavigator.Automation.Internal.IBnControllers collection = GetItem(Key);

            // A zero-based position. Values outside 0..Count-1 give null rather than throwing; for
            // example, with 3 controllers both 3 and -1 yield null.
            if (Index is int)
            {
                int indexInt = (int)Index;
                if (indexInt >= 0 && indexInt < collection.Count)
                {
                    item = collection.Item(indexInt);
                }
            }
            else if (Index is string)
            {
                // Names compare with ordinal, case-sensitive equality and the first match wins. Of
                // two controllers sharing a name, only the earlier one is reachable by name. Index
                // values that are neither int nor string fall through to null.
                string indexString = (Index as string);
                foreach (torneTec.BusNavigator.Automation.Internal.IBnController controller in collection)
                {
                    if (controller.Name == indexString)
                    {
                        item = controller;
                        break;
                    }
                }
            }

            if (item == null)
            {
                return null;
            }

            // Get the key of the item
            string key = GetKey(item);

            // A controller without a serialization key gets no wrapper and is reported as absent.
            if (key == null)
            {
                return null;
            }

            // Get the object for the given key.
            if (!Cache.ContainsKey(key))
                Cache.Add(key, CreateItem(Parent, item));
            return Cache[key];
        }

        /// <summary>
        /// Gets the controller with the given name or at the given index 
        /// (within the related ControlDesk Instance).
        /// </summary>
        ///
        /// <param name="Index">The name or the index of the controller to get.</param>
        /// 
        /// <returns>The controller, or null if it does not exist.</returns>
        public IBnPhysicalFlexRayBusAccessInternal Item(object Index)
        {
            return ItemInternal(Index);
        }


        /// <summary>
        /// Internal only: Returns a cached item. This method is only valid for temporary items.
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Index">The name or the index of the object to retrieve</param>
        /// 
        /// <returns>A related wrapper instance</returns>
        public IBnPhysicalFlexRayBusAccessInternal ItemFromCache(object Index)
        {
            // Rejected in keyed mode because there the cache holds only wrappers already looked
            // up, not the whole collection.
            if (!IsTemporary)
                throw new System.InvalidOperationException("Call only valid for temporary collection.");

            // Get a key collection
            List<string> keys = new List<string>(Cache.Keys);

            torneTec.BusNavigator.Automation.Internal.IBnController value = null;

            if (Index is int)
            {
                int indexInt = (int)Index;
                // The position is taken in the snapshot of Cache.Keys, that is, in the
                // dictionary's key order.
                if (indexInt >= 0 && indexInt < keys.Count)
                {
                    // Resolving the key makes an entry whose controller has disappeared throw
                    // NullReferenceException here instead of returning its cached wrapper.
                    value = GetItemItem(keys[indexInt]);
                    return Cache[keys[indexInt]];
                }
            }
            else if (Index is string)
            {
                string indexString = (Index as string);
                foreach (string key in keys)
                {
                    // Every key before the match is resolved too. A single stale entry earlier in
                    // key order throws NullReferenceException even if a later entry has the
                    // requested name.
                    value = GetItemItem(key);
                    if (value.Name == indexString)
                    {
                        return Cache[key];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an enumerator to enumerate the controllers of this collection.
        /// </summary>
        /// 
        /// <remarks>
        /// The enumerator can be accessed either via this interface or via the GetEnumerator() method.
        /// </remarks>
        ///
        /// <returns>An System.Collections.IEnumerator instance.</returns>
        public IEnumerator GetEnumerator()
        {
            // Replaces this instance's inner enumerator. Copies handed out by earlier calls keep
            // their own reference and are unaffected.
            if (IsTemporary)
            {
                // Take the cache key enumerator
                InternalEnumerator = Cache.Keys.GetEnumerator();
            }
            else
            {
                // Take the enumerator of the inner collection
                InternalEnumerator = GetItem(Key).GetEnumerator();
            }
            // Start to enumerate
            Reset();
            // MemberwiseClone is shallow: the copy shares Cache, KeyAccess and the inner
            // enumerator object with this instance. Advancing the copy also moves the enumerator
            // this instance reads in Current.
            return (IEnumerator)MemberwiseClone();
        }

        /// <summary>
        /// Internal only: Creates a new wrapper object.
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// </remarks>
        /// 
        /// <param name="parent">The parent object to use.</param>
        /// <param name="internalItem">The internal object to use.</param>
        /// 
        /// <returns>A related wrapper instance.</returns>
        /// 
        public IBnPhysicalFlexRayBusAccessInternal CreateItem(IBnFlexRayBusSystemInternal parent,
        torneTec.BusNavigator.Automation.Internal.IBnController internalItem)
        {
            // The wrapper receives this collection's KeyAccess, so wrapper and collection resolve
            // keys through the same accessor.
            return new BnPhysicalFlexRayBusAccess(parent, internalItem, this, KeyAccess);
        }

        /// <summary>
        /// Internal only: Gets the internal object currently referenced by this instance by a specified key. 
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Key">The key of the referenced value. You can get this value easiyl using GetKey(Object).</param>
        /// <returns>The collection of items referenced in this instance.</returns>
        ///
        public torneTec.BusNavigator.Automation.Internal.IBnControllers GetItem(string Key)
        {
            // Only a null result is reported, as NullReferenceException. The direct cast throws
            // InvalidCastException if the key belongs to a single controller rather than a
            // collection.
            torneTec.BusNavigator.Automation.Internal.IBnControllers value =
                (torneTec.BusNavigator.Automation.Internal.IBnControllers)KeyAccess.GetItem(Key);
            if (value == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }

            return value;
        }

        /// <summary>
        /// Internal only: Gets the internal object currently referenced by this instance by a specified key. 
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Key">The key of the referenced value. You can get this value easiyl using GetKey(Object).</param>
        /// <returns>The item referenced by the key.</returns>
        ///
        public torneTec.BusNavigator.Automation.Internal.IBnController GetItemItem(string Key)
        {
            // Single-controller counterpart of GetItem. The temporary-mode lookups use it to check
            // that a cached entry's controller still exists.
            torneTec.BusNavigator.Automation.Internal.IBnController value =
                (torneTec.BusNavigator.Automation.Internal.IBnController)KeyAccess.GetItem(Key);
            if (value == null)
            {
                throw new System.NullReferenceException("Object is not valid any more.");
            }

            return value;
        }

        /// <summary>
        /// Internal only: Gets the key of the referenced object for internal purposes. 
        /// </summary>
        /// 
        /// <remarks>
        /// This method is internal only and not meant to be used from customer side.
        /// It is useful for internal debugging and error investigation purposes only.
        /// </remarks>
        /// 
        /// <param name="Item">The internal object to get the key for.</param>
        /// <returns>The key of the referenced value.</returns>
        ///
        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// IEnumerator Part: Resets the enumerator, so the collection can be re-enumerated.
        /// </summary>
        ///
        /// <remarks>
        /// The enumerator can be accessed either via this interface or via the GetEnumerator() method.
        /// </remarks>
        ///
        public void Reset()
        {
            if (null != InternalEnumerator)
            {
                InternalEnumerator.Reset();
            }
        }

        /// <summary>
        /// IEnumerator Part: Jumps to the next object in the enumeration. Returns false if no 
        /// further object exists.
        /// </summary>
        ///
        /// <remarks>
        /// The enumerator can be accessed either via this interface or via the GetEnumerator() method.
        /// </remarks>
        ///
        /// <returns>False if end of collection was reached.</returns>
        public bool MoveNext()
        {
            // Without a prior GetEnumerator there is nothing to enumerate, so the sequence appears
            // empty.
            if (null == InternalEnumerator)
            {
                return false;
            }

            return InternalEnumerator.MoveNext();
        }
        #endregion
        #endregion // Public

        public BnPhysicalFlexRayBusAccesses(IBnFlexRayBusSystemInternal parent,
        torneTec.BusNavigator.Automation.Internal.IBnControllers childCollection,
        IBusAccessManager keyAccess)
        {
            // KeyAccess is assigned before GetKey below, which reads it.
            Parent = parent;
            KeyAccess = keyAccess;

            // Initialize the caching feature - it is enabled by default.
            _cache = new System.Collections.Generic.Dictionary<string, IBnPhysicalFlexRayBusAccessInternal>();

            // Check whether this instance will be temporarily used only (no inner collection given)
            // or not (the inner collection is specified and has an own serialization key).
            if (null == childCollection)
            {
                Key = null;
                // Returning here leaves Key null, which is what makes IsTemporary true.
                return;
            }

            // Get the key of the inner object.
            Key = GetKey(childCollection);
        }

        /// <summary>
        /// Adds a new item to the temporary collection.
        /// </summary>
        /// 
        /// <param name="Item">The item to add.</param>
        /// <param name="key">The key to use for this item.</param>
        ///
        public void AddExistingItem(IBnPhysicalFlexRayBusAccessInternal Item, string key)
        {
            // Keyed collections take their content from the inner model, so items can only be
            // added in temporary mode.
            if (!IsTemporary)
            {
                throw new System.InvalidOperationException("Call only valid for temporary collection.");
            }

            // Check if already exists (not necessary, but performance).
            if (Cache.ContainsKey(key))
            {
                // A repeated key replaces the earlier wrapper rather than throwing, so the last
                // call for a key wins.
                Cache[key] = Item;
            }
            else
            {
                Cache.Add(key, Item);
            }
        }
    }
}
