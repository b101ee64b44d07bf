/*
 * Sends UX messages to the bootstrapper engine's log at error or verbose level, prefixing each
 * with "UX: ".
 */
namespace OrderEntryBootstrapper
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    internal class Log
    {
        private OrderEntryBoostrapperApp bootstrapper;

        public Log(OrderEntryBoostrapperApp bootstrapper)
        {
            this.bootstrapper = bootstrapper;
        }

        public void Error(string message)
        {
            Write(LogLevel.Error, message);
        }

        public void Verbose(string message)
        {
            Write(LogLevel.Verbose, message);
        }

        private void Write(LogLevel level, string message)
        {
            // Engine is read from the bootstrapper on every write, so it must be available
            // whenever a message is logged.
            this.bootstrapper.Engine.Log(level, "UX: " + message);
        }
    }
}
