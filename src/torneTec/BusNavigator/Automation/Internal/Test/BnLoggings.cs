/*
 * Holds an in-memory list of IBnLogging objects created as BnLogging instances, either pre-filled
 * by a constructor or grown through Add(ProtocolType). Each generated logger gets the collection's
 * Parent and a name built from its bus type, index and parent kind. Remove also flags the removed
 * item invalid through its IIdentity interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnLoggings : IBnLoggings, BusNavigator.BusNavigatorInterfaces.Automation.Util.IIdentity
    {
        /// <summary>
        /// New GUID string per instance, returned unchanged by ID.
        /// </summary>
        private readonly String _id = System.Guid.NewGuid().ToString();
        private List<IBnLogging> loggings = new List<IBnLogging>();

        /// <summary>
        /// Adds count loggers for each of CAN, LIN and FlexRay in that order, so count 2 yields 6
        /// entries with the CAN ones first.
        /// </summary>
        public BnLoggings(Object parent, int count)
        {
            Parent = parent;
            IsValid = true;
            addObjects(count, BusType.CAN);
            addObjects(count, BusType.LIN);
            addObjects(count, BusType.FlexRay);
        }


        public BnLoggings(Object parent, int count, BusType busType)
        {
            Parent = parent;
            IsValid = true;
            addObjects(count, busType);
            
        }

        /// <summary>
        /// Parent must be set before this runs, as both constructors do. Later checks overwrite
        /// earlier ones, so a parent that is both IBnController and IBnHardware gets "Hardware",
        /// and a parent of none of these types gets an empty postfix.
        /// </summary>
        void addObjects(int count, BusType busType)
        {
            String postfix = "";

            if ( Parent is IBnBusConfiguration)
               postfix="BusConfiguration";
            if ( Parent is IBnController)
               postfix="Controller";
            if ( Parent is IBnHardware)
               postfix="Hardware";

            for (int i = 0; i < count; i++)
            {
                // A BusType other than these three cases adds nothing, although the loop still
                // runs count times. Example: i = 1, CAN, controller parent gives
                // "Logger_CAN_1_Controller".
                switch (busType)
                {
                    case BusType.FlexRay:
                        loggings.Add(new BnLogging(Parent, "Logger_FlexRay_"+i + "_"+ postfix,ProtocolType.FlexRay));
                        break;
                    case BusType.CAN:
                        loggings.Add(new BnLogging(Parent, "Logger_CAN_" + i + "_" + postfix,ProtocolType.CAN));
                        break;
                    case BusType.LIN:
                        loggings.Add(new BnLogging(Parent, "Logger_LIN_" + i + "_" + postfix,ProtocolType.LIN));
                        break;
                }
                
            }
        }



        public void InternalRemove(IBnLogging Logging)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return loggings.Count; }
        }

        public object Parent { get; set; }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return loggings.GetEnumerator();
        }

        public IBnLogging Item(object item)
        {
            // Index must be a boxed int; any other type fails the cast, and an out-of-range int
            // fails the list lookup.
            return loggings[((int)item)];
        }

        public void Remove(IBnLogging item)
        {
            loggings.Remove(item);
            (item as BusNavigator.BusNavigatorInterfaces.Automation.Util.IIdentity).IsValid = false;
        }

        public void Clear()
        {
            loggings.Clear();
        }

        public IBnLogging Add(ProtocolType protocolType)
        {
            // The name comes from Count before adding, e.g. with 3 entries the new logger is
            // "Logger_3".
            IBnLogging logging = new BnLogging(Parent, "Logger_" + this.Count, protocolType);
            loggings.Add(logging);
            return logging;
        }

        public void Add(IBnLogging Logging)
        {
            throw new NotSupportedException();
        }

        public string ID
        {
            get { return _id; }
        }

        public bool IsValid { get; set; }
    }
}
