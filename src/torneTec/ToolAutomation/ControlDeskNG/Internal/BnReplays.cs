/*
 * Presents a BusNavigator collection of replays as a COM-visible collection of BnReplay wrappers.
 * Only the collection's serialization key is kept, and each live operation resolves it again
 * through KeyAccess in GetItem, which throws once the key stops resolving. A null key marks a
 * temporary collection whose content lives only in Cache and comes from AddExistingItem. Keyed
 * collections wrap live replays on demand and keep the wrappers in Cache by item key. Adding
 * translates the public BusType into the protocol the live collection expects, CreateItem
 * translates each replay's protocol back into a BusType, and the explicit IBnReplays members go
 * through an automation dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using System.Diagnostics.Contracts;
using torneTec.BusNavigator.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal ;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// Implements the interface <see cref="torneTec.ToolAutomation.ControlDeskNG.IBnReplays"/> to provide access
    /// to the object BnReplays.
    /// </summary>
    [ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnReplays))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class BnReplays : IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnReplaysInternal, torneTec.ToolAutomation.ControlDeskNG.IBnReplays
    {
        #region Private members

        /// <summary>
        /// Owner object passed to every replay wrapper built by CreateItem.
        /// </summary>
        private object _parent;
        /// <summary>
        /// Serialization key of the wrapped live replay collection; null makes this collection
        /// temporary.
        /// </summary>
        private string _key;
        /// <summary>
        /// Replay wrappers indexed by the serialization key of the live replay each one wraps. The
        /// enumerator copies made by GetEnumerator share this dictionary by reference.
        /// </summary>
        private IDictionary<string, IBnReplayInternal> _cache;
        /// <summary>
        /// Inner enumerator over Cache keys or over live replays, installed by GetEnumerator and
        /// read by Current, MoveNext and Reset.
        /// </summary>
        private IEnumerator _internalenumerator;
        /// <summary>
        /// Key service used to turn keys into live objects and live objects back into keys.
        /// </summary>
        private IBusAccessManager _keyaccess;

        #endregion

        #region Public members

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        [Browsable( true )]
        [Description("Gets the parent object.")]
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

        /// <summary>
        /// Gets a unqiue key for this instance.
        /// </summary>
        [Browsable( true )]
        [Description("Gets a unqiue key for this instance.")]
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

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        [Browsable( true )]
        [Description("Gets the number of elements in the collection.")]
        [Category("XmlDocSummary")]
        public Int32 Count
        {
            get
            {
                // Temporary collections count their cached wrappers. Keyed collections ask the
                // live collection each time, so the result tracks outside changes and throws once
                // the key no longer resolves.
                if( IsTemporary )
                    return Cache.Count ;
                else
                    return GetItem(Key).Count ;
            }
        }

        /// <summary>
        /// Internal only: holds the generated wrapper objects by their key.
        /// </summary>
        [Browsable(true)]
        [Description("Internal only: holds the generated wrapper objects by their key.")]
        [Category("XmlDocSummary")]
        public IDictionary<string, IBnReplayInternal> Cache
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
        /// Internal only: Auxiliar Property to cache the inner Enumerator.
        /// </summary>
        [Browsable(true)]
        [Description("Internal only: Auxiliar Property to cache the inner Enumerator.")]
        [Category("XmlDocSummary")]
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

        /// <summary>
        /// Internal only: Part for IEnumerator
        /// </summary>
        [Browsable(false)]
        [Description("Internal only: Part for IEnumerator")]
        [Category("XmlDocSummary")]
        public object Current
        {
            get
            {
                // There is no current element until GetEnumerator has installed an inner
                // enumerator.
                if( InternalEnumerator == null )
                    return null;

                // Temporary enumeration walks Cache keys, so the current key is used directly as
                // the Cache index.
                if( IsTemporary )
                    return Cache[ ( string ) InternalEnumerator.Current ];
                else
                {
                    // Keyed enumeration walks live replays, and the wrapper for the current one is
                    // looked up through the replay's serialization key.
                    torneTec.BusNavigator.Automation.Internal.IBnReplay localitem = ( torneTec.BusNavigator.Automation.Internal.IBnReplay ) InternalEnumerator.Current;
                    string localkey = GetKey(localitem);
                    // A null replay, or one that has no key, yields null instead of a wrapper.
                    if( localitem == null )
                        return null;

                    if( localkey == null )
                        return null;

                    // A wrapper is built only the first time its key is met. Building it goes
                    // through CreateItem, which throws for a replay whose protocol has no BusType
                    // mapping.
                    if( !Cache.ContainsKey( localkey ) )
                        Cache.Add( localkey , CreateItem( Parent , localitem ) ) ;

                    return Cache[localkey];
                }
            }
        }

        /// <summary>
        /// Internal only: BusNavigator Serialization Service
        /// </summary>
        [Browsable(true)]
        [Description("Internal only: BusNavigator Serialization Service")]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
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
        /// Internal only: True if no Key available which means that this collection has no shadow in the internal object model.
        /// </summary>
        [Browsable(true)]
        [Description("Internal only: True if no Key available which means that this collection has no shadow in the internal object model.")]
        [Category("XmlDocSummary")]
        public Boolean IsTemporary
        {
            get
            {
                // True only when no key was obtained from a child collection in the constructor.
                return null == Key ;
            }
        }

        /// <summary>
        /// Returns if a replay for the given index or name is present in the collection.
        /// </summary>
        /// <param name="Index"></param>
        /// <returns><c>true</c> if present , otherwise <c>false</c></returns>
        public bool Contains(object Index)
        {
            // Resolves through Item, so a keyed lookup may also build and cache a wrapper. An
            // index that is neither int nor string always yields false.
            return null != Item(Index) ;
        }

        /// <summary>
        /// Internal only: Get a replay. <paramref name="Index"/> can be int or string .
        /// If no wrapper exists yet, a new one is created.
        /// </summary>
        /// <param name="Index"> Position or name</param>
        /// <returns> <code> BnReplay</code></returns>
        public IBnReplayInternal ItemInternal(Object Index)
        {
            // Temporary collections can only search the wrappers already in Cache.
            if( IsTemporary )
                return ItemFromCache( Index ) ;

            torneTec.BusNavigator.Automation.Internal.IBnReplay internalitem = null ;
            torneTec.BusNavigator.Automation.Internal.IBnReplays internalcollection = GetItem(Key) ;

            if( Index is int )
            {
                int i = ( int) Index ;
                // Zero-based position checked against the live count. With two replays, positions
                // 0 and 1 resolve and 2 returns null.
                if( (i >= 0) && (i < internalcollection.Count) )
                    internalitem = internalcollection.Item( i ) ;
            }
            else if( Index is string )
            {
                string name = Index as string ;
                // Name matching is an ordinal, case-sensitive equality test that stops at the
                // first hit, so only the first replay with a repeated name can be reached by name.
                foreach( torneTec.BusNavigator.Automation.Internal.IBnReplay item in internalcollection )
                {
                    if( item.Name == name )
                    {
                        internalitem = item ;
                        break ;
                    }
                }
            }
            if( internalitem == null )
                return null;

            string localkey = GetKey( internalitem ) ;
            if( localkey == null )
                return null ;

            // Wrappers are stored under the replay's key rather than under the index, so a lookup
            // by position and a lookup by name return one shared wrapper.
            if( !Cache.ContainsKey(localkey) )
                Cache.Add( localkey , CreateItem( Parent , internalitem ) ) ;

            return Cache[localkey];
        }

        /// <summary>
        /// Get a replay. <paramref name="Index"/> can be int or string .
        /// </summary>
        /// <param name="Index"></param>
        /// <returns> <code> BnReplay</code></returns>
        public IBnReplayInternal Item( Object Index )
        {
            // Returns exactly what ItemInternal returns for the same index.
            return ItemInternal( Index ) ;
        }

        /// <summary>
        /// Position or name lookup over a temporary collection's cached wrappers, in the order
        /// Cache.Keys gives at the time of the call.
        /// </summary>
        public IBnReplayInternal ItemFromCache( Object Index )
        {
            if( !IsTemporary )
                throw new InvalidOperationException("Call only valid for temporary collection.");

            // A snapshot of the keys allows them to be addressed by position.
            List<string> ItemKeys = new List<string>( Cache.Keys ) ;
            torneTec.BusNavigator.Automation.Internal.IBnReplay internalitem = null ;

            if( Index is int )
            {
                int i = ( int ) Index ;
                if( (i >= 0) && (i < ItemKeys.Count) )
                {
                    // The key is resolved first, so a position whose live replay has disappeared
                    // throws NullReferenceException rather than returning the stale wrapper.
                    internalitem = GetItemItem(ItemKeys[i]) ;
                    return Cache[ ItemKeys[i] ] ;
                }
            }
            else if( Index is string)
            {
                string name = Index as string ;
                foreach( string key in ItemKeys )
                {
                    // The current name is read from the live replay behind each key, and the first
                    // matching name wins. A key that no longer resolves ends the search with an
                    // exception.
                    internalitem = GetItemItem(key) ;
                    if( internalitem.Name == name )
                        return Cache[key] ;
                }
            }
            return null ;
        }

        /// <summary>
        /// Returns an IEmunerator Interface.
        /// </summary>
        /// <returns>An Instance of type <see cref="System.Collections.IEnumerator" /> for this collection.</returns>
        public IEnumerator GetEnumerator()
        {
            // Installs a fresh inner enumerator on the collection itself: Cache keys when
            // temporary, live replays otherwise.
            if( IsTemporary )
                InternalEnumerator = Cache.Keys.GetEnumerator() ;
            else
                InternalEnumerator = GetItem(Key).GetEnumerator() ;

            Reset();
            // The shallow copy keeps its own reference to the inner enumerator just installed
            // while sharing Cache, Parent and KeyAccess with the collection.
            return (IEnumerator)MemberwiseClone() ;
        }

        public torneTec.BusNavigator.Automation.Internal.IBnReplays GetItem(String Key)
        {
            // A key resolved with an empty argument array. A null result means the live collection
            // no longer exists, which surfaces as a NullReferenceException.
            torneTec.BusNavigator.Automation.Internal.IBnReplays localcollection = ( torneTec.BusNavigator.Automation.Internal.IBnReplays ) KeyAccess.GetItem( Key , new object[0] ) ;
            if( localcollection == null )
                throw new NullReferenceException("Object is not valid any more.");

            return localcollection ;
        }

        public torneTec.BusNavigator.Automation.Internal.IBnReplay GetItemItem(String Key)
        {
            // Same resolution for a single replay. Remove and ItemFromCache rely on this exception
            // to detect keys that no longer resolve.
            torneTec.BusNavigator.Automation.Internal.IBnReplay localitem = ( torneTec.BusNavigator.Automation.Internal.IBnReplay ) KeyAccess.GetItem( Key , new object[0] ) ;
            if( localitem == null )
                throw new NullReferenceException("Object is not valid any more.");

            return localitem ;
        }

        public string GetKey( object Item )
        {
            // The key returned here identifies both the collection and its replays in Cache and in
            // every live lookup.
            return KeyAccess.GetSerializationInfo( Item ) ;
        }

        public void Reset()
        {
            // Has no effect before GetEnumerator has run.
            if( InternalEnumerator != null )
                InternalEnumerator.Reset();
        }

        public bool MoveNext()
        {
            // Reports no elements until GetEnumerator has installed an inner enumerator.
            if( InternalEnumerator == null )
                return false;

            return InternalEnumerator.MoveNext() ;
        }

        /// <summary>
        /// Internal only: Add an existing replay to a temporary <code>BnReplays</code> object.
        /// </summary>
        /// <param name="Item">Existing replay</param>
        /// <param name="key">Key of the item</param>
        public void AddExistingItem( IBnReplayInternal Item , string key )
        {
            if( !IsTemporary )
                throw new InvalidOperationException("Call only valid for temporary collection.");

            // Reusing a key overwrites the stored wrapper rather than throwing as Dictionary.Add
            // would.
            if ( Cache.ContainsKey( key ) )
                Cache[key] = Item ;
            else
                Cache.Add(key, Item);
        }

        /// <summary>
        /// Add a Replay.
        /// </summary>
        /// <param name="BusType">Type of the bus</param>
        /// <returns>Instance of <code>BnReplay</code></returns>
        public IBnReplayInternal Add( BusType BusType )
        {
            if( IsTemporary )
                throw new InvalidOperationException("Can not add to temporary collection.") ;
            // The initial CAN value is overwritten by every case that does not throw.
            ProtocolType protocolType = ProtocolType.CAN;

            // btCAN maps to CAN, btFlexRay to FlexRay and btLIN to LIN. Any other BusType is
            // rejected before the live collection is touched.
            switch (BusType)
            {
                case BusType.btCAN:
                    protocolType = ProtocolType.CAN;
                    break;

                case BusType.btFlexRay:
                    protocolType = ProtocolType.FlexRay;
                    break;

                case BusType.btLIN:
                    protocolType = ProtocolType.LIN;
                    break;

                default:
                    throw new ArgumentException("Unsupported bus type.");

            }
            // The live collection is resolved again by key and asked to create a replay for the
            // chosen protocol; a null result means no replay was created.
            torneTec.BusNavigator.Automation.Internal.IBnReplay localitem = GetItem(Key).Add( protocolType ) ;
            
            // Count only decides the message: if the collection is still empty the first add
            // failed, otherwise another replay could not be added.
            if( localitem == null )
                if( Count == 0 )
                    throw new InvalidOperationException("Can not add item.") ;
                else
                    throw new InvalidOperationException("Can not add another item.") ;
                 
           // The new replay must yield a key before it can be wrapped and cached. Without one the
           // add is reported as an error.
           string localkey = GetKey( localitem ) ;
            if( localkey == null )
                throw new InvalidOperationException("Can not add item, internal error.") ;
            
            // CreateItem also sets the wrapper's BusType from the replay's protocol.
            if( !Cache.ContainsKey( localkey ) )
                Cache.Add( localkey , CreateItem( Parent , localitem ) ) ;
                       
            return Cache[localkey];
        }        

        /// <summary>
        /// Add a Replay.
        /// </summary>
        /// <param name="BusType">Type of the bus</param>
        /// <param name="Name">Name of new replay </param>
        /// <returns>Instance of <code>BnReplay</code></returns>
        public IBnReplayInternal Add(BusType BusType, string Name)
        {
            if( IsTemporary )
                throw new InvalidOperationException("Can not add to temporary collection.");
            
            // Delegates to Add(BusType), so an unsupported bus type throws before any name is
            // applied.
            IBnReplayInternal localItem = Add(BusType) ;
            // A null or empty name leaves the replay with whatever name it was created with.
            if( (localItem != null) && ( Name != "" && Name != null ) )
                localItem.Name = Name ;

            return localItem ;
        }

        /// <summary>
        /// Remove a replay.
        /// </summary>
        /// <param name="Item">Instance of <code>BnReplay</code></param>
        public void Remove( object Item )
        {
            if( IsTemporary )
                throw new InvalidOperationException("Can not remove from temporary collection.");
            if( Item == null )
                return ;

            // The item must be a BnReplay, whose Key identifies the live replay to remove.
            string localkey = ( Item as BnReplay ).Key ;

            // Throws NullReferenceException if the key no longer resolves to a live replay.
            torneTec.BusNavigator.Automation.Internal.IBnReplay localitem = GetItemItem( localkey ) ;

            // Only the live replay is removed here; Cache keeps its entry under this key until
            // Clear runs or the key is reused.
            GetItem(Key).Remove( localitem ) ;
        }

        /// <summary>
        /// Clear.
        /// </summary>
        public void Clear()
        {
            // Temporary collections ask each wrapper to remove itself. The wrappers are copied
            // into a list first so no Remove call runs while the Cache keys are being enumerated.
            if( IsTemporary )
            {
                List<BnReplay> replays = new List<BnReplay>() ;
                foreach( BnReplay replay in this )
                    replays.Add( replay );
                foreach( BnReplay replay in replays )
                    replay.Remove();
            }
            
            // Cache is emptied for both kinds of collection.
            Cache.Clear() ;
            
            // Only a keyed collection clears the live collection, which is resolved again by key.
            if( !IsTemporary )
               GetItem(Key).Clear() ;
        }

        #endregion

        #region Cunstructor
        /// <summary>
        /// Creates the collection wrapper.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="childCollection">The internal collection, or <c>null</c> for a temporary collection.</param>
        /// <param name="keyAccess">The serialization service.</param>
        public BnReplays( Object parent , torneTec.BusNavigator.Automation.Internal.IBnReplays childCollection , IBusAccessManager keyAccess )
        {
            Parent = parent ;
            // KeyAccess must already be set when GetKey is called below.
            KeyAccess = keyAccess ;
            _cache = new Dictionary<string,IBnReplayInternal>() ;
            
            // Passing null creates a temporary collection that is filled only through
            // AddExistingItem.
            if( childCollection == null )
                Key = null ;
            else
                Key = GetKey( childCollection ) ;

        }

        public  IBnReplayInternal CreateItem( object parent , torneTec.BusNavigator.Automation.Internal.IBnReplay internalItem)
        {
            // BusType is assigned after construction, so the wrapper is returned only once its bus
            // type is set.
            BnReplay replay = new BnReplay(parent , internalItem , this , KeyAccess );
            // This mapping is not the inverse of Add: both CAN and J1939 replays become btCAN, so
            // a J1939 replay reads back with the same bus type as a CAN replay.
            switch (internalItem.ProtocolType)
            {
                case ProtocolType.CAN:
                case ProtocolType.J1939:
                    replay.BusType = BusType.btCAN;
                    break;

                case ProtocolType.LIN:
                    replay.BusType = BusType.btLIN;
                    break;

                case ProtocolType.FlexRay:
                    replay.BusType = BusType.btFlexRay;
                    break;

                // A replay with any other protocol cannot be wrapped. The exception surfaces from
                // ItemInternal, Current or Add when such a replay is reached.
                default:
                    throw new ArgumentOutOfRangeException();

            }
            return replay ;
        }

        #endregion

        #region Automation members

        /// <summary>
        /// Each explicit IBnReplays member below hands its call to this dispatcher. It passes the
        /// IBnReplaysInternal type, the member name, the argument values, the parameter types and a
        /// signature string, then casts the result.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        object IBnReplays.Parent
        {
            get
            {
                return dispatcher.PropertyGet(this, typeof(IBnReplaysInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        int IBnReplays.Count
        {
            get
            {
                return (int)dispatcher.PropertyGet(this, typeof(IBnReplaysInternal), "Count", typeof(int), "get_Count");
            }
        }

        bool IBnReplays.Contains(object Index)
        {
            return (bool)dispatcher.Method(this, typeof(IBnReplaysInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }

        IBnReplay IBnReplays.Item(object Index)
        {
            return (IBnReplay)dispatcher.Method(this, typeof(IBnReplaysInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        IEnumerator IBnReplays.GetEnumerator()
        {
            return (IEnumerator)dispatcher.Method(this, typeof(IBnReplaysInternal), "GetEnumerator", new object[] { }, new Type[] { }, "GetEnumerator()");
        }

        /// <summary>
        /// The parameter type list names both BusType and string, which identifies the two-argument
        /// Add overload rather than Add(BusType).
        /// </summary>
        IBnReplay IBnReplays.Add(BusType BusType, string Name)
        {
            return (IBnReplay)dispatcher.Method(this, typeof(IBnReplaysInternal), "Add", new object[] { BusType, Name }, new Type[] { typeof(BusType), typeof(string) }, "Add( BusType ,  String )");
        }

        void IBnReplays.Clear()
        {
            dispatcher.MethodVoid(this, typeof(IBnReplaysInternal), "Clear", new object[] { }, new Type[] { }, "Clear()");
        }

        #endregion
    }
}
