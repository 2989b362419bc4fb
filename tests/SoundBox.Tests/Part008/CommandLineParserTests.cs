/*
 * Checks how CommandLineParser turns items into switches and named parameters, building each
 * parser through its private constructor. Items starting with '-' are switches, matched without
 * regard to case even under Turkish culture. The forms '/name=value', '/name value' and '/name =
 * value' all set a parameter, and a value spread over several items is joined with spaces. Meeting
 * start times need an hours:minutes form. A command file, named by /commandFile or found as
 * args.txt in the working folder, adds settings without replacing those on the command line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using SoundBox2014;
using Xunit;

namespace SoundBox.Tests.Part008
{
    public class CommandLineParserTests
    {
        // The parser reads the process's own command line; its private constructor takes the
        // items as the shell hands them over (element 0 is the program path).
        private static CommandLineParser Parse(params string[] args) =>
            (CommandLineParser)Activator.CreateInstance(typeof(CommandLineParser),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { args }, null);

        [Fact]
        public void SwitchesParametersAndSplitValues()
        {
            var p = Parse("SoundBox.exe", "-NoGpu", "/songsFolder", "R:\\my", "songs", "/lang=fr-FR",
                "/mediaLang", "=", "de-DE", "/CONG", "North", "/cong=South", "-bogus");

            // -NoGpu on the line answers a query for -nogpu.
            Assert.True(p.IsSwitchSet("-nogpu"));
            Assert.False(p.IsSwitchSet("-nolyrics"));
            // The unquoted value arrives as the two items 'R:\my' and 'songs' and is rejoined with
            // one space.
            Assert.Equal("R:\\my songs", p.GetSongsFolder());
            Assert.Equal("fr-FR", p.GetLang());
            // '/mediaLang', '=' and 'de-DE' given as three separate items still yield the value.
            Assert.Equal("de-DE", p.GetMediaLang());
            // Parameter names ignore case and the first occurrence wins: /CONG North beats the
            // later /cong=South.
            Assert.Equal("North", p.GetCong());
            // A parameter that is never given reads as null.
            Assert.Null(p.GetRecordingsFolder());
        }

        [Fact]
        public void SwitchesMatchUnderTurkishCulture()
        {
            var saved = CultureInfo.CurrentCulture;
            try
            {
                // Turkish casing maps 'I' to a dotless 'ı', so a culture-sensitive lower-casing of
                // -NOLYRICS would not equal -nolyrics; the switch must still match.
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
                Assert.True(Parse("SoundBox.exe", "-NOLYRICS").IsSwitchSet("-nolyrics"));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void MeetingStartsNeedHoursAndMinutes()
        {
            var p = Parse("SoundBox.exe", "/midweekStart=19:15", "/weekendStart=7pm");
            Assert.Equal(new TimeSpan(19, 15, 0), p.GetMidweekStart());
            // '7pm' has no hours:minutes form, so the weekend start is null rather than an error.
            Assert.Null(p.GetWeekendStart());
        }

        [Fact]
        public void CommandFileMergesWithoutOverridingTheCommandLine()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(file, new[]
            {
                "/cong=FromFile", "/recFolder=\"R:\\my recordings\"", "-nolyrics", "ignored line", "-nogpu"
            });
            try
            {
                // The line and the file both set cong and -nogpu. The line's cong wins, and the
                // file adds recFolder and -nolyrics. The duplicate -nogpu counts once and 'ignored
                // line' adds nothing, giving two switches.
                var p = Parse("SoundBox.exe", "-nogpu", "/cong", "FromCmdLine", "/commandFile=" + file);
                Assert.Equal("FromCmdLine", p.GetCong());
                // The quotes around the file's value are removed.
                Assert.Equal("R:\\my recordings", p.GetRecordingsFolder());
                Assert.True(p.IsSwitchSet("-nolyrics"));
                Assert.Equal(2, System.Linq.Enumerable.Count(p.Switches));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ArgsTxtInTheWorkingFolderIsTheDefaultCommandFile()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "args.txt"), "/weekendStart=10:00\n-noautosongs\n");
            var saved = Directory.GetCurrentDirectory();
            try
            {
                // With no /commandFile, args.txt is looked for in the current directory, so the
                // test moves into a temporary folder and restores the old one afterwards.
                Directory.SetCurrentDirectory(dir);
                var p = Parse("SoundBox.exe");
                Assert.Equal(new TimeSpan(10, 0, 0), p.GetWeekendStart());
                Assert.True(p.IsSwitchSet("-noautosongs"));
            }
            finally
            {
                Directory.SetCurrentDirectory(saved);
                Directory.Delete(dir, true);
            }
        }
    }
}
