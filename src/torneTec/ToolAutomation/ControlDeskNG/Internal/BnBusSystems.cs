using System.Runtime.InteropServices;
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.ToolAutomation.ControlDeskNG;
using GalviTia.Automation.Util;
namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// The BnBusSystems object is a collection of bus systems that are part of the platform
    /// object.The collection contains all bus systems that are supported by the platform.
    /// </summary>
    /// <BnXMLSummary>
    /// The BnBusSystems object is a collection of bus systems that are part of the platform
    /// object.The collection contains all bus systems that are supported by the platform.
    /// </BnXMLSummary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnBusSystems))]
    public class BnBusSystems : IBnBusSystems, IEnumerable, IEnumerator, IBnBusSystemsInternal
    {
        private IBnBusPlatformInternal _parent;
        private string _key;
        /// <summary>
        /// Cache holds the wrappers created so far, keyed by serialization key, so repeated lookups
        /// of the same hardware return the same BnBusSystem instance. In a temporary collection it
        /// is the whole content.
        /// </summary>
        private IDictionary<string, object> _cache;
        /// <summary>
        /// The inner enumerator is null until GetEnumerator runs; until then Current returns null
        /// and MoveNext returns false.
        /// </summary>
        private IEnumerator _internalenumerator;
        private IBusAccessManager _keyaccess;

        #region Automation Dispatcher

        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        #endregion

        #region ContructorsIBnBusSystem

        /// <summary>
        /// The methods of constructor IBnBusSystem()
        /// </summary>
        public BnBusSystems(
            IBnBusPlatformInternal parent,
            IBnHardwares childCollection,
            IBusAccessManager keyAccess)
        {

            Parent = parent;
            KeyAccess = keyAccess;
            _cache = new Dictionary<string, object>();

            // A null child collection leaves Key null, which makes the collection temporary. It is
            // then filled only through AddExistingItem, and every lookup goes to Cache instead of
            // the live hardware collection.
            if (childCollection == null)
                Key = null;
            else
                Key = GetKey(childCollection);
        }


        #endregion

        #region InterfaceMethodsIBnBusSystems

        /// <summary>
        /// The explicit IBnBusSystems members forward through the dispatcher to the public
        /// IBnBusSystemsInternal members. Names and type arrays must match those members.
        /// </summary>
        IBnBusPlatform IBnBusSystems.Parent
        {
            get
            {
                return (IBnBusPlatform)dispatcher.PropertyGet(this, typeof(IBnBusSystemsInternal), "Parent", typeof(IBnBusPlatformInternal), "get_Parent");
            }
        }

        int IBnBusSystems.Count
        {
            get
            {
                return (int)dispatcher.PropertyGet(this, typeof(IBnBusSystemsInternal), "Count", typeof(int), "get_Count");
            }
        }

        bool IBnBusSystems.Contains(object Index)
        {
            return (bool)dispatcher.Method(this, typeof(IBnBusSystemsInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }

        object IBnBusSystems.Item(object Index)
        {
            return dispatcher.Method(this, typeof(IBnBusSystemsInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        IEnumerator IBnBusSystems.GetEnumerator()
        {
            return (IEnumerator)dispatcher.Method(this, typeof(IBnBusSystemsInternal), "GetEnumerator", new object[0], new Type[0], "GetEnumerator()");
        }

        #endregion

        #region InternalInterfaceMethodsIBnBusSystem

        /// <summary>
        /// The methods of interface IBnBusSystems
        /// </summary>
        public void AddExistingItem(object Item, string key)
        {
            // Only temporary collections accept items. A key already present replaces the stored
            // item, so adding the same key twice leaves Count unchanged.
            if (!IsTemporary)
                throw new System.InvalidOperationException("Call only valid for temporary collection.");

            if (Cache.ContainsKey(key))
                Cache[key] = Item;
            else
                Cache.Add(key, Item);
        }

        #endregion


        #region PropertiesIBnBusSystem

        /// <summary>
        /// The properties of interface IBnBusSystems
        /// </summary>
        [Description("Gets the parent object.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnBusPlatformInternal Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("Gets the number of elements in the collection.")]
        public int Count
        {
            get
            {
                // For a backed collection the count comes from the live hardware collection, not
                // from Cache, which holds only the wrappers created so far.
                if (IsTemporary)
                    return Cache.Count;

                return GetItem(Key).Count;
            }
        }

        [Description("Internal only: holds the generated wrapper objects by their key.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public IDictionary<string, object> Cache
        {
            get { return _cache; }
            internal set { _cache = value; }
        }

        [Description("Gets a unqiue key for this instance.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }

        [Description("Internal only: BusNavigator Serialization Service")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBusAccessManager KeyAccess
        {
            get { return _keyaccess; }
            internal set { _keyaccess = value; }
        }

        [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public IEnumerator InternalEnumerator
        {
            get { return _internalenumerator; }
            internal set { _internalenumerator = value; }
        }

        [Description("Internal only: Part for IEnumerator")]
        [Browsable(false)]
        [Category("XmlDocSummary")]
        public object Current
        {
            get
            {
                if (InternalEnumerator == null) return null;
                if (IsTemporary)
                {
                    // In a temporary collection the inner enumerator runs over Cache.Keys, so its
                    // Current is a string key.
                    return Cache[(string)InternalEnumerator.Current];
                }   // temporary collection, so do not add any keys
                // into the cache, because they are already there.
                else
                {
                    // generates a wrapper object if necessary and return the Cache
                    IBnHardware unwrapped = (IBnHardware)InternalEnumerator.Current;

                    string key = GetKey(unwrapped);
                    if (unwrapped == null) return null;
                    if (key == null) return null;
                    if (!Cache.ContainsKey(key))
                        Cache.Add(key, CreateItem(Parent, unwrapped));
                    return Cache[key];
                }
            }
        }


        [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public bool IsTemporary
        {
            get { return null == Key; }
        }

        #endregion


        /// <summary>
        /// Contains checks whether the index exists.
        /// </summary>
        /// <remarks>
        /// <para>You can use an integer value or a name as parameter.
        /// If the parameter value is greater or equal 0 and less than Count the resulting value is True, otherwise False.
        /// If the parameter is a string, the result is True whether an item exists with this Name, and False if no item is with this Name.
        /// </para>
        /// </remarks>
        public bool Contains(object Index)
        {
            // Contains does a full lookup, so it can create and cache a wrapper as a side effect.
            // It throws when the underlying object is no longer valid.
            return Item(Index) != null;
        }

        /// <summary>
        /// Returns the item from the collection.
        /// </summary>
        public object ItemInternal(object Index)
        {
            if (IsTemporary)
                return ItemFromCache(Index);

            IBnHardware subelement = null;

            IBnHardwares internalCollection = GetItem(Key);
            // Only int and string indexes are recognised. Any other type, an out-of-range position
            // or an unknown name yields null. Positions are 0-based, so with 3 bus systems only 0
            // to 2 are valid.
            if (Index is int)
            {
                int i = (int)Index;
                if (i >= 0 && i < internalCollection.Count)
                {
                    subelement = internalCollection.Item(i);
                }
            }
            else if (Index is string)
            {
                string s = Index as string;
                // The lookup by name is linear, so with duplicate names the first match wins.
                foreach (IBnHardware elem in internalCollection)
                {
                    if (elem.Name == s)
                    {
                        subelement = elem;
                        break;
                    }
                }
            }

            if (subelement == null) return null;
            string key = GetKey(subelement);
            if (key == null) return null;
            // Cache.Add runs only after CreateItem returns, so an unsupported bus type throws
            // without leaving an entry behind.
            if (!Cache.ContainsKey(key))
                Cache.Add(key, CreateItem(Parent, subelement));
            return Cache[key];
        }

        /// <summary>
        /// Returns the item from the cache defined by the index. This is used in case the collection
        /// is temporary.
        /// </summary>
        /// <param name="Index">Index of the item you want to obtain as integer or a String of the item name.</param>
        /// <returns>The requested item or NULL if the item at this index not exists.</returns>
        public object ItemFromCache(object Index)
        {
            if (!IsTemporary)
                throw new System.InvalidOperationException("Call only valid for temporary collection.");
            // Positions follow the enumeration order of the Dictionary keys, which Dictionary does
            // not define, so an int index is not tied to insertion order.
            List<string> keys = new List<string>(Cache.Keys);
            IBnHardware subelement = null;

            if (Index is int)
            {
                int i = (int)Index;
                if (i >= 0 && i < keys.Count)
                {
                    // Resolving the key throws NullReferenceException when the underlying object
                    // is gone, before the cached wrapper is returned.
                    subelement = GetItemItem(keys[i]);
                    return Cache[keys[i]];
                }
            }
            else if (Index is string)
            {
                string s = Index as string;
                foreach (string current in keys)
                {
                    // Each key up to the match is resolved through KeyAccess, so one stale entry
                    // throws even if a later one carries the name.
                    subelement = GetItemItem(current);
                    if (subelement.Name == s)
                    {
                        return Cache[current];
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// Returns a copy of this collection as enumerator over its bus systems, with a cursor of its own.
        /// </summary>
        /// <returns>The enumerator of the collection</returns>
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
            Reset();
            // MemberwiseClone is shallow. The clone shares Cache, Key and KeyAccess with this
            // collection and keeps the inner enumerator just created. A later call assigns a new
            // inner enumerator here and leaves earlier clones on theirs.
            return (IEnumerator)MemberwiseClone();
        }

        /// <summary>
        /// Internal Navigator method to get an internal object from a serialized key
        /// </summary>
        /// <param name="Key">serialized object key</param>
        /// <returns>Underlying internal object instance</returns>
        public IBnHardwares GetItem(string Key)
        {
            // This resolves the collection itself, while GetItemItem resolves a single element. A
            // null result is reported as NullReferenceException.
            IBnHardwares result = (IBnHardwares)KeyAccess.GetItem(Key);
            if (result == null)
                throw new System.NullReferenceException("Object is not valid any more.");
            return result;
        }

        public IBnHardware GetItemItem(string Key)
        {
            IBnHardware result = (IBnHardware)KeyAccess.GetItem(Key);
            if (result == null)
                throw new System.NullReferenceException("Object is not valid any more.");
            return result;
        }

        public string GetKey(object Item)
        {
            return KeyAccess.GetSerializationInfo(Item);
        }

        public void Reset()
        {
            if (InternalEnumerator != null) InternalEnumerator.Reset();
        }

        public bool MoveNext()
        {
            if (InternalEnumerator == null) return false;
            return InternalEnumerator.MoveNext();
        }

        #region Table

        public object Item(object Index)
        {
            return ItemInternal(Index);
        }

        // returns a wrapper object for given internal object
        public object CreateItem(IBnBusPlatformInternal parent, IBnHardware internalItem)
        {
            BnBusSystem newBusSystem = new BnBusSystem(parent, internalItem, KeyAccess);

            // Only CAN, LIN and FlexRay are mapped. Any other bus type throws
            // ArgumentOutOfRangeException, which surfaces from Item, Contains or Current.
            switch (internalItem.BusType)
            {
                case BusNavigator.Automation.BusType.CAN:
                    newBusSystem.BusType = ToolAutomation.ControlDeskNG.BusType.btCAN;
                    break;
                case BusNavigator.Automation.BusType.LIN:
                    newBusSystem.BusType = ToolAutomation.ControlDeskNG.BusType.btLIN;
                    break;
                case BusNavigator.Automation.BusType.FlexRay:
                    newBusSystem.BusType = ToolAutomation.ControlDeskNG.BusType.btFlexRay;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            return newBusSystem;

        }

        #endregion
    }
}
