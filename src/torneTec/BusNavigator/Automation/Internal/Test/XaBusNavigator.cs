/*
 * Acts as the top-level object holding a configuration collection built from a count, with a
 * per-instance GUID string as its ID and validity set on construction.
 */
using System;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class XaBusNavigator : IBusNavigator, IIdentity
    {
        private readonly string _id = Guid.NewGuid().ToString();

        public XaBusNavigator(int count)
        {
            IsValid = true;
            Configurations = new XaBusNavigatorConfigurations(count);
        }

        #region Implementation of IIdentity

        public string ID
        {
            get { return _id; }
        }
        
        public bool IsValid { get; set; }

        #endregion

        #region Implementation of IBusNavigator

        public IBusConfigurations Configurations { get; private set; }

        public static IBusNavigator CreateExample()
        {
            // Returns the smallest ready instance: a navigator whose configuration collection is
            // created with a count of 1.
            return new XaBusNavigator(1);
        }

        #endregion
    }
}
