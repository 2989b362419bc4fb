/*
 * Keeps view settings (zoom, centre x/y, page) for each image on each monitor in one XML file
 * under the application data folder, shaped as root/files/file with one attribute per setting.
 * ImageFileAdjustments converts one file element to and from properties, reading doubles with
 * invariant culture and falling back to defaults when an attribute is missing or cannot be parsed.
 * MediaControlFile loads the XDocument lazily into a cached field, finds entries by name plus
 * monitor ignoring case, updates or appends them on Save and writes the whole document back. A
 * load or purge that throws deletes the file, and the next insert recreates an empty one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using SoundBox2014.FolderManagement;

namespace SoundBox2014.FilePresentation
{
    /// <summary>
    /// One image's saved view on one monitor; Name holds the image path and Monitor the monitor
    /// device name, and together they form the lookup key in MediaControlFile.
    /// </summary>
    public class ImageFileAdjustments
    {
        public string Name { get; set; }
        public double Zoom { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public int Page { get; set; }
        public string Monitor { get; set; }

        /// <summary>
        /// A missing attribute reads as an empty string rather than null.
        /// </summary>
        private string GetStringValue(XElement x, string attrName)
        {
            XAttribute a = x.Attribute(attrName);
            return a != null ? (string) a : string.Empty;
        }

        /// <summary>
        /// Both a missing attribute and unparsable text yield defValue, so a zoom attribute of
        /// "abc" loads as 1 and an x attribute of "abc" loads as 0.
        /// </summary>
        private double GetDoubleValue(XElement x, string attrName, double defValue)
        {
            XAttribute a = x.Attribute(attrName);

            if (a == null) return defValue;

            double d;

            // Invariant culture matches how SaveToXml writes the numbers, so "1.5" reads back as
            // 1.5 whatever the machine's locale.
            if (!double.TryParse((string)a, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                d = defValue;
            }

            return d;
        }
        private int GetIntValue(XElement x, string attrName)
        {
            XAttribute a = x.Attribute(attrName);

            if (a == null) return 0;
            
            int i;
            
            // On failure TryParse sets i to 0, so a bad page value also loads as 0.
            int.TryParse((string) a, out i);
            
            return i;
        }
        /// <summary>
        /// Zoom defaults to 1 while x, y and page default to 0 when their attributes are absent.
        /// </summary>
        public void LoadFromXml(XElement x)
        {
            Name = GetStringValue(x, "name");
            Zoom = GetDoubleValue(x, "zoom", 1);
            X = GetDoubleValue(x, "x", 0);
            Y = GetDoubleValue(x, "y", 0);
            Page = GetIntValue(x, "page");
            Monitor = GetStringValue(x, "monitor");
        }

        /// <summary>
        /// Builds a fresh file element for InsertFileEntry; XAttribute formats the doubles itself,
        /// so it needs no culture argument.
        /// </summary>
        public XElement CreateNewFileEntry()
        {
            return new XElement("file",new XAttribute("name",Name), new XAttribute("zoom", Zoom), new XAttribute("x", X), new XAttribute("y", Y), new XAttribute("page", Page), new XAttribute("monitor", Monitor));
        }
        /// <summary>
        /// Writes into an existing element in place, keeping the element and any other attributes
        /// it carries.
        /// </summary>
        public void SaveToXml(XElement x)
        {
            StoreAttribute(x, "name", Name);
            StoreAttribute(x, "zoom", Zoom.ToString(CultureInfo.InvariantCulture));
            StoreAttribute(x, "x", X.ToString(CultureInfo.InvariantCulture));
            StoreAttribute(x, "y", Y.ToString(CultureInfo.InvariantCulture));
            StoreAttribute(x, "page", Page.ToString(CultureInfo.InvariantCulture));
            StoreAttribute(x, "monitor", Monitor);
        }

        /// <summary>
        /// Adds the attribute when absent and overwrites its value otherwise, so repeated saves
        /// never duplicate an attribute.
        /// </summary>
        private void StoreAttribute(XElement fileEntry, string attrName,string value)
        {
            if (fileEntry.Attribute(attrName) == null)
            {
                fileEntry.Add(new XAttribute(attrName, value));
            }
            else
            {
                fileEntry.Attribute(attrName).Value = value;
            }
        }
    }

    /// <summary>
    /// Owns the on-disk control file; each public method calls Load first, so the document is read
    /// from disk once and then reused from _doc.
    /// </summary>
    public class MediaControlFile
    {
        /// <summary>
        /// Null until a successful load; stays null while the file is absent or unreadable, which
        /// GetFilesRoot reports as no files root.
        /// </summary>
        private XDocument _doc;

        private string GetControlFilePath()
        {
            return Path.Combine(FolderManager.GetAppDataFolder(), "media_control_file_1.xml");
        }
        /// <summary>
        /// Writes an empty root/files document, then clears the cache so that Load reads the new
        /// file back from disk.
        /// </summary>
        private void CreateFile()
        {
            XDocument doc = new XDocument();
            XElement r = new XElement("root");

            doc.Add(r);
            r.Add(new XElement("files"));

            doc.Save(GetControlFilePath());
            _doc = null;
            Load();
        }

        private void Load()
        {
            // Returns at once when a document is cached, so later changes to the file on disk are
            // not seen.
            if (_doc != null) return;

            string fileName = GetControlFilePath();
            // With no file the cache stays null; the file is first created by InsertFileEntry
            // during a Save.
            if (!File.Exists(fileName)) return;
            
            try
            {
                _doc = XDocument.Load(fileName);
            }
            
            catch (Exception ex)
            {
                // An unreadable file is deleted so that the next insert starts over with an empty
                // document, at the cost of every stored entry.
                File.Delete(fileName);
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
                _doc = null;
            }
        }

        private XElement GetFilesRoot()
        {
            XElement root = null;

            Load();

            if (_doc?.Root != null)
            {
                root = _doc.Root.Element("files");
            }

            return root;
        }

        /// <summary>
        /// Returns the first file element whose name and monitor both match ignoring case, or null
        /// when there is no match or no files root.
        /// </summary>
        private XElement GetFileElement(string mediaFileName,string monitorName)
        {
            XElement fileEntry = null;
            XElement files = GetFilesRoot();

            if (files == null) return fileEntry;
           
            foreach(XElement x in files.Elements("file"))
            {
                string name = x.Attribute("name").Value;
                string monitor = x.Attribute("monitor").Value;
                    
                if (name.Equals(mediaFileName, StringComparison.OrdinalIgnoreCase) &&
                    monitor.Equals(monitorName,StringComparison.OrdinalIgnoreCase))
                {
                    fileEntry = x;
                    break;
                }
            }

            return fileEntry;
        }

        /// <summary>
        /// Returns null when nothing is stored for the pair, which callers use to keep the default
        /// view.
        /// </summary>
        public ImageFileAdjustments GetFileAdjustments( string mediaFileName,string monitorName)
        {
            ImageFileAdjustments adjustments = null;
            XElement fileEntry = GetFileElement(mediaFileName,monitorName);

            if (fileEntry != null)
            {
                adjustments = new ImageFileAdjustments();
                adjustments.LoadFromXml(fileEntry);
            }

            return adjustments;
        }

        /// <summary>
        /// Updates the matching entry or appends a new one, then saves the whole cached document;
        /// exceptions are logged, not thrown.
        /// </summary>
        public void Save(ImageFileAdjustments adjustments)
        {
            try
            {
                XElement fileEntry = GetFileElement(adjustments.Name, adjustments.Monitor);

                if (fileEntry != null)
                {
                    adjustments.SaveToXml(fileEntry);
                }
                else
                {
                    InsertFileEntry(adjustments);
                }

                _doc.Save(GetControlFilePath());
            }
            catch(Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
        }

        /// <summary>
        /// Loops until a files root exists, creating the file whenever GetFilesRoot returns null,
        /// then appends the new entry.
        /// </summary>
        private void InsertFileEntry(ImageFileAdjustments adjustments)
        {
            int retryCnt = 0;

            while (true)
            {
                if (retryCnt == 3)
                {
                    SoundBoxEventLog.WriteEventLogError("Corrupt media control file");
                }

                XElement files = GetFilesRoot();

                if (files == null)
                {
                    CreateFile();
                    retryCnt++;
                }
                else
                {
                    files.Add(adjustments.CreateNewFileEntry());
                    break;
                }
            }
        }
        /// <summary>
        /// Drops every entry whose name no longer exists as a file on disk and saves only if
        /// something was removed.
        /// </summary>
        public void Purge()
        {
            string fileName = GetControlFilePath();

            if (!File.Exists(fileName)) return;

            bool dirty = false;

            try
            {
                Load();

                // Matches are collected first and removed afterwards, because removing elements
                // while the lazy Elements sequence is still being walked would disturb the loop.
                var elementsToRemove = new System.Collections.Generic.List<XElement>();

                XElement files = GetFilesRoot();

                if (files != null)
                {
                    foreach (XElement x in files.Elements("file"))
                    {
                        string name = x.Attribute("name").Value;

                        if (!File.Exists(name))
                        {
                            elementsToRemove.Add(x);
                            dirty = true;
                        }
                    }

                    if (dirty)
                    {
                        foreach (var element in elementsToRemove)
                        {
                            element.Remove();
                        }

                        _doc?.Save(fileName);
                    }
                }
            }

            catch (Exception ex)
            {
                // Any failure during the purge deletes the control file and clears the cache, as
                // Load does.
                File.Delete(fileName);
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
                _doc = null;
            }
        }
    }
}
