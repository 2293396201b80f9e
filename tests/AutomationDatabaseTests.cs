/*
 * Checks the static AutomationDatabase registry: a second Register under a taken id returns the id
 * but keeps the first object, an unknown id gives null, and ClearAll empties it.
 */
using torneTec.BusNavigator.Automation.Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BusNavigatorAutomation.Tests
{
    public class AutomationDatabaseTests
    {
        // Register, GetItem, ClearAll.
        [Fact]
        public void RegisterKeepsTheFirstItemOfAnIdUntilClearAll()
        {
            // Cleared first, because the registry is static and earlier tests may have filled it.
            AutomationDatabase.ClearAll();
            object first = new object();

            Assert.Equal("id", AutomationDatabase.Register(first, "id"));
            Assert.Equal("id", AutomationDatabase.Register(new object(), "id"));
            Assert.Same(first, AutomationDatabase.GetItem("id"));
            Assert.Null(AutomationDatabase.GetItem("other"));

            AutomationDatabase.ClearAll();
            Assert.Null(AutomationDatabase.GetItem("id"));
        }
    }
}
