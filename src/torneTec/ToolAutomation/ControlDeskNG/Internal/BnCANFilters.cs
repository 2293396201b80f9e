/*
 * Presents a BusNavigator collection of monitoring filters as a COM-visible collection of
 * BnCANFilter wrappers. The wrapped collection is not held directly. Only its serialization key is
 * stored, and each live operation resolves it again through KeyAccess in GetItem, which throws
 * once the key no longer resolves. A null key marks a temporary collection whose content lives
 * only in Cache and is filled through AddExistingItem. Keyed collections create wrappers on demand
 * and keep them in Cache by item key, so repeated lookups return the same wrapper. The explicit
 * IBnCANFilters members pass their calls to an automation dispatcher, and enumeration runs on a
 * shallow copy made by GetEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using GalviTia.Automation.Util;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using System.Linq;
using System.Diagnostics.Contracts;
using torneTec.BusNavigator.Automation;
using torneTec.ToolAutomation.ControlDeskNG;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    /// <summary>
    /// Implements the interface <see cref="torneTec.ToolAutomation.ControlDeskNG.IBnCANFilters"/> to provide access
    /// to the object BnCANFilters.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(torneTec.ToolAutomation.ControlDeskNG.IBnCANFilters))]
    public class BnCANFilters : IBnCANFilters, IEnumerable, IEnumerator, IBnCollectionClearRemoveInternal, IBnCANFiltersInternal
    {
        #region Private members

        /// <summary>
        /// Owner object handed to every wrapper that CreateItem builds; it is stored and returned
        /// exactly as given.
        /// </summary>
        private object _parent;
        /// <summary>
        /// Protocol passed to the live collection's Add when a new filter is created. It is set
        /// only through the internal setter, so it keeps the enum's default value unless it is
        /// assigned after construction.
        /// </summary>
        private ProtocolType _protocoltype;
        /// <summary>
        /// Serialization key of the wrapped live collection; null means the collection is
        /// temporary.
        /// </summary>
        private string _key;
        /// <summary>
        /// Wrappers indexed by the serialization key of the item each one wraps. It is created
        /// empty in the constructor and shared by reference with every enumerator copy that
        /// GetEnumerator returns.
        /// </summary>
        private IDictionary<string, IBnCANFilterInternal> _cache;
        /// <summary>
        /// Walks the Cache keys for a temporary collection or the live filter items for a keyed
        /// one. It is replaced on each GetEnumerator call.
        /// </summary>
        private IEnumerator _internalenumerator;
        /// <summary>
        /// Turns keys into live objects and live objects into keys; every lookup in this class goes
        /// through it.
        /// </summary>
        private IBusAccessManager _keyaccess;

        #endregion

        #region Automation members

        /// <summary>
        /// Each explicit IBnCANFilters member below hands its call to this dispatcher. It passes
        /// the IBnCANFiltersInternal type, the member name, the argument values, the parameter
        /// types and a signature string, then casts the object it gets back.
        /// </summary>
        private IAutomationDispatcher dispatcher = new AutomationDispatcher();

        object IBnCANFilters.Parent
        {
            get
            {
                return dispatcher.PropertyGet(this, typeof(IBnCANFiltersInternal), "Parent", typeof(object), "get_Parent");
            }
        }

        int IBnCANFilters.Count
        {
            get
            {
                return (int)dispatcher.PropertyGet(this, typeof(IBnCANFiltersInternal), "Count", typeof(int), "get_Count");
            }
        }

        bool IBnCANFilters.Contains(object Index)
        {
            return (bool)dispatcher.Method(this, typeof(IBnCANFiltersInternal), "Contains", new object[] { Index }, new Type[] { typeof(object) }, "Contains( object )");
        }

        IBnCANFilter IBnCANFilters.Item(object Index)
        {
            return (IBnCANFilter)dispatcher.Method(this, typeof(IBnCANFiltersInternal), "Item", new object[] { Index }, new Type[] { typeof(object) }, "Item( object )");
        }

        IEnumerator IBnCANFilters.GetEnumerator()
        {
            return (IEnumerator)dispatcher.Method(this, typeof(IBnCANFiltersInternal), "GetEnumerator", new object[] { }, new Type[] { }, "GetEnumerator()");
        }

        /// <summary>
        /// The COM-side Add takes only a name. The single string parameter type selects the
        /// Add(string) overload rather than the parameterless Add.
        /// </summary>
        IBnCANFilter IBnCANFilters.Add(string Name)
        {
            return (IBnCANFilter)dispatcher.Method(this, typeof(IBnCANFiltersInternal), "Add", new object[] { Name }, new Type[] { typeof(string) }, "Add( String )");
        }

        void IBnCANFilters.Clear()
        {
            dispatcher.MethodVoid(this, typeof(IBnCANFiltersInternal), "Clear", new object[] { }, new Type[] { }, "Clear()");
        }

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
        /// Internal only.
        /// </summary>
        [Browsable(true)]
        [Description("Internal only.")]
        [Category("XmlDocSummary")]
        public ProtocolType ProtocolType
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
                // A keyed collection resolves its live collection on every read. The count
                // therefore reflects adds and removes made outside this wrapper, and reading it
                // throws once the key no longer resolves.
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
        public IDictionary<string, IBnCANFilterInternal> Cache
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
                // This stays null until GetEnumerator has run, so Current on a wrapper that was
                // never enumerated yields null.
                if( InternalEnumerator == null )
                    return null;
               
                // In a temporary collection the inner enumerator walks Cache keys, so its current
                // value indexes Cache directly.
                if( IsTemporary )
                    return Cache[ ( string ) InternalEnumerator.Current ];
                else
                {
                    IBnMonitoringFilter localitem = ( IBnMonitoringFilter ) InternalEnumerator.Current;
                    string localkey = GetKey(localitem);
                    // A null item, or an item for which KeyAccess returns no key, gives null
                    // instead of a wrapper.
                    if( localitem == null )
                        return null;

                    if( localkey == null )
                        return null;

                    // Wrappers are created lazily and kept. Enumerating twice therefore yields the
                    // same wrapper objects for the same live filters.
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
                // Key comes from the constructor's childCollection argument and is null when none
                // was given.
                return null == Key ;
            }
        }
        
        /// <summary>
        /// Returns if a BnCANFilter object for the given index or name is present in the collection.
        /// </summary>
        /// <param name="Index"></param>
        /// <returns><c>true</c> if present , otherwise <c>false</c></returns>
        public bool Contains(object Index)
        {
            // This goes through Item, so for a keyed collection it may create and cache a wrapper
            // as a side effect. An index of any type other than int or string gives false.
            return null != Item(Index) ;
        }
        
        /// <summary>
        /// Internal only: Get BnCANFilter object. <paramref name="Index"/> can be int or string .
        /// Look in collection if a <code> BnCANFilter</code> with the <paramref name="Index"/>
        /// is present. If no wrapper exists yet, create a new one.
        /// </summary>
        /// <param name="Index"> Position or name</param>
        /// <returns> <code> BnCANFilter</code></returns>
        public IBnCANFilterInternal ItemInternal(Object Index)
        {
            // A temporary collection has no live collection to search, so the lookup is done only
            // among the cached wrappers.
            if( IsTemporary )
                return ItemFromCache( Index ) ;
           
            IBnMonitoringFilter internalitem = null ;
            IBnMonitoringFilters internalcollection = GetItem(Key) ;

            if( Index is int )
            {
                int i = ( int) Index ;
                // Integer indexes are zero-based and must be below the live count. With three
                // filters, index 3 or -1 finds nothing and the method returns null.
                if( (i >= 0) && (i < internalcollection.Count) )
                    internalitem = internalcollection.Item( i ) ;
            }
            else if( Index is string )
            {
                string name = Index as string ;
                // Name lookup is a linear, case-sensitive ordinal comparison that stops at the
                // first match. When names are duplicated, only the first filter with that name can
                // be reached by name.
                foreach( IBnMonitoringFilter item in internalcollection )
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

            // The wrapper is keyed by the item's serialization key, not by the index. Looking an
            // item up by position and by name therefore returns the same cached object.
            if( !Cache.ContainsKey(localkey) )
                Cache.Add( localkey , CreateItem( Parent , internalitem ) ) ;
           
            return Cache[localkey];
        }

        /// <summary>
        /// Public Methode legacy compatibility: Get BnCANFilter object. <paramref name="Index"/> can be int or string .
        /// </summary>
        /// <param name="Index"></param>
        /// <returns> <code> BnCANFilter</code></returns>
        public IBnCANFilterInternal Item( Object Index )
        {
            // Returns exactly what ItemInternal returns for the same index.
            return ItemInternal( Index ) ;
            
        }

        /// <summary>
        /// Looks up the cached wrappers of a temporary collection by position or by name. A
        /// position follows the order of Cache.Keys at the time of the call.
        /// </summary>
        public IBnCANFilterInternal ItemFromCache( Object Index )
        {
            if( !IsTemporary )
                throw new InvalidOperationException("Call only valid for temporary collection.");

           
            // The keys are copied into a list so that they can be addressed by position.
            List<string> ItemKeys = new List<string>( Cache.Keys ) ;
            IBnMonitoringFilter internalitem = null ;

            if( Index is int )
            {
                int i = ( int ) Index ;
                if( (i >= 0) && (i < ItemKeys.Count) )
                {
                    // Resolving the key throws NullReferenceException when the underlying filter
                    // is gone, so a wrapper for a vanished filter is not returned by position.
                    internalitem = GetItemItem(ItemKeys[i]) ;
                    return Cache[ ItemKeys[i] ] ;
                }
            }
            else if( Index is string)
            {
                string name = Index as string ;
                foreach( string key in ItemKeys )
                {
                    // Each key is resolved to its live filter so the current name can be read. The
                    // first matching name wins, and a key that no longer resolves stops the search
                    // with an exception.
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
            // The inner enumerator walks keys for a temporary collection and live filter items
            // otherwise; Current interprets its value to match.
            if( IsTemporary )
                InternalEnumerator = Cache.Keys.GetEnumerator() ;
            else
                InternalEnumerator = GetItem(Key).GetEnumerator() ;
            
            Reset();
            // A shallow copy is returned. The caller's enumerator keeps this inner enumerator
            // reference while sharing Cache, Parent and KeyAccess with the collection. A later
            // GetEnumerator call replaces the field on the collection but not in copies handed out
            // earlier.
            return (IEnumerator)MemberwiseClone() ;
       }

       public IBnCANFilterInternal CreateItem( object parent , IBnMonitoringFilter internalItem )
       {
           // Each wrapper receives the owner, the live filter, this collection and the key
           // service.
           return new BnCANFilter( parent , internalItem , this ,KeyAccess ) ;
       }

       public IBnMonitoringFilters GetItem(String Key)
       {
            // Keys are resolved with an empty argument array. A null result means the object
            // behind the key is gone, which is reported as a NullReferenceException.
            IBnMonitoringFilters localcollection = ( IBnMonitoringFilters ) KeyAccess.GetItem( Key , new object[0] ) ;
            if( localcollection == null )
                throw new NullReferenceException("Object is not valid any more.");

            return localcollection ;
       }
       public IBnMonitoringFilter GetItemItem(String Key)
       {
            // Resolves a single filter the same way GetItem resolves the collection. Remove and
            // ItemFromCache depend on the exception raised for keys that no longer resolve.
            IBnMonitoringFilter localitem = ( IBnMonitoringFilter ) KeyAccess.GetItem( Key , new object[0] ) ;
            if( localitem == null )
                throw new NullReferenceException("Object is not valid any more.");

            return localitem ;
       }

       public string GetKey( object Item )
       {
            // The returned string is the key that Cache and every live lookup use, so a wrapper is
            // reused only while KeyAccess returns the same key for the same object.
            return KeyAccess.GetSerializationInfo( Item ) ;
       }

       public void Reset()
        {
            // Does nothing before the first GetEnumerator call.
            if( InternalEnumerator != null )
                InternalEnumerator.Reset();
        }

        public bool MoveNext()
        {
            // Before GetEnumerator has run, the wrapper reports that there are no elements.
            if( InternalEnumerator == null )
                return false;
        
            return InternalEnumerator.MoveNext() ;
        }

        #endregion

        #region Cunstructor
        /// <summary>
        /// Creates the collection wrapper.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="childCollection">The internal collection, or <c>null</c> for a temporary collection.</param>
        /// <param name="keyAccess">The serialization service.</param>
        public BnCANFilters( Object parent , IBnMonitoringFilters childCollection , IBusAccessManager keyAccess )
        {
            Parent = parent ;
            // KeyAccess has to be assigned before GetKey runs below, because GetKey goes through
            // it.
            KeyAccess = keyAccess ;
            _cache = new Dictionary<string,IBnCANFilterInternal>() ;
            
            // A null childCollection produces a temporary collection whose contents come only from
            // AddExistingItem.
            if( childCollection == null )
                Key = null ;
            else
                Key = GetKey( childCollection ) ;

        }

        #endregion

        #region internal methodes for collectin handling
        
        /// <summary>
        /// Internal only: Add an existing <code>BnCANFilter</code> to a temporary <code>BnCANFilters</code> object.
        /// </summary>
        /// <param name="Item">Existing <code>BnCANFilter</code></param>
        /// <param name="key">Key of the item</param>
        public void AddExistingItem( IBnCANFilterInternal Item , string key )
        {
            if( !IsTemporary )
                throw new InvalidOperationException("Call only valid for temporary collection.");
            
            // A duplicate key replaces the existing wrapper instead of throwing as Dictionary.Add
            // would.
            if ( Cache.ContainsKey( key ) )
                Cache[key] = Item ;
            else
                Cache.Add(key, Item);
        }

        /// <summary>
        /// Add a filter using default configuration.
        /// </summary>
        /// <returns>Instance of <code> BnCANFilter</code></returns>
        public IBnCANFilterInternal Add()
        {
            if( IsTemporary )
                throw new InvalidOperationException("Can not add to temporary collection.");
            
            // The live collection creates the filter with this wrapper's ProtocolType; a null
            // result means it did not create one.
            IBnMonitoringFilter localitem = GetItem(Key).Add( ProtocolType ) ;
           
            // Count is read only to choose the message. With no filters present the very first add
            // failed; otherwise another filter could not be added.
            if( localitem == null )
                if( Count == 0 )
                    throw new InvalidOperationException("Can not add item.") ;
                else
                    throw new InvalidOperationException("Can not add another item.") ;
                 
           // The new filter needs a key before it can be cached. Without one the add is reported
           // as an error even though the live collection returned an item.
           string localkey = GetKey( localitem ) ;
            if( localkey == null )
                throw new InvalidOperationException("Can not add item, internal error.") ;
            
            if( !Cache.ContainsKey( localkey ) )
                Cache.Add( localkey , CreateItem( Parent , localitem ) ) ;
                       
            return Cache[localkey];
        }        

        /// <summary>
        /// Add a filter using default configuration. Overload that sets also the name.
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public IBnCANFilterInternal Add( string Name )
        {
            if( IsTemporary )
                throw new InvalidOperationException("Can not add to temporary collection.");
            
            IBnCANFilterInternal localItem = Add() ;
            // The name is applied only when it is neither null nor empty; otherwise the filter
            // keeps the name it was created with.
            if( (localItem != null) && ( Name != "" && Name != null ) )
                localItem.Name = Name ;

            return localItem ;
        }

        /// <summary>
        /// Remove a BnCANFilter.
        /// </summary>
        /// <param name="Item">Instance of <code>BnCANFilter</code></param>
        public void Remove( object Item )
        {
            if( IsTemporary )
                throw new InvalidOperationException("Can not remove from temporary collection.");
            if( Item == null )
                return ;

            // The item must be a BnCANFilter, whose Key identifies the live filter. The cache
            // entry is dropped first, and the live filter is then resolved and removed from the
            // wrapped collection.
            string localkey = ( Item as BnCANFilter ).Key ;
            if( Cache.ContainsKey( localkey ) )
                Cache.Remove( localkey ) ;

            // Throws NullReferenceException if the key no longer resolves; by that point the cache
            // entry has already been removed.
            IBnMonitoringFilter localitem = GetItemItem( localkey ) ;

            GetItem(Key).Remove( localitem );
        }

        /// <summary>
        /// Internal only: Clear.
        /// </summary>
        public void Clear()
        {
            // A temporary collection is emptied by asking each wrapper to remove itself. The
            // wrappers are first copied into a list, so no Remove call runs while the Cache keys
            // are being enumerated.
            if( IsTemporary )
            {
                List<BnCANFilter> filters = new List<BnCANFilter>() ;
                foreach( BnCANFilter filter in this )
                    filters.Add( filter ) ;
                foreach( BnCANFilter filter in filters )
                    filter.Remove();
             }
             
            // Cache is cleared in both cases, so no wrapper remains reachable through this
            // collection.
            Cache.Clear() ;
             
            // A keyed collection also clears the live collection, which is resolved again by key.
            if( !IsTemporary )
               GetItem(Key).Clear() ;
        }

        #endregion
    }
}
