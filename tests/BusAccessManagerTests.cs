/*
 * Walks an example core tree from XaBusNavigator.CreateExample, from the root down to the options,
 * replays and filters of its first controller. It checks that BusAccessManager gives each object a
 * key that resolves back to that very object through both GetItem overloads. After InvalidateAll,
 * every key resolves to null and no object gets a key any more.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Automation.Internal.Test;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class BusAccessManagerTests
    {
        // The key service over the stand-in core.
        [Fact]
        public void ObjectsOfTheCoreGetKeysAreFoundByThemAndAreNotFoundAfterInvalidateAll()
        {
            IBusNavigator core = XaBusNavigator.CreateExample();
            IBnBusConfiguration configuration = core.Configurations.Item(0);
            IBnProcessor processor = configuration.Processors.Item(0);
            IBnHardware hardware = processor.Hardwares.Item(0);
            IBnController controller = hardware.Controllers.Item(0);
            IBnMonitor monitor = controller.Monitors.Item(0);
            IBnLogging logging = controller.Loggings.Item(0);
            // Collections are listed next to their items, so keys must be issued for collection
            // objects as well as for single items.
            var objects = new List<object>
            {
                core, core.Configurations, configuration, configuration.Processors, processor,
                processor.Hardwares, hardware, hardware.Controllers, controller,
                controller.Monitors, monitor, monitor.HostMonitoringOptions,
                controller.Loggings, logging, logging.HostLoggingOptions,
                controller.Replays, controller.Replays.Item(0),
                controller.Filters, controller.Filters.Item(0)
            };
            var keyAccess = new BusAccessManager();

            // Keys are kept so they can be looked up again after the manager has dropped them.
            var keys = new List<string>();
            foreach (object item in objects)
            {
                string key = keyAccess.GetSerializationInfo(item);
                Assert.NotNull(key);
                Assert.Same(item, keyAccess.GetItem(key));
                // The overload taking an empty priviledged array must resolve exactly like the
                // plain one.
                Assert.Same(item, keyAccess.GetItem(key, new object[0]));
                keys.Add(key);
            }

            keyAccess.InvalidateAll();

            for (int i = 0; i < objects.Count; i++)
            {
                Assert.Null(keyAccess.GetItem(keys[i]));
                Assert.Null(keyAccess.GetSerializationInfo(objects[i]));
            }
        }
    }
}
