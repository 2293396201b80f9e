/*
 * Holds an in-memory list of controllers and exposes it through the collection, enumeration and
 * identity interfaces. The constructor fills the list with count BnController instances that share
 * the given parent and bus type. Add, Remove, Count, Item and both enumerators all work directly
 * on that list, and each instance gets its own GUID string as ID.
 */
namespace torneTec.BusNavigator.Automation.Internal.Test
{
    using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class BnControllers : IBnControllers, IBnCollection<IBnController>, IBnObject, IEnumerable<IBnController>, IEnumerable, IIdentity
    {
        /// <summary>
        /// Generated once per instance, so the ID stays the same for the object's lifetime.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString();
        private readonly List<IBnController> ctrls = new List<IBnController>();

        public BnControllers(object parent, int count, torneTec.BusNavigator.Automation.BusType busType)
        {
            this.Parent = parent;
            this.IsValid = true;
            for (int i = 0; i < count; i++)
            {
                // With count 3 the names are Controller_0, Controller_1 and Controller_2, and each
                // controller is also given the total count.
                this.ctrls.Add(new BnController(parent, "Controller_" + i, count, busType));
            }
        }

        public void Add(IBnController controller)
        {
            this.ctrls.Add(controller);
        }

        public void Clear()
        {
        }

        IEnumerator<IBnController> IEnumerable<IBnController>.GetEnumerator()
        {
            return this.ctrls.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            return this.ctrls.GetEnumerator();
        }

        public IBnController Item(object id)
        {
            // The id must be a boxed int and is used as a list position. Any other type throws
            // InvalidCastException on unboxing, and an out-of-range position throws
            // ArgumentOutOfRangeException.
            return this.ctrls[(int) id];
        }

        public void Remove(IBnController obj)
        {
            this.ctrls.Remove(obj);
        }

        public int Count
        {
            get
            {
                return this.ctrls.Count;
            }
        }

        public object Parent { get; set; }

        public string ID
        {
            get
            {
                return this._id;
            }
        }

        public bool IsValid { get; set; }

        public string UniqueObjectIdentifier { get; set; }
    }
}
