/*
 * Builds an in-memory collection of bus configurations, each created with this collection as its
 * parent. Items are read by position, through either an object or an int index. The collection has
 * its own GUID identity and validity flag.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;

namespace torneTec.BusNavigator.Automation.Internal.Test
{
	using System;
	using System.Collections.Generic;

	public class XaBusNavigatorConfigurations: IBusConfigurations, IIdentity
	{
		private readonly string _id = Guid.NewGuid().ToString();
		private readonly List<IBnBusConfiguration> cfgs = new List<IBnBusConfiguration>();

		public XaBusNavigatorConfigurations(int count)
		{
			IsValid = true;
			for (int i = 0; i < count; i++)
			{
				// Passes the same count on to each configuration, so count 2 makes
				// BusConfiguration_0 and BusConfiguration_1, each built with 2.
				cfgs.Add( new BnBusConfiguration( this, "BusConfiguration_" + i, count ) );
			}
		}

		public string ID { get { return _id; } }
		public bool IsValid { get; set; }

        public IBnBusConfiguration Item(object index)
        {
            // The object index must be a boxed int.
            return cfgs[(int)index];
        }

        /// <summary>
        /// Documentation from IasiGen.
        ///  Gets the number of items in the collection.
        /// </summary>
		public int Count
		{
			get { return cfgs.Count; }
		}

        /// <summary>
        /// Documentation from IasiGen.
        ///  Gets Enumerator of the collection.
        /// </summary>
        /// <returns>IEnumerator</returns>
		public IEnumerator GetEnumerator()
		{
			return cfgs.GetEnumerator();
		}

		public IBnBusConfiguration Item(int index)
		{
			return cfgs[index];
		}
	}
}
