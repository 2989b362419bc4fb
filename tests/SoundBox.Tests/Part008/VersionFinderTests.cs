/*
 * Checks AppVersion's part-by-part comparison and its rejection of a three-part string. It also
 * checks that NewVersionFinder reads the latest version and its download URL from ver_1.xml on the
 * data host. Here that host is a local test HTTP server, which both SOUNDBOX_* host variables
 * point at.
 */
using System;
using SoundBox2014;
using SoundBox2014.VersionFinder;
using Xunit;

namespace SoundBox.Tests.Part008
{
    [Collection("PROCESS_SETTINGS")]
    public class VersionFinderTests
    {
        [Fact]
        public void AppVersionComparesPartByPart()
        {
            var v = new AppVersion("2.3.4.5");
            Assert.True(v.IsNewerThan(new AppVersion("2.3.4.4")));
            Assert.True(v.IsNewerThan(new AppVersion("1.9.9.9")));
            Assert.False(v.IsNewerThan(new AppVersion("2.3.4.5")));
            Assert.False(v.IsNewerThan(new AppVersion("2.4.0.0")));
            Assert.Throws<SoundBoxException>(() => new AppVersion("2.3.4"));
        }

        [Fact]
        public void LatestVersionIsReadFromTheDataHost()
        {
            using var server = new TestHttpServer();
            server.MapText("/ver_1.xml",
                "<root><version name=\"9.1.2.3\" url=\"http://127.0.0.1/SoundBoxSetup.exe\" /></root>");
            Environment.SetEnvironmentVariable("SOUNDBOX_CV8_HOME", server.BaseUrl);
            Environment.SetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME", server.BaseUrl);
            try
            {
                var latest = new NewVersionFinder().GetLatestVersion();
                Assert.Equal("9.1.2.3", latest.Version.VerString);
                Assert.Equal("http://127.0.0.1/SoundBoxSetup.exe", latest.DownloadUrl);
                // Holds only while the version of Utils's assembly is below 9.1.2.3.
                Assert.True(latest.Version.IsNewerThan(new AppVersion(typeof(Utils).Assembly.GetName().Version.ToString())));
            }
            finally
            {
                // The variables are cleared even when an assertion fails, since other tests in the
                // collection read them.
                Environment.SetEnvironmentVariable("SOUNDBOX_CV8_HOME", null);
                Environment.SetEnvironmentVariable("SOUNDBOX_AZURE_BLOB_HOME", null);
            }
        }
    }
}
