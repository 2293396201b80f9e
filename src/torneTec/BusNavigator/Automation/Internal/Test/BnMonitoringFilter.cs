/*
 * Builds a monitoring filter for one bus. The constructor maps the given bus type to a protocol
 * type, stores the parent and name, and marks the filter valid. It then creates the logging,
 * monitor and replay collections, each owned by this filter and created with the same count. Those
 * collections are exposed through plain settable properties. Both filter-condition properties
 * throw NotSupportedException on any access.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnMonitoringFilter : IBnMonitoringFilter, IBnNamedObject, IBnObject, IIdentity
    {
        private IBnLoggings _loggings;
        private IBnMonitors _monitors;
        private IBnReplays _replays;
        /// <summary>
        /// A fresh GUID string is made for each instance and stays fixed for its lifetime, because
        /// ID only reads it and nothing reassigns it.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString();

        public BnMonitoringFilter(object parent, string name, int count, BusType busType)
        {
            // Only CAN, LIN and FlexRay map to a protocol type; any other bus type throws before
            // any state is set, so no collections are built.
            switch (busType)
            {
                case BusType.CAN:
                    ProtocolType = ProtocolType.CAN;
                    break;
                case BusType.LIN:
                    ProtocolType = ProtocolType.LIN;
                    break;
                case BusType.FlexRay:
                    ProtocolType = ProtocolType.FlexRay;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("busType");
            }

            Parent = parent;
            Name = name;
            IsValid = true;
            // Loggings and Monitors are given the bus type, while Replays gets only the count; all
            // three receive this filter as their owner.
            Loggings = new BnLoggings(this, count, busType);
            Monitors = new BnMonitors(this, count, busType);
            Replays = new BnReplays(this, count);
        }


        [Browsable(true)]
        [Category("XmlDocSummary")]
        [Description("")]
        public string Name { get; set; }


        /// <summary>
        /// Reading or assigning this property always throws NotSupportedException, and
        /// FlexRayFilterConditions below behaves the same way.
        /// </summary>
        public IBnFilterConditions FilterConditions
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public IBnFlexRayFilterConditions FlexRayFilterConditions
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        [Description("")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnLoggings Loggings
        {
            get { return _loggings; }
            set { _loggings = value; }
        }

        [Description("")]
        [Category("XmlDocSummary")]
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBnMonitors Monitors
        {
            get { return _monitors; }
            set { _monitors = value; }
        }

        [Browsable(true)]
        [Category("XmlDocSummary")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("")]
        public IBnReplays Replays
        {
            get { return _replays; }
            set { _replays = value; }
        }

        [Description("")]
        [Browsable(true)]
        [Category("XmlDocSummary")]
        public Object Parent { get; set; }

        [Category("XmlDocSummary")]
        [Description("")]
        [Browsable(true)]
        public ProtocolType ProtocolType { get; set; }

        public string ID
        {
            get { return _id; }
        }

        /// <summary>
        /// The constructor sets this to true, whereas UniqueObjectIdentifier is never assigned here
        /// and stays null until a caller sets it.
        /// </summary>
        public bool IsValid { get; set; }

        public string UniqueObjectIdentifier { get; set; }
    }
}
