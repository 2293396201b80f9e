/*
 * Test double for a bus controller. The constructor builds logging, monitor, replay and filter
 * collections and passes each one this controller as its parent, together with the requested
 * count. All children except replays also get the bus type. Name, Parent, validity, those four
 * collections and the object identifier are plain settable state. ID is a GUID string fixed per
 * instance.
 */
using System;

using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnController : IBnController,IIdentity
    {
        /// <summary>
        /// Generated once per instance, so each controller gets its own ID independent of Name; ID
        /// returns it unchanged.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString();

        /// <summary>
        /// count and busType are only forwarded to the child collections; parent is stored as given
        /// and never inspected here.
        /// </summary>
        public BnController(object parent, string name, int count, BusType busType)
        {
            this.Parent = parent;
            this.Name = name;
            // Starts valid; nothing in this class clears IsValid, so only outside code can mark
            // the controller invalid.
            this.IsValid = true;

            // Each child receives this controller, not parent, as its owner, so reassigning Parent
            // later does not reach the children. Replays is the only child built without a bus
            // type.
            this.Loggings = new BnLoggings(this, count, busType);
            this.Monitors = new BnMonitors(this, count, busType);
            this.Replays = new BnReplays(this, count);
            this.Filters = new BnMonitoringFilters(this, count, busType);
        }

        #region IBnController
        public string Name { get; set; }

        public string Identifier
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool Enabled
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool VariationEnabled
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Holds whatever object the constructor received; it is not passed on to the child
        /// collections.
        /// </summary>
        public object Parent { get; set; }

        public IBnLoggings Loggings
        {
            get;
            set;
        }

        public string LastCreated
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public IBnMonitors Monitors
        {
            get;
            set;
        }

        public IBnReplays Replays
        {
            get;
            set;
        }

        public int UniqueID
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public IBnControllerVariableInfo VariableInfo
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public IBnCommunicationMatrix ActiveCommunicationMatrix
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public IBnCommunicationMatrices CommunicationMatrices
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public IBnMonitoringFilters Filters
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only view of the GUID string captured when the instance was created.
        /// </summary>
        public string ID
        {
            get { return this._id; }
        }

        public bool IsValid { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        public string UniqueObjectIdentifier { get; set; }
        #endregion
    }
}
