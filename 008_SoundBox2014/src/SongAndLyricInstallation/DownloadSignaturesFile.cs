/*
 * Keeps a record of finished downloads, one per URI, in an XML file in the songs folder. The file
 * holds a root element containing a signatures element, with one signature element per URI
 * carrying path, length, ETag and content hash. Add hashes the downloaded file, then, under a
 * lock, reads the file, updates or appends the record and saves it. Get reads the same file and
 * returns the stored record, or null, for comparison with a fresh header request. A missing or
 * unreadable file is replaced by an empty one.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml.Linq;
    using log4net;
    using FolderManagement;
    using Models;

    internal static class DownloadSignaturesFile
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Serialises Add calls; Get reads the file without taking this lock.
        /// </summary>
        private static readonly object _locker = new object();

        private const string SIGS_FILE_NAME = "download_signatures_1.xml";

        private const string SIGNATURES = "signatures";
        private const string SIGNATURE = "signature";
        private const string ROOT = "root";
        private const string URI = "uri";
        private const string PATH = "path";
        private const string LENGTH = "length";
        private const string ETAG = "etag";
        private const string HASH = "hash";

        private static string GetSignaturesFile()
        {
            return Path.Combine(FolderManager.GetSongsFolder(), SIGS_FILE_NAME);
        }

        public static void Add(Uri uri, string localPath, long length, string etag)
        {
            // The hash is computed before the lock, so hashing a large file does not hold up other
            // threads that are saving their records.
            var hash = Utils.CalculateBigFileHash(localPath);

            // Downloads finish on several threads at once; each read-change-save must not overlap.
            lock (_locker)
            {
                AddSignature(uri, localPath, length, etag, hash);
            }
        }

        private static void AddSignature(Uri uri, string localPath, long length, string etag, string hash)
        {
            var x = ReadSigsFile();
            var sigs = x.Root.Element(SIGNATURES);
            // URI matching ignores case, so an existing record is updated in place rather than
            // duplicated.
            var sig = GetSignature(sigs, uri);

            if (sig != null)
            {
                sig.SetAttributeValue(URI, uri.ToString());
                sig.SetAttributeValue(PATH, localPath);
                sig.SetAttributeValue(LENGTH, length);
                sig.SetAttributeValue(ETAG, etag);
                sig.SetAttributeValue(HASH, hash);
            }
            else
            {
                sig = new XElement(SIGNATURE);
                sig.Add(new XAttribute(URI, uri.ToString()));
                sig.Add(new XAttribute(PATH, localPath));
                sig.Add(new XAttribute(LENGTH, length));
                sig.Add(new XAttribute(ETAG, etag));
                sig.Add(new XAttribute(HASH, hash));
                sigs.Add(sig);
            }

            // The whole document is written back on each call, and the last writer inside the lock
            // wins.
            x.Save(GetSignaturesFile());
        }

        private static XElement GetSignature(XElement sigs, Uri uri)
        {
            foreach (var elem in sigs.Elements())
            {
                var el = elem.Attribute(URI);
                // Compares against uri.ToString(), the same form that Add stores.
                if (el != null && el.Value.Equals(uri.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return elem;
                }
            }

            return null;
        }

        private static XElement GetSignature(XDocument x, Uri uri)
        {
            return GetSignature(x.Root.Element(SIGNATURES), uri);
        }

        private static XDocument ReadSigsFile()
        {
            XDocument x;
            try
            {
                var sigsPath = GetSignaturesFile();
                // A missing file is created empty on disk at this point, even when the read comes
                // from Get.
                x = File.Exists(sigsPath) ? XDocument.Load(sigsPath) : CreateSigsFile();
                CheckValidSigsFile(x);
            }
            catch (Exception ex)
            {
                // Unparseable XML, or a document with no signatures element, lands here and is
                // overwritten with an empty file, which drops all earlier records.
                _log.Error(ex);
                x = CreateSigsFile();
            }

            return x;
        }

        private static void CheckValidSigsFile(XDocument x)
        {
            if (!ValidSigsFile(x))
            {
                throw new ApplicationException("Not a valid signatures file");
            }
        }

        private static bool ValidSigsFile(XDocument x)
        {
            return x.Root?.Element(SIGNATURES) != null;
        }

        private static XDocument CreateSigsFile()
        {
            var x = new XDocument();
            var root = new XElement(ROOT);
            root.Add(new XElement(SIGNATURES));
            x.Add(root);

            // Saved at once so later reads find a valid file; the check that follows cannot fail
            // on this freshly built shape.
            x.Save(GetSignaturesFile());

            CheckValidSigsFile(x);

            return x;
        }

        /// <summary>
        /// A missing attribute reads as defValue instead of throwing.
        /// </summary>
        private static string SafeAttribute(XElement elem, string attrName, string defValue = "")
        {
            var att = elem.Attribute(attrName);
            return att?.Value ?? defValue;
        }

        public static DownloadSignatureRecord Get(Uri uri)
        {
            DownloadSignatureRecord result = null;

            var x = ReadSigsFile();
            var sig = GetSignature(x, uri);
            if (sig != null)
            {
                // Length defaults to "0", giving 0, when the attribute is absent; the other fields
                // default to empty strings.
                result = new DownloadSignatureRecord
                    {
                        Uri = uri,
                        Path = SafeAttribute(sig, PATH),
                        Length = Convert.ToInt64(SafeAttribute(sig, LENGTH, "0")),
                        ETag = SafeAttribute(sig, ETAG),
                        Hash = SafeAttribute(sig, HASH)
                    };
            }

            return result;
        }
    }
}
