/*
 * Checks that AppVersionHelper.GetPcSoftwareVersion returns exactly the version string of the
 * assembly that declares AppVersionHelper.
 */
using System.Reflection;
using Xunit;
using ZenvoTix.Utils;

namespace ZenvoTix.Tests
{
    public class AppVersionTests
    {
        [Fact]
        public void PcSoftwareVersion_FallsBackToAssemblyVersionWithoutClickOnce()
        {
            string expected = typeof(AppVersionHelper).Assembly.GetName().Version.ToString();
            Assert.Equal(expected, AppVersionHelper.GetPcSoftwareVersion());
        }
    }
}
