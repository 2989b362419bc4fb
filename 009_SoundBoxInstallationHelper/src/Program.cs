/*
 * Performs installation setup steps picked by switches in args. The steps are reserving an HTTP
 * URL on port 8095 for everyone, unpacking FFmpeg, adding or removing inbound TCP and UDP firewall
 * rules for port 8095, and granting access to an existing shared songs folder. Each switch is
 * checked on its own in a fixed order, so one call can run several steps. The first exception is
 * printed and stops any later steps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using SoundBox.MediaJuice.Utilities;

namespace SoundBoxInstallationHelper
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                if (args.Contains("/reservePort"))
                {
                    ModifyHttpSettings();
                }

                if (args.Contains("/extractFFmpeg"))
                {
                    ExtractFFmpeg();
                }

                if (args.Contains("/openFirewallPort"))
                {
                    FirewallPort(true);
                    UdpFirewallPort(true);
                }

                // When both /openFirewallPort and /closeFirewallPort are given, the open step runs
                // first and this step then deletes the rules it just added.
                if (args.Contains("/closeFirewallPort"))
                {
                    FirewallPort(false);
                    UdpFirewallPort(false);
                }

                if (args.Contains("/liberateFolderAccess"))
                {
                    LiberateFolderAccess();
                }
            }
            catch (Exception ex)
            {
                // The exception goes only to the console, so the exit code stays the same whether
                // a step failed or not.
                Console.WriteLine(ex);
            }
        }

        private static void LiberateFolderAccess()
        {
            // This resolves to a SoundBox\Songs folder under the machine-wide application data
            // folder, shared by all users.
            var songsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SoundBox", "Songs");
            // Only an existing folder is handled; nothing is created here.
            if (Directory.Exists(songsFolder))
            {
                Console.WriteLine("Allowing access to existing songs folder: " + songsFolder);
                Utils.GrantAccessToFolder(songsFolder);
            }
        }

        private static void FirewallPort(bool open)
        {
            Console.WriteLine(open ? "Opening firewall port for TCP" : "Closing firewall port for TCP");

            // Deleting by name removes every rule with that name, so repeated opens are all undone
            // by one close.
            var param = open ?
                "advfirewall firewall add rule name=\"SoundBox API\" dir=in action=allow protocol=TCP localport=8095" :
                "advfirewall firewall delete rule name=\"SoundBox API\"";

            var si = new ProcessStartInfo("netsh", param)
            {
                Verb = "runas",
                RedirectStandardOutput = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false
            };

            // Process.Start returns without waiting for netsh to finish, and its exit code is
            // never read.
            Process.Start(si);
        }

        private static void UdpFirewallPort(bool open)
        {
            Console.WriteLine(open ? "Opening firewall port for UDP" : "Closing firewall port for UDP");

            var param = open ?
                "advfirewall firewall add rule name=\"SoundBox UDP\" dir=in action=allow protocol=UDP localport=8095" :
                "advfirewall firewall delete rule name=\"SoundBox UDP\"";

            var si = new ProcessStartInfo("netsh", param)
            {
                Verb = "runas",
                RedirectStandardOutput = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false
            };

            Process.Start(si);
        }

        private static void ExtractFFmpeg()
        {
            Console.WriteLine("Extracting FFmpeg");
            var converter = new NReco.VideoConverter.FFMpegConverter();
            // Running with "-h" only makes the converter prepare its ffmpeg executable; the help
            // output is not used.
            converter.Invoke("-h");
        }

        private static void ModifyHttpSettings()
        {
            Console.WriteLine("Making port reservation");
            // S-1-1-0 is the well-known Everyone SID. Translating it gives the account name in the
            // system's language rather than a fixed English name.
            var user = new SecurityIdentifier("S-1-1-0").Translate(typeof(NTAccount)).ToString();
            // Quotes are stripped so the name cannot break the quoted argument. For "Everyone"
            // this produces user="\Everyone".
            var param = "http add urlacl url=http://*:8095/ user=\"\\" + user.Replace("\"", string.Empty) + "\"";

            var si = new ProcessStartInfo("netsh", param)
            {
                Verb = "runas",
                RedirectStandardOutput = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false
            };

            Process.Start(si);
        }
    }
}
