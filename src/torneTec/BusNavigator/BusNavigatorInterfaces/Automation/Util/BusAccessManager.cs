using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util
{
	/// <summary>
	/// BusNavigator Identity Service: Uses a database to register
	/// known items and map an identifier string to the item.
	/// </summary>
    public class BusAccessManager : IBusAccessManager
    {
		#region Fields

        // Identifier - Item
        readonly Dictionary<string, object> db = new Dictionary<string, object>();
		#endregion

		#region Construction
        #endregion

		#region Methods

		/// <summary>
		/// Used when the BN application is closed to invalidate all
		/// items, so not interface calls are allowed anymore.
		/// </summary>
        public void InvalidateAll()
        {
            // Only flags the items, and the entries stay in db. The next GetItem or
            // GetSerializationInfo for each item removes its entry. Every stored value must
            // implement IIdentity.
            foreach (var item in db.Values)
            {
                (item as IIdentity).IsValid = false;
            }
        }
       
		/// <summary>
		///  Returns the serilization of the given item.
		/// </summary>
        public string GetSerializationInfo(object item)
        {
            // The item's ID serves both as the db key and as the returned key, so the item must
            // implement IIdentity.
            var identity = (item as IIdentity);

            // Stays null for an invalid item. An invalid item gets no key, and its entry is
            // dropped if it was registered.
            string key = null;

            // 1. The given item is in the db
            if (db.ContainsKey(identity.ID))
            {             
                //the item is valid, fine
                if (identity.IsValid)
                {
                    key = identity.ID;
                }
                //should never happen...
                else
                {
                    // Dropping the entry makes later GetItem calls with the old key return null
                    // through step 1.
                    db.Remove(identity.ID);
                }
            }
            
            // 2. The item is not in the db but valid: register it
            else if (identity.IsValid)
            {
                // Registration happens on first request, so GetItem finds an item only after its
                // key has been asked for once.
                db.Add(identity.ID, item);                
                key = identity.ID;
            }

            return key;
        }
		
		/// <summary>
		/// Returns the item that belongs to the given serilization string.
		/// </summary>
        public object GetItem(string serializationInfo)
        {
            // 1. Check if the db contains the key: if not return null
            if (db.ContainsKey(serializationInfo) == false)
                return null;

            // 2. Get item
            object item = db[serializationInfo];

            // Entries are removed lazily here. An item flagged invalid, for example by
            // InvalidateAll, is dropped on its first lookup, and later lookups return null from
            // step 1.
            IIdentity identity = item as IIdentity;
            // 3. Check for consistence
            if (identity.IsValid == false)
            {
                // remove from db
                db.Remove(identity.ID);

                // return null
                return null;
            }

            // 4. All fine, return item
            return item;
        }

	// not implemented methods
	public object GetItem(string serializationInfo, params object[] priviledged)
	{
	    // The extra arguments are ignored, so this behaves exactly like the single-argument
	    // overload.
	    return GetItem(serializationInfo);
	}

	public object GetItem(object root, string serializationInfo)
	{
	    throw new NotImplementedException(); 
	}

	public string CreateConnectionString(IBnVariable variable)
	{
	    throw new NotImplementedException(); 
	}

	public string CreateConnectionString(string platformName, string trcPath)
	{
	    throw new NotImplementedException(); 
	}

	public IDataObject CreateClipBoardObject()
	{
	    throw new NotImplementedException(); 
	}

	public void SetAccessors<T>(IDataObject container, IEnumerable<T> items)
	{
	    throw new NotImplementedException(); 
	}

	public IItemAccessor GetAccessor(object item)
	{
	    throw new NotImplementedException(); 
	}

	public IItemAccessor GetAccessor(string key)
	{
	    throw new NotImplementedException(); 
	}

	public void SetMessageAccessors(IDataObject container, IEnumerable<IBnMessage> items)
	{
	    throw new NotImplementedException(); 
	}

	public void SetSignalAccessors(IDataObject container, IEnumerable<IBnPhysicalSignal> items)
	{
	    throw new NotImplementedException(); 
	}

	public void SetGatewayAccessors(IDataObject container, IEnumerable<IBnGateway> items)
	{
	    throw new NotImplementedException(); 
	}

	public void SetCommunicationMatrixAccessors(IDataObject container, IEnumerable<IBnCommunicationMatrix> items)
	{
	    throw new NotImplementedException(); 
	}

	public IEnumerable<IItemAccessor> GetAccessors<T>(IDataObject container)
	{
	    throw new NotImplementedException(); 
	}

	public IBnNode GetNode(object o)
	{
	    throw new NotImplementedException();
	}

	public IBnNode RootNode
	{
	    get { throw new NotImplementedException(); }
	}


		#endregion

    }
}
