// Stands in for the IMAPI2 COM interop (Windows CD/DVD burning, a device): the members SoundBox2014 calls.
// This machine has no IMAPI2 service, so each COM class answers as Windows does when a class is not
// registered: creating it throws a COMException (REGDB_E_CLASSNOTREG). Callers then see no disc writer.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop
{
    public enum IMAPI_BURN_VERIFICATION_LEVEL { IMAPI_BURN_VERIFICATION_NONE, IMAPI_BURN_VERIFICATION_QUICK, IMAPI_BURN_VERIFICATION_FULL }

    public enum IMAPI_FORMAT2_DATA_WRITE_ACTION
    {
        IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED
    }

    [Flags]
    public enum FsiFileSystems { FsiFileSystemNone = 0, FsiFileSystemISO9660 = 1, FsiFileSystemJoliet = 2 }

    public delegate void DiscFormat2Data_EventHandler([In] object sender, [In] object progress);

    public delegate void DFileSystemImage_EventHandler([In] object sender, [In] string currentFile, [In] int copiedSectors, [In] int totalSectors);

    internal static class Service
    {
        internal const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        internal static COMException Absent() => new COMException("Class not registered: IMAPI2 is not available on this machine.", REGDB_E_CLASSNOTREG);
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
        public MsftDiscMaster2() => throw Service.Absent();

        public bool IsSupportedEnvironment => false;
        public int Count => 0;
        public string this[int index] => throw new ArgumentOutOfRangeException(nameof(index));
    }

    public class MsftDiscRecorder2 : IDiscRecorder2
    {
        public MsftDiscRecorder2() => throw Service.Absent();

        public void InitializeDiscRecorder(string recorderUniqueId) => throw Service.Absent();
        public void EjectMedia() => throw Service.Absent();
        public object[] VolumePathNames => Array.Empty<object>();
    }

    public class MsftDiscFormat2Data : IDiscFormat2Data, IBurnVerification
    {
        public MsftDiscFormat2Data() => throw Service.Absent();

        public event DiscFormat2Data_EventHandler Update;

        public IDiscRecorder2 Recorder { set { } }
        public string ClientName { set { } }
        public bool ForceMediaToBeClosed { set { } }
        public bool MediaHeuristicallyBlank => true;
        public object[] MultisessionInterfaces => Array.Empty<object>();
        public IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { set { } }
        public void Write(IStream data) => throw Service.Absent();
        public void CancelWrite() => throw Service.Absent();
    }

    public class MsftFileSystemImage
    {
        public MsftFileSystemImage() => throw Service.Absent();

        public event DFileSystemImage_EventHandler Update;

        public FsiFileSystems FileSystemsToCreate { get; set; }
        public string VolumeName { get; set; }
        public object[] MultisessionInterfaces { get; set; }
        public IFsiDirectoryItem Root => throw Service.Absent();
        public void ChooseImageDefaults(IDiscRecorder2 recorder) => throw Service.Absent();
        public void ImportFileSystem() => throw Service.Absent();
        public IFileSystemImageResult CreateResultImage() => throw Service.Absent();
    }
}
