/*
 * Process-wide static registry mapping string ids to objects; every caller shares one dictionary
 * until ClearAll empties it.
 */
using System.Collections.Generic;

namespace torneTec.BusNavigator.Automation.Util
{
    public class AutomationDatabase
    {
        static readonly Dictionary<string, object> db = new Dictionary<string,object>();

        public static void ClearAll()
        {
            db.Clear();
        }

        /// <summary>
        /// Unknown ids give null instead of an exception.
        /// </summary>
        public static object GetItem(string id)
        {
            if (!db.ContainsKey(id))
            {
                return null;
            }
            return db[id];
        }

        /// <summary>
        /// A duplicate id keeps the first item and silently drops the new one, yet the id is still
        /// returned as if registered.
        /// </summary>
        public static string Register(object item, string id)
        {
            if (!db.ContainsKey(id))
            {
                db.Add(id, item);
            }
            return id;
        }
    }
}
