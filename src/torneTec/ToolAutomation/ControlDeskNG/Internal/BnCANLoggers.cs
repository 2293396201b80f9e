/*
 * Exposes a collection of CAN logger wrappers to COM and works in one of two modes, chosen by
 * whether a key was obtained for the underlying logging collection at construction. With a key,
 * each call re-resolves the underlying IBnLoggings through the access manager. Its entries are
 * wrapped in BnCANLogger objects and cached by their own serialization key, so repeated lookups
 * return the same wrapper. Without a key the collection is temporary: its cache is the only
 * content, filled through AddExistingItem, and adding or removing is refused. The COM-facing
 * members forward through the automation dispatcher to the internal members of this class.
 */
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using torneTec.BusNavigator.Accessor;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers)), ComVisible(true)]
    public class BnCANLoggers : IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnCANLoggersInternal, torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers
    {
        private object _parent;
        private torneTec.BusNavigator.Automation.ProtocolType _protocoltype;
        private string _key;
        /// <summary>
        /// Maps each wrapped item's serialization key to its wrapper. In a temporary collection
        /// this is the whole content; otherwise it only prevents a second wrapper from being
        /// created for the same item.
        /// </summary>
        private IDictionary<string, IBnCANLoggerInternal> _cache;
        /// <summary>
        /// Set by GetEnumerator and copied into the returned clone, whose MoveNext, Reset and
        /// Current all act on it.
        /// </summary>
        private IEnumerator _internalenumerator;
        private IBusAccessManager _keyaccess;
        private GalviTia.Automation.Util.IAutomationDispatcher dispatcher = new GalviTia.Automation.Util.AutomationDispatcher();

        /// <summary>
        /// A null child collection leaves Key null, which makes IsTemporary true unless Key is
        /// later set internally.
        /// </summary>
        public BnCANLoggers(object parent, torneTec.BusNavigator.Automation.Internal.IBnLoggings childCollection, IBusAccessManager keyAccess)
        {
            this.Parent = parent;
            this.KeyAccess = keyAccess;
            this._cache = new Dictionary<string, IBnCANLoggerInternal>();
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
        /// Only allowed on temporary collections. A key that is already present has its wrapper
        /// replaced, which avoids the duplicate-key exception Dictionary.Add would throw.
        /// </summary>
        public void AddExistingItem(IBnCANLoggerInternal Item, string key)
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
        /// True when Item finds an entry, so it accepts the same int position or string name. On a
        /// keyed collection it also creates and caches a wrapper as a side effect.
        /// </summary>
        public bool Contains(object Index)
        {
            return (this.Item(Index) != null);
        }

        /// <summary>
        /// Each call builds a new wrapper bound to this collection and its access manager. Callers
        /// store it in the cache so that each item is wrapped only once.
        /// </summary>
        public IBnCANLoggerInternal CreateItem(object parent, torneTec.BusNavigator.Automation.Internal.IBnLogging internalItem)
        {
            return new BnCANLogger(parent, internalItem, this, this.KeyAccess);
        }

        /// <summary>
        /// Resolves an int position or a string name to a wrapper. Any other index type, an
        /// out-of-range position, an unknown name or an item without a serialization key yields
        /// null rather than an exception.
        /// </summary>
        public IBnCANLoggerInternal ItemInternal(object Index)
        {
            if (this.IsTemporary)
            {
                return this.ItemFromCache(Index);
            }
            torneTec.BusNavigator.Automation.Internal.IBnLogging itemItem = null;
            // Fetched fresh on every call, so this throws NullReferenceException once the
            // underlying collection can no longer be resolved from Key.
            torneTec.BusNavigator.Automation.Internal.IBnLoggings items = this.GetItem(this.Key);
            if (Index is int)
            {
                int num = (int) Index;
                // With five loggings, index 4 is accepted, while index 5 or -1 leaves the result
                // null.
                if ((num >= 0) && (num < items.Count))
                {
                    itemItem = items.Item(num);
                }
            }
            else if (Index is string)
            {
                string name = Index as string;
                // Names are compared exactly, and the first match wins if several loggings share a
                // name.
                foreach (torneTec.BusNavigator.Automation.Internal.IBnLogging logging in items)
                {
                    if (logging.Name == name)
                    {
                        itemItem = logging;
                        break;
                    }
                }
            }
            if (itemItem == null)
            {
                return null;
            }
            string key = this.GetKey(itemItem);
            if (key == null)
            {
                return null;
            }
            // Only the first lookup of an item creates a wrapper; later lookups by position or
            // name return the same cached object.
            if (!this.Cache.ContainsKey(key))
            {
                this.Cache.Add(key, this.CreateItem(this.Parent, itemItem));
            }
            return this.Cache[key];
        }

        /// <summary>
        /// Serves a temporary collection purely from the cache. An int is treated as a position in
        /// the list of cache keys and a string as a logger name. Positions follow the dictionary's
        /// key enumeration order.
        /// </summary>
        public IBnCANLoggerInternal ItemFromCache(object Index)
        {
            if (!this.IsTemporary)
            {
                throw new InvalidOperationException("Call only valid for temporary collection.");
            }
            List<string> list = new List<string>(this.Cache.Keys);
            torneTec.BusNavigator.Automation.Internal.IBnLogging logging = null;
            if (Index is int)
            {
                int index = (int) Index;
                if ((index >= 0) && (index < list.Count))
                {
                    // Resolving the key throws if the underlying logging is gone, so a stale entry
                    // is not returned silently.
                    logging = this.GetItemItem(list[index]);
                    return this.Cache[list[index]];
                }
            }
            else if (Index is string)
            {
                string name = Index as string;
                foreach (string key in list)
                {
                    // Each name check resolves its key through the access manager, so one
                    // unresolvable entry throws before any later entry is checked.
                    logging = this.GetItemItem(key);
                    if (logging.Name == name)
                    {
                        return this.Cache[key];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the underlying collection to create a logging of this collection's ProtocolType,
        /// then returns that logging's cached wrapper.
        /// </summary>
        public IBnCANLoggerInternal Add()
        {
            if (this.IsTemporary)
            {
                throw new InvalidOperationException("Can not add to temporary collection.");
            }
            torneTec.BusNavigator.Automation.Internal.IBnLogging item = this.GetItem(this.Key).Add(this.ProtocolType);
            if (item == null)
            {
                // A null result gets a different message for an empty collection than for one that
                // already has entries, where it means no further item could be added.
                if (this.Count == 0)
                {
                    throw new InvalidOperationException("Can not add item.");
                }
                throw new InvalidOperationException("Can not add another item.");
            }
            string key = this.GetKey(item);
            if (key == null)
            {
                throw new InvalidOperationException("Can not add item, internal error.");
            }
            if (!this.Cache.ContainsKey(key))
            {
                this.Cache.Add(key, this.CreateItem(this.Parent, item));
            }
            return this.Cache[key];
        }

        /// <summary>
        /// A null or empty name leaves whatever name the new logging was created with. Otherwise
        /// the wrapper's Name setter is applied after the item already exists.
        /// </summary>
        public IBnCANLoggerInternal Add(string Name)
        {
            if (this.IsTemporary)
            {
                throw new InvalidOperationException("Can not add to temporary collection.");
            }
            IBnCANLoggerInternal logger = this.Add();
            if ((logger != null) && ((Name != "") && (Name != null)))
            {
                logger.Name = Name;
            }
            return logger;
        }

        /// <summary>
        /// In a temporary collection each wrapper is first asked to remove itself. In both modes
        /// the cache is then emptied, and a keyed collection also clears the underlying collection.
        /// </summary>
        public void Clear()
        {
            if (this.IsTemporary)
            {
                // Wrappers are copied to a list before any Remove call, so the enumeration over
                // cache keys finishes before anything changes. Every cached wrapper must be a
                // BnCANLogger, or the foreach cast throws InvalidCastException.
                List<BnCANLogger> list = new List<BnCANLogger>();
                foreach (BnCANLogger logger in this)
                {
                    list.Add(logger);
                }
                foreach (BnCANLogger logger in list)
                {
                    logger.Remove();
                }
            }
            this.Cache.Clear();
            // The cache is cleared before the underlying collection, so no wrapper for a cleared
            // item remains to be returned later.
            if (!this.IsTemporary)
            {
                this.GetItem(this.Key).Clear();
            }
        }

        /// <summary>
        /// The COM-facing members below pass the member name, arguments, parameter types and a
        /// signature text to the dispatcher against IBnCANLoggersInternal, then cast its result to
        /// the public type.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnCANLogger torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.Add(string Name)
        {
            return (torneTec.ToolAutomation.ControlDeskNG.IBnCANLogger) this.dispatcher.Method(this, typeof(IBnCANLoggersInternal), "Add", new object[] { Name }, new Type[] { typeof(string) }, "Add( String )");
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.Clear()
        {
            this.dispatcher.MethodVoid(this, typeof(IBnCANLoggersInternal), "Clear", new object[0], new Type[0], "Clear()");
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.Contains(object Index)
        {
            return (bool) this.dispatcher.Method(this, typeof(IBnCANLoggersInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }

        IEnumerator torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.GetEnumerator()
        {
            return (IEnumerator) this.dispatcher.Method(this, typeof(IBnCANLoggersInternal), "GetEnumerator", new object[0], new Type[0], "GetEnumerator()");
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnCANLogger torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.Item(object Index)
        {
            return (torneTec.ToolAutomation.ControlDeskNG.IBnCANLogger) this.dispatcher.Method(this, typeof(IBnCANLoggersInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        public IBnCANLoggerInternal Item(object Index)
        {
            return this.ItemInternal(Index);
        }

        /// <summary>
        /// Resolves a key through the access manager. A null result becomes a
        /// NullReferenceException, so callers never receive a null collection.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnLoggings GetItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnLoggings opaqueObject = (torneTec.BusNavigator.Automation.Internal.IBnLoggings) this.KeyAccess.GetItem(Key, new object[0]);
            if (opaqueObject == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return opaqueObject;
        }

        /// <summary>
        /// Same resolution as GetItem, but for a single logging; it is used with wrapper keys
        /// rather than with the collection key.
        /// </summary>
        public torneTec.BusNavigator.Automation.Internal.IBnLogging GetItemItem(string Key)
        {
            torneTec.BusNavigator.Automation.Internal.IBnLogging opaqueObject = (torneTec.BusNavigator.Automation.Internal.IBnLogging) this.KeyAccess.GetItem(Key, new object[0]);
            if (opaqueObject == null)
            {
                throw new NullReferenceException("Object is not valid any more.");
            }
            return opaqueObject;
        }

        /// <summary>
        /// Restarts the inner enumerator, either over the cache keys or over the underlying
        /// collection, then hands out a shallow copy of this object as the enumerator.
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
            // The clone shares the cache and holds the inner enumerator reference. A later
            // GetEnumerator call assigns a new inner enumerator on this instance without affecting
            // clones already handed out.
            return (IEnumerator)this.MemberwiseClone();
        }

        /// <summary>
        /// The access manager's serialization info serves as the key for both collection lookup and
        /// item lookup.
        /// </summary>
        public string GetKey(object Item)
        {
            return this.KeyAccess.GetSerializationInfo(Item);
        }

        /// <summary>
        /// Refused on temporary collections, and a null item is ignored. The item must be a
        /// BnCANLogger, because any other type makes the as-cast null and reading Key then throws.
        /// </summary>
        public void Remove(object Item)
        {
            if (this.IsTemporary)
            {
                throw new InvalidOperationException("Can not remove from temporary collection.");
            }
            if (Item != null)
            {
                string key = (Item as BnCANLogger).Key;
                if (this.Cache.ContainsKey(key))
                {
                    this.Cache.Remove(key);
                }
                // After the cache entry is dropped, the underlying logging is resolved from the
                // wrapper's key and removed from the underlying collection.
                torneTec.BusNavigator.Automation.Internal.IBnLogging itemItem = this.GetItemItem(key);
                this.GetItem(this.Key).Remove(itemItem);
            }
        }

        public void Reset()
        {
            if (this.InternalEnumerator != null)
            {
                this.InternalEnumerator.Reset();
            }
        }

        /// <summary>
        /// Returns false until GetEnumerator has set an inner enumerator.
        /// </summary>
        public bool MoveNext()
        {
            if (this.InternalEnumerator == null)
            {
                return false;
            }
            return this.InternalEnumerator.MoveNext();
        }

        [Description("Gets the parent object."), Category("XmlDocSummary"), Browsable(true)]
        public object Parent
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

        [Description("Internal only."), Category("XmlDocSummary"), Browsable(true)]
        public torneTec.BusNavigator.Automation.ProtocolType ProtocolType
        {
            get
            {
                return this._protocoltype;
            }
            internal set
            {
                this._protocoltype = value;
            }
        }

        [Category("XmlDocSummary"), Description("Gets a unqiue key for this instance."), Browsable(true)]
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

        [Description("Gets the number of elements in the collection."), Category("XmlDocSummary"), Browsable(true)]
        public int Count
        {
            get
            {
                // A temporary collection counts its cache entries. A keyed one asks the underlying
                // collection, which may hold items that have not been wrapped yet.
                if (this.IsTemporary)
                {
                    return this.Cache.Count;
                }
                return this.GetItem(this.Key).Count;
            }
        }

        [Description("Internal only: holds the generated wrapper objects by their key."), Category("XmlDocSummary"), Browsable(true)]
        public IDictionary<string, IBnCANLoggerInternal> Cache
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

        [Category("XmlDocSummary"), Description("Internal only: Auxiliar Property to cache the inner Enumerator."), Browsable(true)]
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
                    // In temporary mode the inner enumerator walks cache keys, so each key maps
                    // straight to its wrapper.
                    return this.Cache[this.InternalEnumerator.Current as string];
                }
                torneTec.BusNavigator.Automation.Internal.IBnLogging opaqueObject = (torneTec.BusNavigator.Automation.Internal.IBnLogging) this.InternalEnumerator.Current;
                string key = this.GetKey(opaqueObject);
                if (opaqueObject == null)
                {
                    return null;
                }
                if (key == null)
                {
                    return null;
                }
                // Enumerating a keyed collection wraps and caches any item not seen before, so
                // foreach yields the same objects that Item returns.
                if (!this.Cache.ContainsKey(key))
                {
                    this.Cache.Add(key, this.CreateItem(this.Parent, opaqueObject));
                }
                return this.Cache[key];
            }
        }

        [Description("Internal only: BusNavigator Serialization Service"), TypeConverter(typeof(ExpandableObjectConverter)), Browsable(true), Category("XmlDocSummary")]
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
        /// Derived from Key alone, so it follows any internal change to Key.
        /// </summary>
        [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model."), Browsable(true), Category("XmlDocSummary")]
        public bool IsTemporary
        {
            get
            {
                return (null == this.Key);
            }
        }

        /// <summary>
        /// The COM-facing Parent and Count getters read through the dispatcher in the same way as
        /// the methods above.
        /// </summary>
        object torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.Parent
        {
            get
            {
                return this.dispatcher.PropertyGet(this, typeof(IBnCANLoggersInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        int torneTec.ToolAutomation.ControlDeskNG.IBnCANLoggers.Count
        {
            get
            {
                return (int) this.dispatcher.PropertyGet(this, typeof(IBnCANLoggersInternal), "Count", typeof(int), "get_Count");
            }
        }
    }
}
