// Stands in for the IMAPI2.MediaItem helpers that go with the IMAPI2 interop: a file to be put on a disc.
using System.IO;
using IMAPI2.Interop;

namespace IMAPI2.MediaItem
{
    public interface IMediaItem
    {
        bool AddToFileSystem(IFsiDirectoryItem rootItem);
    }

    public class FileItem : IMediaItem
    {
        private readonly string _path;

        public FileItem(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("The file added to the disc image was not found.", path);
            _path = path;
        }

        /// <summary>Hands the file to the image's root folder under its own name.</summary>
        public bool AddToFileSystem(IFsiDirectoryItem rootItem)
        {
            rootItem.AddFile(Path.GetFileName(_path), _path);
            return true;
        }
    }
}
