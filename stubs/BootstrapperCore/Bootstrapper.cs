// Stand-in for WiX 3 BootstrapperCore: the engine writes its log to a TextWriter (Burn writes its log file), and Run(Engine) does what Burn does after loading the application.
using System;
using System.IO;

namespace Microsoft.Tools.WindowsInstallerXml.Bootstrapper
{
    public enum LogLevel
    {
        None,
        Standard,
        Verbose,
        Debug,
        Error
    }

    public sealed class Engine
    {
        private readonly TextWriter log;
        private readonly LogLevel level;

        public Engine(TextWriter log, LogLevel level = LogLevel.Standard)
        {
            this.log = log;
            this.level = level;
        }

        /// <summary>
        /// Errors are always written; other messages only up to the engine's log level, as Burn does.
        /// </summary>
        public void Log(LogLevel level, string message)
        {
            if (level == LogLevel.None || (level != LogLevel.Error && level > this.level))
            {
                return;
            }

            lock (this.log)
            {
                this.log.WriteLine("[{0:yyyy-MM-dd HH:mm:ss}] {1}: {2}", DateTime.Now, level, message);
                this.log.Flush();
            }
        }
    }

    public abstract class BootstrapperApplication : MarshalByRefObject
    {
        public Engine Engine { get; private set; }

        protected abstract void Run();

        /// <summary>
        /// The host's part: hand the application its engine and run it.
        /// </summary>
        public void Run(Engine engine)
        {
            this.Engine = engine;
            this.Run();
        }
    }
}
