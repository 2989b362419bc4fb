/*
 * Represents one entry in the media list for WPF data binding: each item carries a name, subtitle,
 * file path and icon, and derives from them a colour bar brush, tooltip size and placement, and a
 * thumbnail. The static TargetMonitor and MediaControlFile are shared by every item and feed the
 * tooltip height, zoom and centre lookups; until they are set, those properties return fixed
 * defaults. The extension of FullPath decides whether the item counts as an image or a video,
 * which gates the tooltip and picks the thumbnail routine. Only Subtitle and Icon raise
 * PropertyChanged; the derived properties are recomputed on every read.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoundBox2014.AppOptions;
using SoundBox2014.FilePresentation;
using JetBrains.Annotations;

namespace SoundBox2014.POCO
{
    sealed class MediaListItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so one monitor applies to all items; assigning it raises no change notification,
        /// so bound tooltip values only reflect it when they are next read.
        /// </summary>
        public static System.Windows.Forms.Screen TargetMonitor { get; set; }
        public static MediaControlFile MediaControlFile { get; set; }

        /// <summary>
        /// Brushes shared by all items, one for each listing-code part that ColorBarBrush
        /// recognises.
        /// </summary>
        private static SolidColorBrush _treasuresBrush = (SolidColorBrush)(new BrushConverter()).ConvertFrom("#606A70");
        private static SolidColorBrush _ministryBrush = (SolidColorBrush)(new BrushConverter()).ConvertFrom("#C18626");
        private static SolidColorBrush _livingBrush = (SolidColorBrush)(new BrushConverter()).ConvertFrom("#961526");
        private static SolidColorBrush _publicTalkBrush = (SolidColorBrush)(new BrushConverter()).ConvertFrom("#3A5684");
        private static SolidColorBrush _wtStudyBrush = (SolidColorBrush)(new BrushConverter()).ConvertFrom("#519085");

        public string Name { get; set; }

        private string _subTitle;
        public string Subtitle
        {
            get { return _subTitle; }
            set
            {
                // A null backing field always takes the new value and raises the event, even when
                // the new value is also null; otherwise the event fires only when the text
                // differs.
                if( _subTitle == null || !_subTitle.Equals(value) )
                {
                    _subTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        public string FullPath { get; set; }

        private string _icon;
        public string Icon {

            get { return _icon; }

            set
            {
                // Ordinal comparison, so the event is raised only when the icon text changes.
                if (!_icon.Equals(value))
                {
                    _icon = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Uses only the file-name part of FullPath; an empty or missing file name gives null
        /// without consulting MediaListingCode.
        /// </summary>
        private string GetListingCode()
        {
            string listingCode = null;
            string filename = Path.GetFileName(FullPath);

            if( !string.IsNullOrEmpty(filename) )
            {
                listingCode = MediaListingCode.GetListingCode(filename);
            }

            return listingCode;
        }

        private bool HasListingCode => !string.IsNullOrEmpty(GetListingCode());

        public Brush ColorBarBrush
        {
            get
            {
                // With colour bars turned off in the options, the property returns null.
                if (ApplicationOptions.Instance.MediaGeneral.ColorBars)
                {
                    string listingCode = GetListingCode();

                    // The code is first classed as mid-week or weekend, then its part selects one
                    // of the five brushes; a part not listed in the switch, or a code that is
                    // neither, falls through to null.
                    if (MediaListingCode.MidWeekOrWeekend(listingCode) == MidWeekOrWeekend.MidWeek)
                    {
                        switch (MediaListingCode.GetMidWeekPart(listingCode))
                        {
                            case MidWeekPart.Treasures:
                                return _treasuresBrush;
                            case MidWeekPart.Ministry:
                                return _ministryBrush;
                            case MidWeekPart.Living:
                                return _livingBrush;
                        }
                    }
                    else if (MediaListingCode.MidWeekOrWeekend(listingCode) == MidWeekOrWeekend.Weekend)
                    {
                        switch (MediaListingCode.GetWeekendPart(listingCode))
                        {
                            case WeekendPart.PublicTalk:
                                return _publicTalkBrush;
                            case WeekendPart.WtStudy:
                                return _wtStudyBrush;
                        }
                    }
                }

                return null;
            }
        }


        /// <summary>
        /// True only when tooltips are enabled in the options and the extension is a supported
        /// image or video type.
        /// </summary>
        public bool CanShowTooltip  => 
            ApplicationOptions.Instance.MediaGeneral.ItemTooltips && (IsImageFile || IsVideoFile);

        private bool IsImageFile
        {
            get
            {
                var supportedFileExtensions = MediaPlayBackFiles.GetSupportedImageFileExtensions();
                string ext = Path.GetExtension(FullPath);
                // Case is ignored, so an upper-case extension still matches; a path without an
                // extension is never treated as an image.
                return !string.IsNullOrEmpty(ext) && supportedFileExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase);
            }
        }

        private bool IsVideoFile
        {
            get
            {
                var supportedFileExtensions = MediaPlayBackFiles.GetSupportedVideoExtensions();
                string ext = Path.GetExtension(FullPath);
                return !string.IsNullOrEmpty(ext) && supportedFileExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase);
            }
        }


        public double TooltipWidth => 400;

        public double TooltipHeight {
            get {
                if (TargetMonitor != null)
                {
                    // Keeps the tooltip at the working area's aspect ratio for the fixed 400
                    // width; for example, a 1920 by 1080 working area gives 1080 * 400 / 1920 =
                    // 225.
                    return TargetMonitor.WorkingArea.Height * 400d / TargetMonitor.WorkingArea.Width;
                }
                return 250;
            }
        }

        public double TooltipImageZoom
        {
            get
            {
                // Looks up this file's adjustments for the target monitor by device name; missing
                // static context, no record, or any exception from the lookup all yield a zoom of
                // 1.
                if( MediaControlFile != null && TargetMonitor != null)
                {
                    try
                    {
                        var fileAdjustments = MediaControlFile.GetFileAdjustments(FullPath, TargetMonitor.DeviceName);
                        if (fileAdjustments != null)
                        {
                            return fileAdjustments.Zoom;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return 1;
            }
        }

        public Point TooltipCentrePos
        {
            get
            {
                // Same lookup as TooltipImageZoom, returning the stored X and Y, with 0.5, 0.5 as
                // the fallback.
                if (MediaControlFile != null && TargetMonitor != null)
                {
                    try
                    {
                        var fileAdjustments = MediaControlFile.GetFileAdjustments(FullPath, TargetMonitor.DeviceName);
                        if ( fileAdjustments != null )
                        {
                            return new Point(fileAdjustments.X, fileAdjustments.Y);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return new Point(0.5, 0.5);
            }
        }

        

        public BitmapSource Thumbnail
        {
            get
            {
                try
                {
                    // Image extensions are checked first, so the image routine wins if an
                    // extension appears in both lists; any failure gives null instead of an
                    // exception, and a new thumbnail is built on every read.
                    if( IsImageFile )
                    {
                        return VideoThumbs.CreateThumbnail(FullPath);
                    }
                    if (IsVideoFile)
                    {
                        return VideoThumbs.CreateVideoThumbnail(FullPath, true);
                    }
                }
                catch (Exception)
                {
                }

                return null;
            }
        }

        public MediaListItem()
        {
            // Starting value that the Icon setter compares against, so the backing field must not
            // be null.
            _icon = "icon.ico";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocatorAttribute]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsIdentical(MediaListItem rhs)
        {
            // Subtitle goes through the static string.Equals, so two null subtitles count as
            // equal; Name and FullPath use ordinal instance equality.
            return Name.Equals(rhs.Name) && string.Equals(Subtitle, rhs.Subtitle) && FullPath.Equals(rhs.FullPath);
        }
    }
}
