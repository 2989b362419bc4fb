// Stands in for the IMAPI2 COM interop (Windows CD/DVD burning, a device): the members SoundBox2014 calls.
// The machine has one recorder holding a blank writable disc. The disc is a folder of this machine,
// $SOUNDBOX_DISC_FOLDER (default: SoundBoxDisc in the temp folder), which is also the recorder's
// volume path. The file system image lists the files added to its root; Write copies them into the
// folder, reporting progress after each file; ejecting does nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop
{
    public enum IMAPI_BURN_VERIFICATION_LEVEL { IMAPI_BURN_VERIFICATION_NONE }

    public enum IMAPI_FORMAT2_DATA_WRITE_ACTION { IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA }

    [Flags]
    public enum FsiFileSystems { FsiFileSystemISO9660 = 1, FsiFileSystemJoliet = 2 }

    public delegate void DiscFormat2Data_EventHandler([In] object sender, [In] object progress);

    public delegate void DFileSystemImage_EventHandler([In] object sender, [In] string currentFile, [In] int copiedSectors, [In] int totalSectors);

    /// <summary>The one recorder and the folder that stands for its disc.</summary>
    internal static class Disc
    {
        internal const string RecorderId = "SoundBox disc recorder";
        internal const int E_INVALIDARG = unchecked((int)0x80070057);
        internal const int E_IMAPI_REQUEST_CANCELLED = unchecked((int)0xC0AA0002);

        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("SOUNDBOX_DISC_FOLDER");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "SoundBoxDisc") : folder;
            }
        }

        /// <summary>2048-byte sectors a file takes.</summary>
        internal static int Sectors(string file) => (int)((new FileInfo(file).Length + 2047) / 2048);
    }

    public interface IDiscRecorder2
    {
        void InitializeDiscRecorder(string recorderUniqueId);
        void EjectMedia();
        object[] VolumePathNames { get; }
    }

    public interface IDiscFormat2Data
    {
        IDiscRecorder2 Recorder { set; }
        string ClientName { set; }
        bool ForceMediaToBeClosed { set; }
        bool MediaHeuristicallyBlank { get; }
        object[] MultisessionInterfaces { get; }
        void Write(IStream data);
        void CancelWrite();
    }

    public interface IBurnVerification
    {
        IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { set; }
    }

    public interface IDiscFormat2DataEventArgs
    {
        int ElapsedTime { get; }
        int RemainingTime { get; }
        int TotalTime { get; }
        IMAPI_FORMAT2_DATA_WRITE_ACTION CurrentAction { get; }
        int StartLba { get; }
        int SectorCount { get; }
        int LastReadLba { get; }
        int LastWrittenLba { get; }
        int TotalSystemBuffer { get; }
        int UsedSystemBuffer { get; }
        int FreeSystemBuffer { get; }
    }

    public interface IFsiDirectoryItem
    {
        /// <summary>Adds a file of this machine at path (a name inside the image).</summary>
        void AddFile(string path, string sourceFile);
    }

    public interface IFileSystemImageResult
    {
        IStream ImageStream { get; }
    }

    public class MsftDiscMaster2
    {
        public bool IsSupportedEnvironment => true;
        public int Count => 1;
        public string this[int index] => index == 0 ? Disc.RecorderId : throw new ArgumentOutOfRangeException(nameof(index));
    }

    public class MsftDiscRecorder2 : IDiscRecorder2
    {
        public void InitializeDiscRecorder(string recorderUniqueId)
        {
            if (recorderUniqueId != Disc.RecorderId) throw new COMException("No recorder has this id.", Disc.E_INVALIDARG);
        }

        /// <summary>The folder stays where it is.</summary>
        public void EjectMedia() { }
        public object[] VolumePathNames => new object[] { Disc.Folder };
    }

    public class MsftDiscFormat2Data : IDiscFormat2Data, IBurnVerification
    {
        volatile bool _cancelled;

        public event DiscFormat2Data_EventHandler Update;

        public IDiscRecorder2 Recorder { set { } }
        public string ClientName { set { } }
        public bool ForceMediaToBeClosed { set { } }
        /// <summary>The disc is blank while its folder holds nothing.</summary>
        public bool MediaHeuristicallyBlank => !Directory.Exists(Disc.Folder) || Directory.GetFileSystemEntries(Disc.Folder).Length == 0;
        public object[] MultisessionInterfaces => Array.Empty<object>();
        public IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { set { } }

        /// <summary>Copies the image's files into the disc folder; after each file Update tells the sectors written.</summary>
        public void Write(IStream data)
        {
            var files = ((FileSystemImageResult)data).Files;
            var progress = new WriteProgress { CurrentAction = IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA };
            foreach (var file in files.Values) progress.SectorCount += Disc.Sectors(file);

            Directory.CreateDirectory(Disc.Folder);
            var clock = Stopwatch.StartNew();
            foreach (var file in files)
            {
                if (_cancelled) throw new COMException("The write was cancelled.", Disc.E_IMAPI_REQUEST_CANCELLED);
                File.Copy(file.Value, Path.Combine(Disc.Folder, file.Key), true);

                progress.LastWrittenLba = progress.LastReadLba += Disc.Sectors(file.Value);
                progress.ElapsedTime = (int)clock.Elapsed.TotalSeconds;
                progress.TotalTime = progress.LastWrittenLba == 0 ? 0 : (int)(clock.Elapsed.TotalSeconds * progress.SectorCount / progress.LastWrittenLba);
                progress.RemainingTime = progress.TotalTime - progress.ElapsedTime;
                Update?.Invoke(this, progress);
            }
        }

        public void CancelWrite() => _cancelled = true;
    }

    /// <summary>Figures of the write in progress (no system buffer: the copy goes straight to the folder).</summary>
    internal sealed class WriteProgress : IDiscFormat2DataEventArgs
    {
        public int ElapsedTime { get; set; }
        public int RemainingTime { get; set; }
        public int TotalTime { get; set; }
        public IMAPI_FORMAT2_DATA_WRITE_ACTION CurrentAction { get; set; }
        public int StartLba { get; set; }
        public int SectorCount { get; set; }
        public int LastReadLba { get; set; }
        public int LastWrittenLba { get; set; }
        public int TotalSystemBuffer { get; set; }
        public int UsedSystemBuffer { get; set; }
        public int FreeSystemBuffer { get; set; }
    }

    /// <summary>The image is its own root folder: each file added there raises Update with its sectors.</summary>
    public class MsftFileSystemImage : IFsiDirectoryItem
    {
        readonly Dictionary<string, string> _files = new Dictionary<string, string>();

        public event DFileSystemImage_EventHandler Update;

        public FsiFileSystems FileSystemsToCreate { get; set; }
        public string VolumeName { get; set; }
        public object[] MultisessionInterfaces { get; set; }
        public IFsiDirectoryItem Root => this;
        public void ChooseImageDefaults(IDiscRecorder2 recorder) { }
        /// <summary>The files of earlier sessions stay in the disc folder, so there is nothing to bring in.</summary>
        public void ImportFileSystem() { }
        public IFileSystemImageResult CreateResultImage() => new FileSystemImageResult(_files);

        void IFsiDirectoryItem.AddFile(string path, string sourceFile)
        {
            _files.Add(path, sourceFile);
            int sectors = Disc.Sectors(sourceFile);
            Update?.Invoke(this, sourceFile, sectors, sectors);
        }
    }

    /// <summary>The result image: the files by their names on the disc, which only MsftDiscFormat2Data.Write reads.</summary>
    internal sealed class FileSystemImageResult : IFileSystemImageResult, IStream
    {
        internal FileSystemImageResult(IDictionary<string, string> files) => Files = new Dictionary<string, string>(files);

        internal IReadOnlyDictionary<string, string> Files { get; }

        public IStream ImageStream => this;

        static NotSupportedException Unread() => new NotSupportedException("The image is read by MsftDiscFormat2Data.Write only.");
        void IStream.Read(byte[] pv, int cb, IntPtr pcbRead) => throw Unread();
        void IStream.Write(byte[] pv, int cb, IntPtr pcbWritten) => throw Unread();
        void IStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) => throw Unread();
        void IStream.SetSize(long libNewSize) => throw Unread();
        void IStream.CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) => throw Unread();
        void IStream.Commit(int grfCommitFlags) => throw Unread();
        void IStream.Revert() => throw Unread();
        void IStream.LockRegion(long libOffset, long cb, int dwLockType) => throw Unread();
        void IStream.UnlockRegion(long libOffset, long cb, int dwLockType) => throw Unread();
        void IStream.Stat(out STATSTG pstatstg, int grfStatFlag) => throw Unread();
        void IStream.Clone(out IStream ppstm) => throw Unread();
    }
}
