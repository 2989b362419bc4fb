/*
 * AppVersion parses a four-part dotted version string and compares versions part by part.
 * NewVersionFinder loads a remote XML document and returns the first listed version with its
 * download URL as NewVerData, which can be compared with IsNewerThan. Any failure during the
 * lookup is logged and gives null.
 */
using System;
using System.Threading;
using System.Xml.Linq;
using SoundBox.Core;

namespace SoundBox2014.VersionFinder
{
    internal class AppVersion
    {
        private int Major { get; set; }
        private int Minor { get; set; }
        private int Build { get; set; }
        private int Revision { get; set; }

        public AppVersion()
        {
        }

        public AppVersion(string verStr)
        {
            VerString = verStr;
        }

        public string VerString
        {
            get { return $"{Major}.{Minor}.{Build}.{Revision}"; }
            set
            {
                var words = value.Split('.');
                // Exactly four dot-separated parts are required. A part that does not parse as an
                // integer leaves that field unchanged, which is 0 on a new instance.
                if (words.Length != 4)
                {
                    throw new SoundBoxException("Could not parse version string");
                }

                int tmp;
                if (int.TryParse(words[0], out tmp))
                    Major = tmp;
                if (int.TryParse(words[1], out tmp))
                    Minor = tmp;
                if (int.TryParse(words[2], out tmp))
                    Build = tmp;
                if (int.TryParse(words[3], out tmp))
                    Revision = tmp;
            }
        }

        public bool IsNewerThan(AppVersion otherVer)
        {
            if (Major > otherVer.Major)
                return true;
            
            if (Major == otherVer.Major)
            {
                if (Minor > otherVer.Minor)
                    return true;
                
                if (Minor == otherVer.Minor)
                {
                    if (Build > otherVer.Build)
                        return true;
                    
                    if ((Build == otherVer.Build) && (Revision > otherVer.Revision))
                        return true;
                }
            }

            return false;
        }
    }

    internal class NewVerData
    {
        public AppVersion Version { get; set; }
        public string DownloadUrl { get; set; }
    }

    /// <summary>
    /// Does a quick version check.
    /// </summary>
    internal class NewVersionFinder
    {
        public NewVerData GetLatestVersion()
        {
            NewVerData result = null;

            // Waits one second on the calling thread before contacting the server.
            Thread.Sleep(1000);
            try
            {
                var doc = WebLoad.XDocLoadWithUserAgent(new[]
                    {
                        StaticWebDataFiles.VersionUrl1,
                        StaticWebDataFiles.VersionUrl2
                    }
                );
                if (doc.Root != null)
                {
                    // Only the first version element is used. If its name or URL is empty, the
                    // loop stops and the result stays null.
                    foreach (var element in doc.Root.Elements("version"))
                    {
                        // A missing attribute throws, and so does a badly formed version string in
                        // VerString. Both are caught below, and only the exception message is
                        // logged.
                        var version = element.Attribute("name").Value;
                        var url = element.Attribute("url").Value;
                        if (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(url))
                            break;

                        var latestVer = new AppVersion { VerString = version };
                        result = new NewVerData { Version = latestVer, DownloadUrl = url };
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.Message);
            }

            return result;
        }
    }
}
