/*
 * Copies recording files onto a destination drive, filing each under a folder built from the date
 * in its source folder's name, or straight into the drive root. Copy first checks the total size
 * against the drive's free space, then copies the files one by one. It reports through two
 * optional callbacks: OnProgress before each file, and OnCompleted once at the end. Both callbacks
 * carry the drive, so one handler can serve several copiers. OnCompleted gets a null message on
 * success, or a resource string or exception message on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoundBox2014.Properties;

namespace SoundBox2014
{
    class FileCopier
    {
        private readonly string _destDrive;

        /// <summary>
        /// Completion callback signature; a null errMsg means the copy finished without error.
        /// </summary>
        public delegate void OnCompletedEvent(string destDrive, string errMsg);
        public delegate void OnProgressEvent(string destDrive, string msg);

        /// <summary>
        /// Write-only from outside; the private getter is read only by Progress and Completed,
        /// which skip the call when no handler is set.
        /// </summary>
        public OnProgressEvent OnProgress { private get; set; }
        public OnCompletedEvent OnCompleted { private get; set; }

        public FileCopier(string destDrive)
        {
            _destDrive = destDrive;
        }

        /// <summary>
        /// Returns null unless the last path segment is exactly three dash-separated positive
        /// integers forming a real date. "...\2014-06-01" gives 1 June 2014. "2014-6-1-a" has four
        /// parts, and "2014-xx-01" parses xx as 0, so both give null.
        /// </summary>
        public static DateTime? GetDateFromFolderName(string fullPath)
        {
            // We are expecting the path to end in the following format: year-month-day eg: 2013-12-12

            DateTime? rc = null;

            string[] parts = fullPath.Split(Path.DirectorySeparatorChar).Last().Split('-');

            if (parts.Length == 3)
            {
                int year;

                // A TryParse failure leaves the value at 0, which the positive check below
                // rejects.
                int.TryParse(parts[0], out year);

                int month;

                int.TryParse(parts[1], out month);

                int day;

                int.TryParse(parts[2], out day);

                if (year > 0 && month > 0 && day > 0)
                {
                    try
                    {
                        // Month 13 or 30 February passes the positive check but makes the
                        // constructor throw; the catch turns that into null.
                        rc = new DateTime(year, month, day);
                    }
                    catch (Exception) // eg: month out of range
                    {
                        rc = null;
                    }
                }
            }

            return rc;
        }

        /// <summary>
        /// With copyIntoRoot every file lands in the same folder, so files sharing a name overwrite
        /// one another because File.Copy is called with overwrite true.
        /// </summary>
        private string GetDestFolder(string drive, DateTime dt, bool copyIntoRoot)
        {
            // eg X:\MeetingRecordings\2014\06\2014-06-01

            return copyIntoRoot
                ? drive
                : Path.Combine(drive, "MeetingRecordings", dt.ToString("yyyy"), dt.ToString("MM"), dt.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Runs synchronously on the caller's thread and calls OnCompleted exactly once on every
        /// path.
        /// </summary>
        public void Copy(string[] srcFiles, bool copyIntoRoot)
        {
            if (srcFiles == null || srcFiles.Length == 0)
            {
                Completed(Resources.NO_FILES);
                return;
            }

            // Check if there is enough space on the device to copy the files

            long spaceNeed = GetSpaceNeed(srcFiles);

            var di = new DriveInfo(_destDrive);

            // Requires 5% headroom: 100 MB of files needs more than 105 MB free.
            if (spaceNeed*1.05 > di.AvailableFreeSpace) // Give yourself a bit of wiggle room
            {
                Completed(Resources.NO_SPACE);
                return;
            }

            try
            {
                // The "Y" in the progress text counts every entry, including nulls and files later
                // skipped for lacking a dated parent folder.
                int filesMax = srcFiles.Length;
                int filesCopied = 0;
                foreach (var fullPath in srcFiles)
                {
                    if (fullPath != null)
                    {
                        DateTime? dt = GetDateFromFolderName(Path.GetDirectoryName(fullPath));

                        // Files whose parent folder is not a date are skipped without any progress
                        // message.
                        if (dt != null)
                        {
                            string fileName = Path.GetFileName(fullPath);

                            Progress(String.Format(Resources.COPYING_X_OF_Y, filesCopied + 1, filesMax));

                            string destFolder = GetDestFolder(_destDrive, (DateTime)dt, copyIntoRoot);

                            string destFile = Path.Combine(destFolder, fileName);

                            // Creates the whole year/month/day chain when missing, and does
                            // nothing if it already exists.
                            Directory.CreateDirectory(destFolder);

                            File.Copy(fullPath, destFile, true);

                            filesCopied += 1;
                        }
                    }
                }
                Completed(null);
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.Message);
                Completed(ex.Message);
            }
        }

        private void Progress(String msg)
        {
            if (OnProgress != null) OnProgress(_destDrive, msg);
        }

        private void Completed(String errMsg)
        {
            if (OnCompleted != null) OnCompleted(_destDrive, errMsg);
        }

        /// <summary>
        /// Opens the file for reading while sharing read access only, so the open fails while
        /// another handle still has it open for writing. Only IOException is caught; other
        /// exceptions reach the caller.
        /// </summary>
        public static bool IsFileLocked(string filePath)
        {
            FileStream stream = null;

            try
            {
                stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Sums the byte lengths of every listed path, including files that Copy will later skip.
        /// </summary>
        private long GetSpaceNeed(IEnumerable<string> srcFiles)
        {
            long spaceNeeded = 0;

            foreach (var fpath in srcFiles)
            {
                var fi = new FileInfo(fpath);
                spaceNeeded += fi.Length;
            }

            return spaceNeeded;
        }
    }
}
