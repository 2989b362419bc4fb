/*
 * Tracks upload progress in one report shared by every instance and raises Progress with a copy
 * after each change. The setters update the shared report under a lock, then publish a snapshot
 * taken under the same lock, so subscribers never see a half-updated report. Starting a file
 * resets the percentage, and byte counts turn into percentages against the stored size.
 */
namespace SoundBox2014
{
    using System;
    using System.Net.Http;

    class UploadReporter
    {
        public event EventHandler<UploadReport> Progress;

        /// <summary>
        /// Static, so all instances share one report and one lock.
        /// </summary>
        private static readonly UploadReport FReport = new UploadReport();
        private static readonly object FLocker = new object();

        public void OnProgress(UploadReport e)
        {
            // Runs outside the lock, so handlers can call back into this class.
            Progress?.Invoke(this, e);
        }

        private UploadReport Get()
        {
            lock (FLocker)
            {
                // Returns a new object so subscribers cannot change the shared report.
                return new UploadReport
                       {
                           CurrentFileName = FReport.CurrentFileName,
                           SizeInBytes = FReport.SizeInBytes,
                           PercentComplete = FReport.PercentComplete
                       };
            }
        }

        public void Set(string fileName, long sizeInBytes)
        {
            lock (FLocker)
            {
                FReport.CurrentFileName = fileName;
                FReport.SizeInBytes = sizeInBytes;
                FReport.PercentComplete = 0;
            }
            OnProgress(Get());
        }

        public void Clear()
        {
            lock (FLocker)
            {
                FReport.CurrentFileName = string.Empty;
                FReport.SizeInBytes = 0;
                FReport.PercentComplete = 0;
            }
            OnProgress(Get());
        }

        public void Set(long bytesUploaded)
        {
            lock (FLocker)
            {
                if (FReport.SizeInBytes > 0)
                {
                    // For example, 512 bytes of 2048 gives 25; the multiplication comes first, so
                    // integer division does not round small fractions down to zero.
                    FReport.PercentComplete = (int)((bytesUploaded * 100) / FReport.SizeInBytes);
                }
                else
                {
                    // A zero size, as after Clear, reports zero percent rather than dividing by
                    // zero.
                    FReport.PercentComplete = 0;
                }
            }
            OnProgress(Get());
        }
    }

    internal class UploadReport
    {
        public string CurrentFileName { get; set; }

        public long SizeInBytes { get; set; }

        public int PercentComplete { get; set; }
    }
}
