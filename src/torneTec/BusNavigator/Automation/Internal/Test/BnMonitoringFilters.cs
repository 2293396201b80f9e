/*
 * Keeps an in-memory list of monitoring filters that callers can count, enumerate, index, add to,
 * remove from and clear. The constructor fills the list from a count and any number of bus types.
 * The protocol-based Add maps a protocol onto a bus type before it appends one more filter.
 * Removing a filter also clears its validity flag, so code that still holds the object can see
 * through IIdentity that it has left the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{

    public class BnMonitoringFilters : IBnMonitoringFilters, IIdentity
    {
        private readonly string _id = Guid.NewGuid().ToString();
        private readonly List<IBnMonitoringFilter> filters = new List<IBnMonitoringFilter>();

        public BnMonitoringFilters(object parent, int count, params BusType[] busTypes)
        {
            Parent = parent;
            IsValid = true;

            // Creates count filters for each bus type in turn. With count 2 and busTypes {CAN,
            // LIN}, the list holds Filter_0 and Filter_1 for CAN, then Filter_0 and Filter_1 for
            // LIN. With no bus types or a count of 0, the list stays empty.
            foreach (BusType busType in busTypes)
            for (int i = 0; i < count; i++)
            {
                filters.Add(new BnMonitoringFilter(parent, "Filter_" + i, count, busType));
            }
        }


        public void InternalRemove(IBnMonitoringFilter Filter)
        {
            throw new NotImplementedException();
        }

        [Description("")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public int Count
        {
            get { return filters.Count; }
        }

        #region Implementation of IBnObject

        [Browsable(true)]
        [Description("")]
        [Category("XmlDocSummary")]
        public object Parent { get; set; }

        #endregion

        #region Implementation of IBnMonitoringFilters

        public void Clear()
        {
            filters.Clear();
        }

        #endregion

        #region Implementation of IBnCollection

        public System.Collections.IEnumerator GetEnumerator()
        {
            return filters.GetEnumerator();
        }

        #endregion

        #region Implementation of IBnCollectionService

        public IBnMonitoringFilter Item(object Index)
        {
            // Index must be a boxed int, or the cast throws InvalidCastException; a value outside
            // 0..Count-1 throws ArgumentOutOfRangeException from the list.
            return filters[(int)Index];
        }
        #endregion

        public void Remove(IBnMonitoringFilter MonitoringFilter)
        {
            // A filter that was not in the list is still marked invalid, because List.Remove only
            // returns false; a null argument throws at the IIdentity cast.
            filters.Remove(MonitoringFilter);
            (MonitoringFilter as IIdentity).IsValid = false;
        }

        public IBnMonitoringFilter Add(torneTec.BusNavigator.Automation.ProtocolType protocolType)
        {
            // J1939 and J1587 share the CAN bus type. Any protocol not listed throws before a
            // filter is created, so the list stays unchanged.
            var busType = BusType.CAN;
            switch (protocolType)
            {
                case ProtocolType.FlexRay:
                    busType = BusType.FlexRay;
                    break;
                case ProtocolType.CAN:
                case ProtocolType.J1939:
                case ProtocolType.J1587:
                    busType = BusType.CAN;
                    break;
                case ProtocolType.LIN:
                    busType = BusType.LIN;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            var filter = new BnMonitoringFilter(this.Parent, "Filter", 0, busType);
            filters.Add(filter);
            return filter;
        }

        public void Add(IBnMonitoringFilter Filter)
        {
            throw new NotImplementedException();
        }

        #region Implementation of IIdentity

        public string ID
        {
            get { return _id; }
        }
        
        public bool IsValid { get; set; }

        #endregion
    }
}
