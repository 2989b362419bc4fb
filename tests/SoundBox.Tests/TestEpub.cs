/*
 * Builds an EPUB in memory as a zip. The container file points at content.opf under the folder,
 * the package's manifest lists each document, and each document is stored beside the package file.
 * Xhtml wraps a title and body in a minimal XHTML page. Neither method escapes the text it is
 * given.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SoundBox.Tests
{
    /// <summary>
    /// Builds a small EPUB: the container file, a package file listing the given documents, and
    /// the documents themselves (name to XHTML), all under the given folder (OEBPS/ unless told).
    /// </summary>
    public static class TestEpub
    {
        public static byte[] Build(IDictionary<string, string> documents, string folder = "OEBPS/")
        {
            // Manifest ids follow the dictionary's order: i0, i1 and so on.
            var items = string.Concat(documents.Keys.Select((name, i) =>
                $"<item id=\"i{i}\" href=\"{name}\" media-type=\"application/xhtml+xml\"/>"));
            var files = new Dictionary<string, string>
            {
                ["META-INF/container.xml"] = "<container xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\" version=\"1.0\"><rootfiles>" +
                    $"<rootfile full-path=\"{folder}content.opf\" media-type=\"application/oebps-package+xml\"/></rootfiles></container>",
                [folder + "content.opf"] = $"<package xmlns=\"http://www.idpf.org/2007/opf\" version=\"2.0\"><manifest>{items}</manifest></package>",
            };
            // Documents are stored in the same folder as the package file, so the manifest's
            // relative hrefs resolve.
            foreach (var doc in documents)
                files[folder + doc.Key] = doc.Value;

            using var stream = new MemoryStream();
            // The archive must be disposed before ToArray, because the zip's central directory is
            // written only then.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    // Each writer is disposed at the end of its loop pass, closing the entry
                    // before the next is created, since Create mode allows only one open entry at
                    // a time.
                    using var writer = new StreamWriter(zip.CreateEntry(file.Key).Open());
                    writer.Write(file.Value);
                }
            }
            return stream.ToArray();
        }

        public static string Xhtml(string title, string body) =>
            $"<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>{title}</title></head><body>{body}</body></html>";
    }
}
