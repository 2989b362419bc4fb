/*
 * Runs the installation helper as a separate dotnet process with the given switches and only the
 * stubs/netsh folder on PATH. It then checks the printed lines and the netsh command lines
 * recorded in the log file named by SOUNDBOX_NETSH_LOG. Switches run in a fixed order whatever
 * order they are given in. A switch that differs only in case, or is unknown, does nothing, and a
 * failing step ends the run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SoundBox.Tests.Part009
{
    /// <summary>
    /// Runs the built helper with stubs/netsh alone on PATH (so no ffmpeg is found either) and
    /// reads the netsh commands the stand-in recorded.
    /// </summary>
    public class InstallationHelperTests : IDisposable
    {
        /// <summary>
        /// The exact command lines netsh should receive. All four use port 8095, and the rules are
        /// told apart by name.
        /// </summary>
        private const string OpenTcp = "advfirewall firewall add rule \"name=SoundBox API\" dir=in action=allow protocol=TCP localport=8095";
        private const string OpenUdp = "advfirewall firewall add rule \"name=SoundBox UDP\" dir=in action=allow protocol=UDP localport=8095";
        private const string CloseTcp = "advfirewall firewall delete rule \"name=SoundBox API\"";
        private const string CloseUdp = "advfirewall firewall delete rule \"name=SoundBox UDP\"";

        /// <summary>
        /// A fresh log name for each test instance, so runs never read each other's records.
        /// </summary>
        private readonly string _log = Path.Combine(Path.GetTempPath(), "sbox009_" + Guid.NewGuid().ToString("N") + ".log");

        public void Dispose()
        {
            // File.Delete does nothing when the file is absent, as happens after the tests where
            // netsh never runs.
            File.Delete(_log);
        }

        private string Run(params string[] args)
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test output folder to the folder holding SoundBox.sln, where the
            // stubs folder lives.
            while (!File.Exists(Path.Combine(root, "SoundBox.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            var si = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true };
            // The helper DLL is taken from the test output folder, next to the test assembly.
            si.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "SoundBoxInstallationHelper.dll"));
            foreach (string arg in args)
            {
                si.ArgumentList.Add(arg);
            }
            // Only this folder is on PATH, so netsh resolves to the one there and no ffmpeg can be
            // found.
            si.Environment["PATH"] = Path.Combine(root, "stubs", "netsh");
            si.Environment["SOUNDBOX_NETSH_LOG"] = _log;
            using (var process = Process.Start(si))
            {
                // The whole output is read before waiting, so the helper cannot block on a full
                // output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        // The helper does not wait for netsh, so the records may come after it exits and in
        // either order.
        private string[] Recorded(int count)
        {
            // Polls every 50 ms, up to 100 times (about 5 seconds), until the log exists and has
            // at least count lines.
            for (int i = 0; i < 100 && (!File.Exists(_log) || File.ReadAllLines(_log).Length < count); i++)
            {
                Thread.Sleep(50);
            }
            // Sorted ordinally because records can arrive in either order; callers sort their
            // expected lines the same way.
            return File.ReadAllLines(_log).OrderBy(l => l, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void SeveralSwitchesRunInTheirFixedOrder()
        {
            // Close is given before open, yet opening is printed first.
            string output = Run("/closeFirewallPort", "/openFirewallPort");

            Assert.Equal(new[] { "Opening firewall port for TCP", "Opening firewall port for UDP",
                "Closing firewall port for TCP", "Closing firewall port for UDP" },
                output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
            Assert.Equal(new[] { OpenTcp, OpenUdp, CloseTcp, CloseUdp }.OrderBy(l => l, StringComparer.Ordinal), Recorded(4));
        }

        [Fact]
        public void UnknownSwitchDoesNothing()
        {
            // /OpenFirewallPort differs from /openFirewallPort only in case and is not taken, so
            // switch matching is case-sensitive. Nothing is printed and netsh never runs.
            Assert.Equal("", Run("/OpenFirewallPort", "/unknown"));
            Assert.False(File.Exists(_log));
        }

        [Fact]
        public void FailingStepIsPrintedAndSkipsTheLaterOnes()
        {
            // Extraction comes before opening in the fixed order. Its failure stops the run before
            // the firewall step, so netsh never runs.
            string output = Run("/openFirewallPort", "/extractFFmpeg");

            Assert.StartsWith("Extracting FFmpeg", output);
            Assert.Contains("ffmpeg was not found", output);
            Assert.DoesNotContain("Opening", output);
            Assert.False(File.Exists(_log));
        }
    }
}
