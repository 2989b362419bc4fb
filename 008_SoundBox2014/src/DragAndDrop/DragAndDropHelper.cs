/*
 * Copies files and folders that are dropped or pasted onto the media page into the app's media
 * storage, working from the file list in a drag-and-drop data object. CanDropOrPaste accepts data
 * only while every media display on the controller is hidden and at least one dropped path is
 * usable. CopyMediaFiles hands the work to a background task, and each copy step after that runs
 * off the UI thread. Every cursor and folder-watcher change is sent back through the parent
 * window's dispatcher. When the copy finishes, the media page may switch to show the kind of item
 * that was copied last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using log4net;
using SoundBox2014.AppOptions;
using SoundBox2014.FolderManagement;
using SoundBox2014.MediaPage;

namespace SoundBox2014.DragAndDrop
{
    internal class DragAndDropHelper
    {
        /// <summary>
        /// Supplies the display states, the calendar destination, the parent window's dispatcher,
        /// the folder watchers and page switching.
        /// </summary>
        private readonly MediaPageController _mediaPageController;
        /// <summary>
        /// Passed to FolderManager to resolve the default destination folders.
        /// </summary>
        private readonly string _congName;

        public DragAndDropHelper(string congName, MediaPageController mediaPageController)
        {
            _congName = congName;
            _mediaPageController = mediaPageController;
        }

        /// <summary>
        /// Returns false when the controller is null or when any of the video, media, browser or
        /// audio states is not Hidden. Otherwise it returns true only if some dropped path passes
        /// the filter below.
        /// </summary>
        public bool CanDropOrPaste(IDataObject data)
        {
            var result = false;
            if ((_mediaPageController != null) &&
                (_mediaPageController.VideoState == MediaPageMediaState.Hidden) &&
                (_mediaPageController.MediaState == MediaPageMediaState.Hidden) &&
                (_mediaPageController.BrowserState == MediaPageMediaState.Hidden) &&
                (_mediaPageController.AudioState == MediaPageMediaState.Hidden))
            {
                result = GetSupportedDropOrPasteFiles(data).Any();
            }
            return result;
        }

        /// <summary>
        /// Returns an empty list when the data has no FileDrop format. The result keeps the dropped
        /// order.
        /// </summary>
        private static IEnumerable<string> GetSupportedDropOrPasteFiles(IDataObject data)
        {
            var validFiles = new List<string>();
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                var possibleValidFiles = (string[])data.GetData(DataFormats.FileDrop);
                var allSupportedExtensions = MediaPlayBackFiles.AllSupportedExtensions();
                foreach (var path in possibleValidFiles)
                {
                    // Directories are accepted without checking what they contain; CopyImageFolder
                    // filters their files later.
                    if (Directory.Exists(path))
                    {
                        validFiles.Add(path);
                        continue;
                    }
                    var ext = Path.GetExtension(path);
                    // Extensions are compared without regard to case, so "Clip.MP4" passes when
                    // ".mp4" is supported. Paths with no extension are skipped.
                    if (string.IsNullOrEmpty(ext) ||
                        !allSupportedExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    validFiles.Add(path);
                }
            }
            return validFiles;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so anything that touches the UI must go through
        /// Dispatcher.Invoke.
        /// </summary>
        private void InternalCopyMediaFiles(IDataObject data)
        {
            MediaPlayBackType? pageToOpen = null;
            // Invoke blocks until the UI thread has run this, so the folder watchers are already
            // off before the first file is copied.
            _mediaPageController.ParentWindow.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _mediaPageController.EnableFolderWatchers(false);
                });
            try
            {
                var fileList = GetSupportedDropOrPasteFiles(data);
                foreach (var src in fileList)
                {
                    if (string.IsNullOrEmpty(src))
                    {
                        continue;
                    }
                    // Read again for each item. While a media calendar is active, every item goes
                    // into the current calendar folder instead of the per-type folders.
                    var calendarFolder = _mediaPageController.MediaCalendarActive
                        ? _mediaPageController.CurrentMediaCalendarFolder
                        : null;
                    if (Directory.Exists(src))
                    {
                        var dirInfo = new DirectoryInfo(src);
                        var dest = calendarFolder == null
                            ? Path.Combine(FolderManager.GetMediaFileFolder(_congName), dirInfo.Name)
                            : Path.Combine(calendarFolder, dirInfo.Name);
                        // A dropped folder keeps its own name under the destination. For example,
                        // dropping C:\Pics\Trip copies its image files into <media folder>\Trip.
                        CopyImageFolder(src, dest);
                        pageToOpen = MediaPlayBackType.File;
                        continue;
                    }
                    var ext = Path.GetExtension(src);
                    if (string.IsNullOrEmpty(ext))
                    {
                        continue;
                    }
                    string dstFile = null;
                    // Checked in the order website, video, media file. An extension that appears
                    // in more than one list takes the first match, and an extension that matches
                    // none is skipped.
                    if (MediaPlayBackFiles.GetSupportedWebsiteExtensions().Contains(ext, StringComparer.OrdinalIgnoreCase))
                    {
                        dstFile = calendarFolder == null
                            ? Path.Combine(FolderManager.GetWebsitesFolder(_congName), Path.GetFileName(src))
                            : Path.Combine(calendarFolder, Path.GetFileName(src));
                        pageToOpen = MediaPlayBackType.Website;
                    }
                    else if (MediaPlayBackFiles.GetSupportedVideoExtensions().Contains(ext, StringComparer.OrdinalIgnoreCase))
                    {
                        dstFile = calendarFolder == null
                            ? Path.Combine(FolderManager.GetVideoFolder(_congName), GetMediaTitle(src))
                            : Path.Combine(calendarFolder, GetMediaTitle(src));
                        pageToOpen = MediaPlayBackType.Video;
                    }
                    else if (MediaPlayBackFiles.GetSupportedMediaFileExtensions().Contains(ext, StringComparer.OrdinalIgnoreCase))
                    {
                        dstFile = calendarFolder == null
                            ? Path.Combine(FolderManager.GetMediaFileFolder(_congName), GetMediaTitle(src))
                            : Path.Combine(calendarFolder, GetMediaTitle(src));
                        pageToOpen = MediaPlayBackType.File;
                    }
                    if (dstFile != null)
                    {
                        // Overwrites any existing file with the same destination name.
                        File.Copy(src, dstFile, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The first exception stops all remaining items. Files copied before it stay in
                // place.
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }
            finally
            {
                // Runs even after a failure, so the cursor and the folder watchers are always
                // restored. pageToOpen holds the category of the last item that was handled.
                _mediaPageController.ParentWindow.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    _mediaPageController.EnableFolderWatchers(true);
                    if (pageToOpen.HasValue && 
                        (pageToOpen != _mediaPageController.CurrentPage) &&
                        _mediaPageController.MediaState == MediaPageMediaState.Hidden &&
                        _mediaPageController.VideoState == MediaPageMediaState.Hidden &&
                        _mediaPageController.BrowserState == MediaPageMediaState.Hidden)
                    {
                        _mediaPageController.ChangePage(pageToOpen.Value);
                    }
                });
            }
        }

        /// <summary>
        /// Returns at once; a null argument does nothing.
        /// </summary>
        public void CopyMediaFiles(IDataObject data)
        {
            if (data == null)
            {
                return;
            }
            Task.Run(() => { InternalCopyMediaFiles(data); });
        }

        /// <summary>
        /// Copies only top-level files whose extension is a supported image type. Subfolders and
        /// all other files are ignored, and existing files are overwritten.
        /// </summary>
        private void CopyImageFolder(string srcFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
            {
                Utils.CreateDirectory(destFolder);
            }
            var imageExtensions = MediaPlayBackFiles.GetSupportedImageFileExtensions();
            foreach (var f in Directory.GetFiles(srcFolder, "*.*", SearchOption.TopDirectoryOnly))
            {
                if (string.IsNullOrEmpty(f))
                {
                    continue;
                }
                var ext = Path.GetExtension(f);
                if (string.IsNullOrEmpty(ext) ||
                    !imageExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }
                var dest = Path.Combine(destFolder, Path.GetFileName(f));
                File.Copy(f, dest, true);
            }
        }
        
        /// <summary>
        /// When the rename option is on and the file is .mp4, .m4v, .mp3 or .mkv, the name is built
        /// from the tag title. New lines and invalid file-name characters are removed and the
        /// original extension is appended, so a title "Song: One" on an .mp3 file becomes "Song
        /// One.mp3".
        /// </summary>
        private string GetMediaTitle(string f)
        {
            string destFileName = null;
            if (ApplicationOptions.Instance.MediaGeneral.RenameMediaOnDragAndDrop)
            {
                var ext = Path.GetExtension(f);
                if (ext != null)
                {
                    if (ext.Equals(".mp4", StringComparison.OrdinalIgnoreCase) ||
                        ext.Equals(".m4v", StringComparison.OrdinalIgnoreCase) ||
                        ext.Equals(".mp3", StringComparison.OrdinalIgnoreCase) ||
                        ext.Equals(".mkv", StringComparison.OrdinalIgnoreCase))
                    {
                        using (var mediaFile = TagLib.File.Create(f))
                        {
                            mediaFile.Mode = TagLib.File.AccessMode.Read;
                            if (!string.IsNullOrEmpty(mediaFile.Tag.Title))
                            {
                                destFileName =
                                    Path.GetInvalidFileNameChars()
                                        .Aggregate(
                                            Utils.StripNewLines(mediaFile.Tag.Title),
                                            (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), string.Empty)) + ext;
                            }
                        }
                    }
                }
            }
            // Falls back to the original file name when the option is off, the extension is not
            // listed, or the title is empty.
            return destFileName ?? Path.GetFileName(f);
        }
    }
}
