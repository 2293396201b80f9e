/*
 * Builds an in-memory collection of monitor objects for a parent object, named by bus type,
 * position and parent kind. The constructors fill it through addObjects, and Add, Remove and Clear
 * change it afterwards. Each instance carries its own GUID identity and a validity flag.
 */
using System.Collections;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
	using System;
	using System.Collections.Generic;

	public class BnMonitors : IBnMonitors, IIdentity
	{
		private readonly List<IBnMonitor> monitors = new List<IBnMonitor>();

		private readonly string _id = Guid.NewGuid().ToString();

		/// <summary>
		/// Adds count monitors for each of CAN, LIN and FlexRay in that order, so count 2 gives 6
		/// monitors.
		/// </summary>
		public BnMonitors( object parent, int count )
		{
            Parent = parent;
            IsValid = true;
            addObjects(count, BusType.CAN);
            addObjects(count, BusType.LIN);
            addObjects(count, BusType.FlexRay);
		}

		public BnMonitors(object parent, int count, BusType busType)
		{
			Parent = parent;
			IsValid = true;
			addObjects( count, busType );
		}

		/// <summary>
		/// Names each monitor from the bus type, its loop index and a postfix for the parent's
		/// kind. With count 2, CAN and an IBnController parent, this gives Monitor_CAN_0_Controller
		/// and Monitor_CAN_1_Controller.
		/// </summary>
		public void addObjects( int count, BusType busType )
		{
			string postfix = "";
			if (Parent is IBnBusConfiguration) postfix = "BusConfiguration";
			if (Parent is IBnController) postfix = "Controller";
			// A later check overrides an earlier one when the parent matches more than one
			// interface. A parent that matches none leaves the postfix empty.
			if (Parent is IBnHardware) postfix = "Hardware";
			for (int i = 0; i < count; i++)
			{
				switch (busType)
				{
				case BusType.FlexRay:
					monitors.Add( new BnMonitor( Parent, "Monitor_FlexRay_" + i + "_" + postfix, ProtocolType.FlexRay ) );
					break;
				case BusType.CAN:
					monitors.Add( new BnMonitor( Parent, "Monitor_CAN_" + i + "_" + postfix, ProtocolType.CAN ) );
					break;
				case BusType.LIN:
					monitors.Add( new BnMonitor( Parent, "Monitor_LIN_" + i + "_" + postfix, ProtocolType.LIN ) );
					break;
				}
			}
		}

		#region IBnMonitors Members

        /// <summary>
        /// Documentation from IasiGen.
        ///  Gets the number of items in the collection.
        /// </summary>
		public int Count
		{
			get { return monitors.Count; }
		}

		/// <summary>
		/// Documentation from IasiGen.
		///  Gets the parent of the collection.
		/// </summary>
		/// <returns>object</returns>
		public object Parent { get; set; }

		#endregion

        /// <summary>
        /// Documentation from IasiGen.
        ///  Gets Enumerator of the collection.
        /// </summary>
        /// <returns>IEnumerator</returns>
		public IEnumerator GetEnumerator()
		{
			return monitors.GetEnumerator();
		}

        /// <summary>
        /// The index must be a boxed int, because the unboxing cast fails for a name string.
        /// </summary>
        public IBnMonitor Item(object item)
        {
            return monitors[(int)item];
        }

		public void Remove(IBnMonitor item)
		{
			// Once removed, the monitor's IIdentity flag is set to false, which marks it invalid
			// for anyone still holding it.
			monitors.Remove(item);
			(item as IIdentity).IsValid = false;
		}

		public void Clear()
		{
			monitors.Clear();
		}

		public IBnMonitor Add( ProtocolType protocolType )
		{
			// The name uses Count before the add, so with 3 monitors present the new one is
			// Monitor_3.
			IBnMonitor monitor = new BnMonitor( Parent, "Monitor_" + Count, protocolType );
			monitors.Add( monitor );
			return monitor;
		}

		#region IIdentity Members

		public string ID
		{
			get { return _id; }
		}

		public bool IsValid { get; set; }

		#endregion
	}
}
