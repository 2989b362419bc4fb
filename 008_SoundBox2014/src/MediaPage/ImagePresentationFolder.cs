/*
 * Lists the supported image files in one folder, sorted by culture without case, and steps through
 * them with a current index. Every navigation method calls Init, which scans the folder only on
 * first use. Methods return a file path, or null when the requested move or index is out of range.
 * _cachedImageCount is refreshed whenever ImageCount is read, and GetStatus(true) and GetImage use
 * it without recounting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SoundBox.Core;

namespace SoundBox2014.MediaPage
{
    class ImagePresentationFolder
    {
        readonly string _folder;
        List<string> _imageFiles;
        int _currentImageIndex;
        /// <summary>
        /// Stays 0 until ImageCount has been read at least once.
        /// </summary>
        int _cachedImageCount;

        /// <summary>
        /// The list is scanned only once, so the count does not change after the first read.
        /// </summary>
        private int ImageCount
        {
            get
            {
                this.Init();
                _cachedImageCount = _imageFiles.Count;
                return (_cachedImageCount);
            }
        }

        public int CurrentImageIndex
        {
            get { return _currentImageIndex; }
        }

        /// <summary>
        /// Creates an ImagePresentationFolder from the folder given. This will be scanned only for known image files. It will not scan recursively.
        /// </summary>
        public ImagePresentationFolder(string folder)
        {
            _folder = folder;
            // -1 means nothing is selected yet, so the first GetNextImage returns index 0.
            _currentImageIndex = -1;
        }

        public string GetCurrentImage()
        {
            this.Init();

            // With 3 images an index of -1 or 5 is reset to 0; in an empty folder the index
            // becomes 0 and null is returned below.
            if ((_currentImageIndex < 0) || (_currentImageIndex > ImageCount - 1))
                _currentImageIndex = 0;

            if (_currentImageIndex < ImageCount)
                return _imageFiles[_currentImageIndex];
            else
                return (null);
        }

        public string GetNextImage()
        {
            this.Init();

            // No wrap-around: with 3 images at index 2 this returns null and keeps the index.
            if (_currentImageIndex < ImageCount - 1)
            {
                _currentImageIndex++;
                return _imageFiles[_currentImageIndex];
            }
            else
                return (null);
        }

        public string SetImage(int imageIndex)
        {
            this.Init();

            if (imageIndex < ImageCount)
            {
                _currentImageIndex = imageIndex;
                return _imageFiles[_currentImageIndex];
            }
            else
                return (null);
        }

        public string GetPreviousImage()
        {
            this.Init();

            // At index 0 or -1 this returns null and leaves the index unchanged.
            if (_currentImageIndex > 0)
            {
                _currentImageIndex--;
                return _imageFiles[_currentImageIndex];
            }
            else
                return (null);
        }

        /// <summary>
        /// Files added or removed after the first scan are not seen.
        /// </summary>
        void Init()
        {
            if (_imageFiles == null)
            {
                _imageFiles = GetAllImages(_folder);
                _currentImageIndex = -1;
            }
        }

        public static List<string> GetAllImages(string folder)
        {            
            List<string> files = new List<string>();

            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.EnumerateFiles(folder))
                {

                    string[] allowedImages = MediaPlayBackFiles.GetSupportedImageFileExtensions();

                    string extension = Path.GetExtension(file);
                    // Path.GetExtension includes the dot, and matching is ordinal and ignores
                    // case.
                    if ((!string.IsNullOrEmpty(extension)) && allowedImages.Contains(extension, StringComparer.OrdinalIgnoreCase))
                        files.Add(file);
                }
            }

            // A missing folder yields an empty list.
            files.Sort(StringComparer.CurrentCultureIgnoreCase);

            return (files);
        }

        /// <summary>
        /// Gets the current status.
        /// </summary>
        /// <param name="cacheImageCount">if set to <c>true</c>, the last cached image count is used.</param>
        /// <returns></returns>
        public ImageFolderPlayStatus GetStatus(bool cacheImageCount=false)
        {
            return (new ImageFolderPlayStatus()
            {
                NumImages = cacheImageCount ? _cachedImageCount : this.ImageCount,
                CurrentIndex = _currentImageIndex
            });
        }

        public string GetImage(int imageIndex)
        {
            this.Init();

            // Bounded by the cached count instead of a fresh read; returns null when the index is
            // not below it.
            if (imageIndex < _cachedImageCount)
            {
                _currentImageIndex = imageIndex;
                return (_imageFiles[_currentImageIndex]);
            }
            else
                return (null);
        }

        public int GetIndex(string path)
        {
            // A linear search comparing full paths ordinally without case; it also refreshes the
            // cached count and returns -1 when the path is absent.
            for (int index = 0;  index < this.ImageCount; index++)
            {
                if (_imageFiles[index].Equals(path, StringComparison.OrdinalIgnoreCase))
                    return (index);
            }

            return (-1);
        }
    }
}
