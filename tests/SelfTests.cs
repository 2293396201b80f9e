using System.IO;
using Test;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class SelfTests
    {
        // The project's own automation clients run to their end through the root the example builds.
        [Fact]
        public void TestItAndTestCallsRunToTheirEnd()
        {
            // Relative-path files the clients write land in the temp folder, not beside the test
            // binaries.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            var root = Root.Create();

            TestIt.SelfTest(root);
            TestCalls.SelfTest(root);
        }
    }
}
