/*
 * Holds host logging settings as plain properties, giving each instance its own GUID string as ID
 * and marking it valid on construction. The constructor sets non-continuous logging, a duration of
 * 100, a preset CSV target path and overwrite enabled, so a new object can be used without further
 * setup.
 */
using System;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnHostLoggingOptions : IBnHostLoggingOptions, IIdentity
    {
        /// <summary>
        /// Created once per instance and never reassigned, so ID stays the same for the object's
        /// lifetime but differs between instances.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString();

        public BnHostLoggingOptions()
        {
            IsValid = true;

            ContinousLogging = false;
            Duration = 100;
            LogFileFullPath = @"d:\temp\test.csv";
            OverwriteEnabled = true;
        }

        #region Implementation of IBnLoggingOptions

        public bool ContinousLogging { get; set; }

        public double Duration { get; set; }

        #endregion

        #region Implementation of IBnObject

        public object Parent
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region Implementation of IBnHostLoggingOptions

        public string LogFileFullPath { get; set; }

        public bool OverwriteEnabled { get; set; }

        #endregion

        #region Implementation of IIdentity

        public string ID
        {
            get { return _id; }
        }
        
        public bool IsValid { get; set; }

        #endregion
    }
}
