/*
 * Runs the integrity tool executable through ProgramRunner and checks its exit codes and output.
 * Help lists the verify switch, and a wrong init password exits with 1. Init followed by verify
 * writes a CSV report and fails.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class SoftwareIntegrityToolTests
    {
        private const string Exe = "SoftwareIntegrityTool.exe";

        [Fact]
        public void Help_PrintsUsage()
        {
            var (code, output) = ProgramRunner.Run(Exe, "--help");
            Assert.Equal(0, code);
            Assert.Contains("--verify,-v", output);
        }

        [Fact]
        public void Init_WithWrongPassword_IsRefused()
        {
            var (code, output) = ProgramRunner.Run(Exe, "--init wrong");
            Assert.Equal(1, code);
            Assert.Contains("Invalid password", output);
        }

        [Fact]
        public void Init_ThenVerify_ReportsEachMissingTargetAndFails()
        {
            var report = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            // Init must succeed before verify has anything to check.
            Assert.Equal(0, ProgramRunner.Run(Exe, "--init INIT_PASSWORD_PLACEHOLDER").ExitCode);

            var (code, output) = ProgramRunner.Run(Exe, "--verify --report " + report);

            Assert.Equal(1, code);
            Assert.Contains("File does not exist", output);
            var lines = File.ReadAllLines(report);
            Assert.Equal("Time,File,Status", lines[0]);
            // Five rows after the header end in ,False, one for each of five targets reported as
            // missing.
            Assert.Equal(5, lines.Skip(1).Count(l => l.EndsWith(",False")));
        }
    }
}
