/*
 * Starts a built .exe from the test output directory under mono with the given arguments. It
 * returns the exit code together with the text of stdout followed by stderr.
 */
using System.Diagnostics;
using System.IO;

namespace Backend.Tests
{
    /// <summary>Runs one of the built programs under Mono, as a user would from the README.</summary>
    internal static class ProgramRunner
    {
        public static (int ExitCode, string Output) Run(string exeName, string arguments)
        {
            var exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, exeName);
            // The exe path is quoted so that a directory with spaces stays one argument. The
            // arguments are passed on as given.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                // The output is all of stdout, then all of stderr, not interleaved.
                var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }
    }
}
