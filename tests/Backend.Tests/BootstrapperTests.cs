using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using OrderEntryBootstrapper;
using Xunit;

namespace Backend.Tests
{
    /// <summary>087 run as Burn runs it: the host hands the application its engine and runs it.</summary>
    public class BootstrapperTests
    {
        [Fact]
        public void Bootstrapper_LogsThroughTheEngineWithTheUxPrefix()
        {
            var log = new StringWriter();

            new OrderEntryBoostrapperApp().Run(new Engine(log, LogLevel.Verbose));

            Assert.Contains("Verbose: UX: Order Entry bootstrapper application running.", log.ToString());
        }
    }
}
