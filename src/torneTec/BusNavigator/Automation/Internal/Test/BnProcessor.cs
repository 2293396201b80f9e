/*
 * Represents a named processor whose hardware collection is built at construction from the given
 * count, with the processor itself as that collection's parent. Name and Hardwares are fixed after
 * construction through private setters, while the platform name, parent, validity and unique
 * identifier stay writable.
 */
using System;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnProcessor : IBnProcessor, IBnNamedObject, IBnObject, IIdentity
    {
        private readonly string _id = Guid.NewGuid().ToString();

        public BnProcessor(object parent, string name, int count)
        {
            Parent = parent;
            IsValid = true;

            Name = name;
            // Passing this rather than parent makes the processor, not its own parent, the owner
            // of the hardware entries.
            Hardwares = new BnHardwares(this, count);
        }

        #region Implementation of IBnNamedObject

        public string Name { get; private set; }

        #endregion

        #region Implementation of IBnProcessor

        public string PlatformName { get; set; }

        #endregion

        #region Implementation of IBnObject

        public object Parent { get; set; }

        #endregion
        public bool IsMaster
        {
            get { throw new NotImplementedException(); }
        }

        public IBnHardwares Hardwares { get; private set; }

        #region Implementation of IIdentity

        public string ID
        {
            get { return _id; }
        }

        public bool IsValid { get; set; }

        #endregion

        #region Implementation of IBnUniqueObject

        public string UniqueObjectIdentifier { get; set; }

        #endregion
    }
}
