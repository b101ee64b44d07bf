// Stand-in for System.Printing.PrintServer/PrintQueue: the local print server is CUPS; a queue's state comes from `lpstat -p <name> -l` (enabled/disabled and its printer-state-reasons) and its port from `lpstat -v <name>`.
using System.Diagnostics;
using System.Linq;

namespace System.Printing
{
    public class PrintSystemException : SystemException
    {
        public PrintSystemException(string message) : base(message)
        {
        }
    }

    public class PrintQueueException : PrintSystemException
    {
        public PrintQueueException(string message) : base(message)
        {
        }
    }

    public class PrintPort
    {
        public string Name { get; internal set; }
    }

    public class PrintServer : IDisposable
    {
        /// <summary>
        /// Runs lpstat and returns its output; a non-zero exit (unknown printer, no CUPS) throws.
        /// </summary>
        internal static string Lpstat(string arguments)
        {
            var info = new ProcessStartInfo("lpstat", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new PrintQueueException(string.Format("lpstat {0}: {1}", arguments, error.Trim()));
                return output;
            }
        }

        public PrintQueue GetPrintQueue(string printQueueName)
        {
            return new PrintQueue(printQueueName, Lpstat("-p \"" + printQueueName + "\" -l"), Lpstat("-v \"" + printQueueName + "\""));
        }

        /// <summary>
        /// Dispose does nothing because the queue data comes from lpstat runs that have already
        /// ended, whereas System.Printing's server releases the resources it holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PrintQueue : IDisposable
    {
        internal PrintQueue(string name, string status, string device)
        {
            Name = name;
            var reasons = status.Split('\n')
                .Where(l => l.Trim().StartsWith("Alerts:"))
                .SelectMany(l => l.Trim().Substring("Alerts:".Length).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(r => r != "none")
                .ToList();
            Func<string, bool> has = prefix => reasons.Any(r => r.StartsWith(prefix));

            IsPaused = status.Contains(" disabled ") || has("paused");
            IsOffline = has("offline");
            IsOutOfPaper = has("media-empty") || has("media-needed");
            IsPaperJammed = has("media-jam");
            HasPaperProblem = IsOutOfPaper || IsPaperJammed || has("input-tray-missing") || has("media-low");
            IsDoorOpened = has("door-open") || has("cover-open");
            IsOutputBinFull = has("output-area-full");
            IsOutOfMemory = has("spool-area-full");
            IsInError = reasons.Any(r => r.EndsWith("-error"));
            NeedUserIntervention = IsDoorOpened || IsPaperJammed || IsOutOfPaper;

            var colon = device.IndexOf(": ", StringComparison.Ordinal);
            QueuePort = new PrintPort { Name = colon >= 0 ? device.Substring(colon + 2).Trim() : device.Trim() };
        }

        public string Name { get; private set; }
        public PrintPort QueuePort { get; private set; }
        public bool HasPaperProblem { get; private set; }
        public bool IsInError { get; private set; }
        public bool IsDoorOpened { get; private set; }
        public bool IsOffline { get; private set; }
        public bool IsOutOfMemory { get; private set; }
        public bool IsOutOfPaper { get; private set; }
        public bool IsOutputBinFull { get; private set; }
        /// <summary>
        /// This is never set, so it stays false for every queue, whereas System.Printing derives it
        /// from the queue's status.
        /// </summary>
        public bool IsNotAvailable { get; private set; }
        public bool IsPaperJammed { get; private set; }
        public bool IsPaused { get; private set; }
        public bool NeedUserIntervention { get; private set; }
        /// <summary>
        /// Minutes after midnight (UTC) when the queue starts and stops printing; CUPS queues
        /// have no such window, so both stay 0 (always available).
        /// </summary>
        public int StartTimeOfDay { get; private set; }
        public int UntilTimeOfDay { get; private set; }

        public void Dispose()
        {
        }
    }
}
