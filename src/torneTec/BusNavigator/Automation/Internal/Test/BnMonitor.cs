/*
 * Models a named monitor for one protocol type and keeps its parent, name, monitoring flag and
 * host monitoring options in memory. The protocol type and the options object are fixed at
 * construction through private setters, while the name and the monitoring state stay writable.
 * Saving monitoring data writes only the monitor's name to the given file, so the file holds no
 * captured bus data.
 */
using System;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnMonitor : IBnMonitor, IBnNamedObject, IBnObject, IIdentity
    {
        private readonly string _id = Guid.NewGuid().ToString();

        public BnMonitor(object parent, string name, ProtocolType protocolType)
        {
            IsValid = true;

            Parent = parent;
            Name = name;
            ProtocolType = protocolType;
            IsMonitoring = false;
            // Each monitor gets its own options instance, and the private setter means that
            // instance is never replaced afterwards.
            HostMonitoringOptions = new BnHostMonitoringOptions();
        }

        #region Implementation of IBnObject

        public object Parent { get; set; }

        #endregion

        #region Implementation of IBnMonitor

        public string Name { get; set; }

        public ProtocolType ProtocolType { get; private set; }

        public bool IsMonitoring { get; set; }

        public IBnHostMonitoringOptions HostMonitoringOptions { get; private set; }

        public void LoadMonitoringData(string LogFileFullPath, int SectionIndex)
        {
            System.IO.File.ReadAllText(LogFileFullPath);
        }

        public IMonitoringViewSettings MonitoringViewSettings
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void SaveMonitoringData(string LogFileFullPath)
        {
            // File.WriteAllText creates the file or replaces all of its content, so repeated saves
            // to one path keep only the latest name.
            System.IO.File.WriteAllText(LogFileFullPath, Name);
        }

        #endregion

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
