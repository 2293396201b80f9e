namespace torneTec.BusNavigator.Automation.Internal.Test
{
    using System;
    using System.Collections.Generic;
    using System.Collections;

    using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

    public class BnProcessors : IBnProcessors, IIdentity
    {
        private readonly string _id = System.Guid.NewGuid().ToString();
        private readonly List<IBnProcessor> procs = new List<IBnProcessor>();

        public BnProcessors(object parent, int count)
        {
            this.Parent = parent;
            this.IsValid = true;

            for (int i = 0; i < count; i++)
            {
                // Names are zero-based, so a count of 3 yields "Processor0", "Processor1" and
                // "Processor2", and each of them also receives 3 as its count.
                this.procs.Add(new BnProcessor(parent, "Processor" + (i), count));
            }

        }

        public int Count
        {
            get 
            {
                return this.procs.Count;
            }
        }

        public object Parent
        {
            get;
            set;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.procs.GetEnumerator();
        }

        public IBnProcessor Item(object id)
        {
            // The id is unboxed straight to int, so a boxed string throws InvalidCastException and
            // a number outside 0..Count-1 throws ArgumentOutOfRangeException from the list.
            return this.procs[(int)id];
        }

        public string ID
        {
            get { return _id; }

        }

        public bool IsValid
        {
            get;
            set;
        }
    }


    public class BnHostMonitoringOptions : IBnHostMonitoringOptions, IIdentity
    {
        private readonly string _id = System.Guid.NewGuid().ToString();

        public BnHostMonitoringOptions()
        {
            // UpdateRate is not preset here, so it starts at 0.
            this.IsValid = true;
            this.RingBufferMode = RingBufferMode.RingBuffer; 
            this.RingBufferSize = 1000;
            this.SyncMonitoringWithParent = false;
            this.UseJ1939PGNResolving = false;
        }
        

        public RingBufferMode RingBufferMode
        {
            get;
            set;
        }

        public double RingBufferSize
        {
            get;
            set;
        }

        public bool SyncMonitoringWithParent
        {
            get;
            set;
        }

        public object Parent
        {
            get;
            set;
        }

        public bool UseJ1939PGNResolving
        {
            get;
            set;
        }


        public int UpdateRate
        {
            get;
            set;
        }


        public string ID
        {
            get { return _id; }

        }

        public bool IsValid
        {
            get;
            set;
        }
    }

}
