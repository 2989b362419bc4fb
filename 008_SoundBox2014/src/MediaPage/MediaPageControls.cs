/*
 * Groups the media page's WPF controls so other code can reach them through one object, and adds
 * two count caches used when presenting files. The constructor places three hidden
 * image-navigation buttons into the given grid. The remaining control properties are assigned by
 * the caller and must be set before SetVideoPosition or HideLabels use them. PdfPageCountCache and
 * PresentationImageCountCache each store a count per path in a dictionary. Only positive counts
 * are cached, so a zero result is recomputed on the next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using SoundBox2014.FolderManagement;
using SoundBox2014.MediaPage;
using SoundBox2014.Properties;

// ReSharper disable once CheckNamespace
namespace SoundBox2014.MediaPage
{
    #region MediaPage controls class

    public class MediaPageControls
    {
        private readonly Grid _btnGrid;
        private Button _navNext;
        private Button _autoRun;
        private Button _navPrevious;

        public ComboBox TargetMonitor { get; set; }
        public LockableToggleButton VideosToggle { get; set; }
        public LockableToggleButton WebsitesToggle { get; set; }
        public LockableToggleButton FilesToggle { get; set; }
        public ListBox MediaItemsList { get; set; }
        public Slider ProgressSlider { get; set; }
        public ProgressBar ProgressBar { get; set; }
        public Button Button1 { get; set; }
        public Button Button2 { get; set; }
        public TextBlock Label1 { get; set; }
        public TextBlock Label2 { get; set; }
        public TextBlock Label3 { get; set; }
        public Button FolderButton { get; set; }
        public ComboBox TimerTargetMonitor { get; set; }
        public ToggleButton CalendarBtn { get; set; }
        public Border CalPanel { get; set; }
        public Button CalPrevBtn { get; set; }
        public Button CalNextBtn { get; set; }
        public Run CalDateStr { get; set; }
        public Button NavNext { get { return _navNext; } }
        public Button AutoRun { get { return _autoRun; } }
        public Button NavPrev { get { return _navPrevious; } }

        public MediaPageControls(Grid btnGrid)
	    {
	        _btnGrid = btnGrid;
	        CreateImagePresentationNavButtons();
	    }

        /// <summary>
        /// Grid columns 2, 3 and 4 hold the previous, auto-run and next buttons, and all three
        /// start hidden.
        /// </summary>
        private void CreateImagePresentationNavButtons()
        {
            _navPrevious = CreateImageNavButton(Resources.NavPrev, 2);
	        _autoRun = CreateImageNavButton(Resources.NavAuto, 3);
	        _navNext = CreateImageNavButton(Resources.NavNext, 4);
        }

        /// <summary>
        /// Hidden rather than collapsed, so each button keeps its space in the grid layout while
        /// not shown.
        /// </summary>
        private Button CreateImageNavButton(System.Drawing.Bitmap bmp, Int32 gridColumn)
        {
            var button = new Button
            {
                Content = new Image{ Source = Utils.FromBitMap(bmp) },
                Margin = new Thickness(4, 6, 4, 6),
                Visibility = Visibility.Hidden
            };

            _btnGrid.Children.Add(button);
            Grid.SetColumn(button, gridColumn);

            return button;
        }

        /// <summary>
        /// Moves both the progress bar and the slider to the same millisecond value, then updates
        /// the time text.
        /// </summary>
        public void SetVideoPosition(Double ms)
        {
            ProgressBar.Value = ms;
	        ProgressSlider.Value = ms;
            SetVideoPositionDisplay(ms);
        }

	    /// <summary>
	    /// Shows hours, minutes and seconds only, so 3,723,500 ms gives 01:02:03. Because hh is the
	    /// hours component, 25 hours shows as 01:00:00.
	    /// </summary>
	    private void SetVideoPositionDisplay(double ms)
	    {
            Label3.Text = TimeSpan.FromMilliseconds(ms).ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// Hides and clears all three labels, including the position text written by
        /// SetVideoPositionDisplay.
        /// </summary>
        public void HideLabels()
        {
            Label1.Visibility = Visibility.Hidden;
            Label1.Text = String.Empty;

            Label2.Visibility = Visibility.Hidden;
            Label2.Text = String.Empty;

            Label3.Visibility = Visibility.Hidden;
            Label3.Text = String.Empty;
        }
    }

    #endregion

    #region PDF Page Extraction

    class PdfPageCountCache
    {
        private readonly Dictionary<String, Int32> _pageCountData;

        public PdfPageCountCache()
        {
            _pageCountData = new Dictionary<String, Int32>();
        }

        /// <summary>
        /// A file that fails to open or yields no matches is not cached and is scanned again on the
        /// next call. A cached count is never refreshed if the file changes.
        /// </summary>
        public Int32 GetPageCount(String fileName)
        {
            var pageCount = 0;
            if (!_pageCountData.ContainsKey(fileName))
            {
                pageCount = GetNumberOfPdfPages(fileName);
                if (pageCount > 0)
                {
                    _pageCountData.Add(fileName, pageCount);
                }
            }
            else
            {
                pageCount = _pageCountData[fileName];
            }
            return pageCount;
        }

        /// <summary>
        /// Reads the whole file as text and counts matches of /Type /Page followed by any character
        /// but s, which leaves out /Type /Pages nodes. Any exception is logged and gives 0.
        /// </summary>
        private Int32 GetNumberOfPdfPages(String fileName)
        {
            var retVal = 0;
            try
            {
                using (var sr = new StreamReader(File.OpenRead(fileName)))
                {
                    var regex = new Regex(@"/Type\s*/Page[^s]");
                    var matches = regex.Matches(sr.ReadToEnd());
                    retVal = matches.Count;
                }
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
            return retVal;
        }
    }

    #endregion

    #region Photo Count

    class PresentationImageCountCache
    {
        private readonly Dictionary<String, Int32> _countData;

        public PresentationImageCountCache()
        {
            _countData = new Dictionary<String, Int32>();
        }

        /// <summary>
        /// forceRefresh drops the cached entry before counting again. A zero count is not cached,
        /// so an empty or missing folder is checked again on every call.
        /// </summary>
        public Int32 GetImageCount(String folderName, Boolean forceRefresh = false)
        {
            Int32 count;
            if (!_countData.ContainsKey(folderName) || forceRefresh)
            {
                _countData.Remove(folderName);
                count = GetNumberOfImages(folderName);
                if (count > 0)
                {
                    _countData.Add(folderName, count);
                }
            }
            else
            {
                count = _countData[folderName];
            }
            return count;
        }

        /// <summary>
        /// Counts files directly in the folder, not in subfolders, whose extension matches a
        /// supported image extension ignoring case; files without an extension are skipped. An
        /// error is logged and returns the count reached so far.
        /// </summary>
        private Int32 GetNumberOfImages(String folderName)
        {
            var retVal = 0;
            try
            {
                if (Directory.Exists(folderName))
                {
                    var supportedExtensions = MediaPlayBackFiles.GetSupportedImageFileExtensions();
                    foreach (var file in Directory.EnumerateFiles(folderName))
                    {
                        var ext = Path.GetExtension(file);
                        if (!String.IsNullOrWhiteSpace(ext) &&
                            supportedExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase))
                        {
                            retVal++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SoundBoxEventLog.WriteEventLogError(e.Message);
            }
            return retVal;
        }
    }
    #endregion
}
