using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;

namespace SoundBox.BibleTexts.Images
{
    /// <summary>
    /// Writes images as PNG files into a folder, named from the scripture text.
    /// </summary>
    public class ImageSave
    {
        private const string INVALID_FILE_NAME_CHARS = "\\/:*?\"<>|";

        private readonly IEnumerable<BitmapSource> _images;
        private readonly string _destinationFolder;
        private readonly string _scriptureText;

        public ImageSave(IEnumerable<BitmapSource> images, string destinationFolder, string scriptureText)
        {
            _images = images;
            _destinationFolder = destinationFolder;
            _scriptureText = scriptureText;
        }

        /// <summary>
        /// Existing files of the same name are replaced.
        /// </summary>
        public void Execute()
        {
            Directory.CreateDirectory(_destinationFolder);
            var images = _images.ToList();
            for (int i = 0; i < images.Count; i++)
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(images[i]));
                using (var stream = File.Create(Path.Combine(_destinationFolder, GetFileName(_scriptureText, i, images.Count))))
                    encoder.Save(stream);
            }
        }

        /// <summary>
        /// "1 John 3:16,17" gives "1 John 3_16,17.png"; with several images each is numbered from 1:
        /// "1 John 3_16,17 (2).png". Characters Windows file names can't hold become '_'.
        /// </summary>
        public static string GetFileName(string scriptureText, int index, int count)
        {
            var name = new StringBuilder();
            foreach (var c in scriptureText.Trim())
                name.Append(c < ' ' || INVALID_FILE_NAME_CHARS.IndexOf(c) >= 0 ? '_' : c);
            if (count > 1)
                name.Append($" ({index + 1})");
            return name.Append(".png").ToString();
        }
    }
}
