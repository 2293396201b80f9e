/*
 * Builds a fixed list of test hardware objects, three per step (CAN, LIN, FlexRay), and exposes
 * them by count, enumeration and integer position; ID is a per-instance GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
    public class BnHardwares : IBnHardwares,IIdentity
    {
        private readonly String _id = Guid.NewGuid().ToString();
        private readonly List<IBnHardware> hdw = new List<IBnHardware>();
        public BnHardwares(object parent, int count)
        {
            this.Parent = parent;
            this.IsValid = true;

            // For count 2 this yields six entries in order CAN_0, LIN_0, FlexRay_0, CAN_1, LIN_1,
            // FlexRay_1; a count of 0 or less leaves the list empty.
            for (int i = 0; i < count; ++i)
            {
                this.hdw.Add(new BnHardware(parent,"Hardware_CAN_" + i,count, BusType.CAN));
                this.hdw.Add(new BnHardware(parent,"Hardware_LIN_" + i,count, BusType.LIN));
                this.hdw.Add(new BnHardware(parent,"Hardware_FlexRay_" + i,count, BusType.FlexRay));
            }
        }

        public int Count
        {
            get { return this.hdw.Count;}
        }

        public object Parent { get; set; }

        public IEnumerator GetEnumerator()
        {
            return this.hdw.GetEnumerator();
        }

        /// <summary>
        /// id must be a boxed int: with count 2, Item(4) returns Hardware_LIN_1, while a non-int id
        /// fails the cast and an out-of-range position throws from the list indexer.
        /// </summary>
        public IBnHardware Item(object id)
        {
            return this.hdw[(int)id];
        }

        public string ID
        {
            get { return this._id; }
        }

        public bool IsValid { get; set; }
    }
}
