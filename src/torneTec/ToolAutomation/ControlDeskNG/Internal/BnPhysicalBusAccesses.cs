/*
 * Presents the physical bus accesses of a bus system as an indexable, enumerable collection of
 * wrapper objects. The constructor picks one of two modes. Given a controller collection, the
 * class stores that collection's serialization key and resolves it through the access manager on
 * each call; it creates a wrapper per controller on first use and caches it by the controller's
 * key. Given none, Key stays null, IsTemporary is true, and the collection is just the wrappers
 * placed in the cache with AddExistingItem. Count, lookup and enumeration each branch on that
 * mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// ClassInterfaceType.None plus the default interface make COM clients use
    /// IBnPhysicalBusAccesses through the explicit members. Because the class is its own
    /// IEnumerator, .NET code can also enumerate it directly.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnPhysicalBusAccesses))]
    public class BnPhysicalBusAccesses : IEnumerable, IEnumerator, IBnPhysicalBusAccessesInternal, IBnPhysicalBusAccesses
    {
        /// <summary>
        /// Bus system that owns the collection; it is also passed to every wrapper that CreateItem
        /// builds.
        /// </summary>
        private IBnBusSystemInternal _parent;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets the parent object."),
         TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnBusSystemInternal Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Null marks a temporary collection; otherwise this is the key of the internal controller
        /// collection.
        /// </summary>
        private string _key;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets a unqiue key for this instance.")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        [Category("XmlDocSummary")]
        [Browsable(true), Description("Gets the number of elements in the collection.")]
        public int Count
        {
            get
            {
                // A temporary collection counts its cached wrappers. A backed one counts the
                // internal controllers, including those that have no wrapper yet.
                if (IsTemporary)
                {
                    return Cache.Count;
                }
                return GetItem(Key).Count;
            }
        }

        /// <summary>
        /// Wrappers stored by controller serialization key, so repeated lookups of one controller
        /// return the same wrapper object. For a temporary collection this dictionary is the whole
        /// content.
        /// </summary>
        private IDictionary<string, IBnPhysicalBusAccessInternal> _cache;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Internal only: holds the generated wrapper objects by their key.")]
        public IDictionary<string, IBnPhysicalBusAccessInternal> Cache
        {
            get { return _cache; }
            internal set { _cache = value; }
        }

        /// <summary>
        /// Set by GetEnumerator: over cache keys when temporary, over internal controllers
        /// otherwise. It is null until GetEnumerator is first called.
        /// </summary>
        private IEnumerator _internalenumerator;
        [Category("XmlDocSummary")]
        [Browsable(true), Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        public IEnumerator InternalEnumerator
        {
            get { return _internalenumerator; }
            internal set { _internalenumerator = value; }
        }

        [Category("XmlDocSummary")]
        [Browsable(false), Description("Internal only: Part for IEnumerator")]
        public object Current
        {
            get
            {
                // Before GetEnumerator has run there is nothing to read, so Current returns null
                // instead of throwing.
                if (InternalEnumerator == null) return null;

                if (IsTemporary)
                {
                    // In temporary mode the inner enumerator yields cache keys, so the wrapper is
                    // looked up by that key.
                    return Cache[(string)InternalEnumerator.Current];
                }

                // In backed mode the inner enumerator yields controllers; each wrapper is made on
                // the first visit and reused on later passes.
                IBnController item = (IBnController)InternalEnumerator.Current;
                string key = GetKey(item);
                // A null item, or a key the access manager cannot produce, yields null rather than
                // a wrapper.
                if (item == null) return null;
                if (key == null) return null;
                if (!Cache.ContainsKey(key))
                {
                    Cache.Add(key, CreateItem(Parent, item));
                }
                return Cache[key];
            }
        }

        private IBusAccessManager _keyaccess;
        [Category("XmlDocSummary")]
        [Browsable(true), TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Internal only: BusNavigator Serialization Service")]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }
        
        /// <summary>
        /// Add a new element to the cache.
        /// </summary>
        /// <param name="Item">The element to add.</param>
        /// <param name="key">The key under which the element is added.</param>
        public void AddExistingItem(IBnPhysicalBusAccessInternal Item, string key)
        {
            // Only temporary collections accept wrappers from outside; a backed one builds its own
            // from the internal controllers, so the call throws here.
            if (!IsTemporary)
            {
                throw new InvalidOperationException("Call only valid for temporary collection.");
            }
            // Adding under an existing key replaces the earlier wrapper instead of failing, so the
            // last call for a key wins.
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
        /// Check if the given object is in the collection.
        /// </summary>
        /// <param name="Index">The object to check for.</param>
        /// <returns>True if element is available, false if not.</returns>
        public bool Contains(object Index)
        {
            // Goes through the full lookup, so in backed mode a hit also creates and caches the
            // wrapper. An index that is neither int nor string always gives false.
            return Item(Index) != null;
        }

        /// <summary>
        /// Wraps one controller and takes the wrapper's bus type from the hardware the controller
        /// belongs to. CAN, LIN and FlexRay map to btCAN, btLIN and btFlexRay; any other value
        /// throws ArgumentOutOfRangeException. The wrapper is not cached here; callers add it under
        /// the controller's key.
        /// </summary>
        public IBnPhysicalBusAccessInternal CreateItem(IBnBusSystemInternal parent,
            IBnController internalItem)
        {
            // The controller's parent is expected to be the hardware, since the bus type is read
            // from it below.
            IBnHardware controllerHardware = internalItem.Parent as IBnHardware;
            BnPhysicalBusAccess newItem = new BnPhysicalBusAccess(parent, internalItem, null, KeyAccess);
            switch (controllerHardware.BusType)
            {
                case torneTec.BusNavigator.Automation.BusType.CAN:
                    newItem.BusType = BusType.btCAN;
                    break;
                case torneTec.BusNavigator.Automation.BusType.LIN:
                    newItem.BusType = BusType.btLIN;
                    break;
                case torneTec.BusNavigator.Automation.BusType.FlexRay:
                    newItem.BusType = BusType.btFlexRay;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return newItem;
        }

        /// <summary>
        /// Get the object by index/key
        /// </summary>
        /// <param name="Index">Index (int) or key (string)</param>
        /// <returns>The IBnPhysicalBusAccess object.</returns>
        public IBnPhysicalBusAccessInternal ItemInternal(object Index)
        {
            // A temporary collection has no internal controllers to search, so lookup is limited
            // to the cache.
            if (IsTemporary)
            {
                return ItemFromCache(Index);
            }
            IBnController item = null;
            IBnControllers col = GetItem(Key);
            if (Index is int)
            {
                int idx = (int)Index;
                // An index outside 0 to Count-1 returns null instead of throwing; with three
                // controllers, index 3 or -1 gives null.
                if ((idx >= 0) && (idx < col.Count))
                {
                    item = col.Item(idx);
                }
            }
            else if (Index is string)
            {
                string name = Index as string;
                // Names are compared with ==, so the match is exact and case-sensitive, and the
                // first controller with that name wins.
                foreach (IBnController controller in col)
                {
                    if (controller.Name == name)
                    {
                        item = controller;
                        break;
                    }
                }
            }
            if (item == null) return null;
            string key = GetKey(item);
            if (key == null) return null;
            // A wrapper is created only on the first lookup of a controller; later lookups by
            // index or by name return the same cached object.
            if (!Cache.ContainsKey(key))
            {
                Cache.Add(key, CreateItem(Parent, item));
            }
            return Cache[key];
        }

        /// <summary>
        /// Get the object by index/key
        /// </summary>
        /// <param name="Index">Index (int) or key (string)</param>
        /// <returns>The IBnPhysicalBusAccess object.</returns>
        public IBnPhysicalBusAccessInternal Item(object Index)
        {
            // Public entry point that behaves exactly as ItemInternal.
            return ItemInternal(Index);
        }

        /// <summary>
        /// Only valid for temporary collection.
        /// Tries to get the object from the local cache.
        /// </summary>
        public IBnPhysicalBusAccessInternal ItemFromCache(object Index)
        {
            if (!IsTemporary)
            {
                throw new InvalidOperationException("Call only valid for temporary collection.");
            }
            // Index positions follow the order in which the dictionary yields its keys, copied
            // into a list so they can be addressed by number.
            List<string> keyList = new List<string>(Cache.Keys);
            IBnController item = null;
            if (Index is int)
            {
                int idx = (int)Index;
                if ((idx >= 0) && (idx < keyList.Count))
                {
                    // Resolving the key first means a key the access manager no longer resolves
                    // throws NullReferenceException instead of returning its cached wrapper.
                    item = GetItemItem(keyList[idx]);
                    return Cache[keyList[idx]];
                }
            }
            else if (Index is string)
            {
                string name = Index as string;
                foreach (string key in keyList)
                {
                    // The name search resolves every cached key in turn, so one unresolvable entry
                    // ahead of the match throws before the match is reached.
                    item = GetItemItem(key);
                    if (item.Name == name)
                    {
                        return Cache[key];
                    }
                }
            }
            // Out-of-range indices, unknown names and other index types all end here with null.
            return null;
        }

        /// <summary>
        /// Make this collection enumerable.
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
            // Reset puts the inner enumerator before the first element, as a fresh foreach
            // expects.
            Reset();
            // MemberwiseClone makes a shallow copy that holds the same inner enumerator and the
            // same cache, so MoveNext on the copy also advances this object's Current. A later
            // GetEnumerator call replaces only this object's inner enumerator, not that of earlier
            // copies.
            return (IEnumerator)MemberwiseClone();
        }

        /// <summary>
        /// Internal only: Retrieve the internal object for the given serialization key.
        /// </summary>
        /// <param name="Key">The serialization key.</param>
        /// <returns>The internal object (IBnControllers)</returns>
        public IBnControllers GetItem(string Key)
        {
            // Resolves Key to the internal controller collection; a null result means it is no
            // longer valid, so the method throws instead of returning null.
            IBnControllers c = (IBnControllers)KeyAccess.GetItem(Key);
            if (c == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return c;
        }

        /// <summary>
        /// Internal only: Retrieve the internal object for the given serialization key.
        /// </summary>
        /// <param name="Key">The serialization key.</param>
        /// <returns>The internal object (IBnController)</returns>
        public IBnController GetItemItem(string Key)
        {
            // Same lookup for a single controller; the temporary-mode searches use it to read
            // controller names.
            IBnController c = (IBnController)KeyAccess.GetItem(Key);
            if (c == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return c;
        }

        /// <summary>
        /// Internal only: Retrieve the serialization key for an internal object.
        /// </summary>
        /// <param name="Item">The internal object.</param>
        /// <returns>The serialization key.</returns>
        public string GetKey(object Item)
        {
            // Both Current and ItemInternal treat a null key from the access manager as not found.
            return KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        public void Reset()
        {
            // Without an inner enumerator there is nothing to rewind, so Reset does nothing.
            if (InternalEnumerator != null)
            {
                InternalEnumerator.Reset();
            }
        }

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        public bool MoveNext()
        {
            // MoveNext reports false until GetEnumerator has set an inner enumerator.
            if (InternalEnumerator == null) return false;
            return InternalEnumerator.MoveNext();
        }

        /// <summary>
        /// Internal only: True if no Key available which means that this collection
        /// has no shadow in the internal object model.
        /// </summary>
        [Browsable(true), Category("XmlDocSummary"),
         Description("Internal only: True if no Key available which means that this collection " +
                     "has no shadow in the internal object model.")]
        public bool IsTemporary
        {
            // Derived from Key alone; there is no separate mode flag.
            get { return null == Key;}
        }

        #region auto generated methods/properties

        /// <summary>
        /// One dispatcher per collection, used by every explicit interface member below.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();
	    
		/// <summary>
		/// Initializes a new instance of class <b>BnPhysicalBusAccesses</b>.
		/// </summary>
		/// <param name="parent">Parent element</param>
		/// <param name="childCollection">IBnControllers with all childs in the collection (contains child device information)</param>
        /// <param name="keyAccess">IBusAccessManager to access the serialization mechanism.</param>
		public BnPhysicalBusAccesses(IBnBusSystemInternal parent, IBnControllers childCollection, IBusAccessManager keyAccess)
		{
		    Parent = parent;
            KeyAccess = keyAccess;
            // The cache is created before the null check, so a temporary collection starts with an
            // empty dictionary rather than none.
            _cache = new Dictionary<string, IBnPhysicalBusAccessInternal>();
            // Without a controller collection Key stays null, which makes IsTemporary true.
            if (childCollection == null)
            {
                Key = null;
                return;
            }
		    // KeyAccess, assigned above, is needed here to turn the controller collection into its
		    // key.
		    Key = GetKey(childCollection);
		}

        // Internal implementation in class <b>BnPhysicalBusAccesses</b> for interface <b>IBnPhysicalBusAccesses</b>.
        // Interface is accessed using implicit object access (standard language mapping).

        torneTec.ToolAutomation.ControlDeskNG.IBnBusSystem IBnPhysicalBusAccesses.@Parent
	    {
	        get
	        {
	            // The dispatcher receives this object, the internal interface, the member name,
	            // its declared type and the accessor name. The result is cast to the public bus
	            // system interface.
	            return (torneTec.ToolAutomation.ControlDeskNG.IBnBusSystem)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnPhysicalBusAccessesInternal),
	                                                                                             "Parent",
	                                                                                            typeof(IBnBusSystemInternal),
	                                                                                             "get_Parent");
	        }
	    }
        
        System.Int32 IBnPhysicalBusAccesses.@Count
	    {
	        get
	        {
	            return (System.Int32)dispatcher.PropertyGet(this,
	                                                                                             
	                                                                                            typeof(IBnPhysicalBusAccessesInternal),
	                                                                                             "Count",
	                                                                                            typeof(int),
	                                                                                             "get_Count");
	        }
	    }
        
        System.Boolean IBnPhysicalBusAccesses.@Contains( System.Object Index)
	    {
	    // Method calls pack their arguments and argument types into parallel arrays, here a single
	    // index typed as object, plus a signature string.
	    object[] _internalargs = new object[]{Index};
        Type[] _internaltypes = new Type[]{typeof(object)};
	        return (System.Boolean)dispatcher.Method(this,
	                                                                                             
	                                                                                            typeof(IBnPhysicalBusAccessesInternal),
	                                                                                             "Contains",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "Contains( object )");
	    }
        
        torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalBusAccess IBnPhysicalBusAccesses.@Item( System.Object Index)
	    {
	    object[] _internalargs = new object[]{Index};
        Type[] _internaltypes = new Type[]{typeof(object)};
	        // The returned wrapper is cast to the public bus access interface for the COM caller.
	        return (torneTec.ToolAutomation.ControlDeskNG.IBnPhysicalBusAccess)dispatcher.Method(this,
	                                                                                             
	                                                                                            typeof(IBnPhysicalBusAccessesInternal),
	                                                                                             "Item",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "Item( object )");
	    }
        
        System.Collections.IEnumerator IBnPhysicalBusAccesses.@GetEnumerator()
	    {
	    object[] _internalargs = new object[]{};
        Type[] _internaltypes = new Type[]{};
	        // Enumeration for COM also goes through the dispatcher, and the result is cast to
	        // IEnumerator.
	        return (System.Collections.IEnumerator)dispatcher.Method(this,
	                                                                                             
	                                                                                            typeof(IBnPhysicalBusAccessesInternal),
	                                                                                             "GetEnumerator",
	                                                                                            _internalargs,_internaltypes, 
	                                                                                             "GetEnumerator()");
	    }
	    #endregion
    }
}
