/*
 * Holds one logger's settings as plain properties and gives the object an identity. The
 * constructor marks it valid, not running and disabled, and attaches a new host logging options
 * object. ID is a GUID string created once per instance that never changes.
 */
namespace torneTec.BusNavigator.Automation.Internal.Test
{
    using System;

    using BusNavigatorInterfaces.Automation.Util;

    public class BnLogging : IBnLogging, IIdentity
    {
        private readonly string _id = Guid.NewGuid().ToString();

        public BnLogging(object parent, string name, ProtocolType protocolType)
        {
            this.IsValid = true;
            this.Parent = parent;
            this.Name = name;
            this.ProtocolType = protocolType;
            this.IsLoggingRunning = false;
            this.Enabled = false;
            this.HostLoggingOptions = new BnHostLoggingOptions();
        }

        #region IBnLogging Members

        public object Parent { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// ProtocolType and HostLoggingOptions can only be set from inside the class, so both keep
        /// the values the constructor gave them.
        /// </summary>
        public ProtocolType ProtocolType { get; private set; }

        public bool IsLoggingRunning { get; set; }

        public bool Enabled { get; set; }

        public IBnHostLoggingOptions HostLoggingOptions { get; private set; }

        #endregion

        #region IIdentity Members

        public string ID
        {
            get
            {
                return this._id;
            }
        }

        public bool IsValid { get; set; }

        public string UniqueObjectIdentifier { get; set; }

        #endregion
    }
}
