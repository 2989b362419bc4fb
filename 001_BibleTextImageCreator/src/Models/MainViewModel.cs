/*
 * View model for a three-page flow. Page 0 picks a book, chapter and verses from a Bible loaded
 * for the current language code, page 1 previews the images generated for that reference, and page
 * 2 is reached through the settings command. Each selection step cascades downward: a new language
 * refills the books, a new book resets the chapter and refills the chapter buttons, and a new
 * chapter clears the verses and refills the verse buttons. The selection is turned into a
 * reference string such as "John 3:16-18" that names the images, and its chapter-and-verse tail is
 * passed with the current options to BibleTextImage to generate them. The previews can be paged,
 * saved, copied to the clipboard, or shown full screen in a separate display window, and most
 * commands are disabled while Busy is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BibleTextImageCreator.Annotations;
using BibleTextImageCreator.Commands;
using BibleTextImageCreator.DisplayWindow;
using BibleTextImageCreator.Settings;
using BibleTextImageCreator.Utils;
using SoundBox.BibleTexts.Images;
using SoundBox.BibleTexts.Models;
using log4net;

namespace BibleTextImageCreator.Models
{
    class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Logger named after this class's type.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The book numbering is split 39 + 27 = 66, and GetBookButton relies on the Hebrew books
        /// being numbered 1 to 39 and the Greek books 40 to 66.
        /// </summary>
        public const int NUM_BIBLE_BOOKS = 66;
        public const int NUM_BIBLE_BOOKS_HEBREW = 39;
        public const int NUM_BIBLE_BOOKS_GREEK = 27;
        
        private readonly ObservableCollection<ButtonModel> _bookButtonsHebrew = new ObservableCollection<ButtonModel>();
        /// <summary>
        /// Exposes the current preview set, which is null until it has been generated on entering
        /// page 1.
        /// </summary>
        public IEnumerable<BitmapSource> Images => _previewImages;
        private readonly ObservableCollection<ButtonModel> _bookButtonsGreek = new ObservableCollection<ButtonModel>();
        private readonly ObservableCollection<ButtonModel> _chapterButtons = new ObservableCollection<ButtonModel>();
        private readonly ObservableCollection<VerseButtonModel> _verseButtons = new ObservableCollection<VerseButtonModel>();
        /// <summary>
        /// Its CollectionChanged handler keeps the Selected flag of each verse button in step with
        /// this collection.
        /// </summary>
        private ObservableCollection<int> _selectedVerses = new ObservableCollection<int>();
        /// <summary>
        /// Created on first display, and created again in InitSbWindow whenever the existing window
        /// is no longer loaded.
        /// </summary>
        private SbWindow _sbWindow;
        private BibleTextImage _bibleTextImage;
        /// <summary>
        /// Cached images for the current reference. Null means the next ShowPreviewImage generates
        /// them again, and every page change resets it to null.
        /// </summary>
        private IEnumerable<BitmapSource> _previewImages;
        private int _bookNumber;
        private int _chapterNumber;
        /// <summary>
        /// Page 0 needs a complete reference before Next is enabled, page 1 shows the previews, and
        /// page 2 is opened by OnSettings.
        /// </summary>
        private int _currentPageIndex;
        private int _previewImageIndex;
        private string _statusText;
        private ImageSource _previewImageSource;
        private bool _busy;
        private string _jwLanguageCode;
        /// <summary>
        /// Null after a failed load, in which case ChosenBook is null and the chapter and verse
        /// lists stay empty.
        /// </summary>
        private Bible _bible;

        public ObservableCollection<ButtonModel> BookButtonsHebrew => _bookButtonsHebrew;
        public ObservableCollection<ButtonModel> BookButtonsGreek => _bookButtonsGreek;
        public ObservableCollection<ButtonModel> ChapterButtons => _chapterButtons;
        public ObservableCollection<VerseButtonModel> VerseButtons => _verseButtons;

        public RelayCommand NextPageCommand { get; set; }
        public RelayCommand BackPageCommand { get; set; }
        public RelayCommand OptionsPageCommand { get; set; }

        public RelayCommand BibleBookCommand { get; set; }
        public RelayCommand ChapterCommand { get; set; }
        public RelayCommand VerseCommand { get; set; }

        // main UI commands
        public RelayCommand NextImageCommand { get; set; }
        public RelayCommand PreviousImageCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CopyToClipboardCommand { get; set; }
        public RelayCommand DisplayImageCommand { get; set; }

        /// <summary>
        /// A new language drops the chosen book and fills the book buttons from that language's Bible.
        /// </summary>
        public string JwLanguageCode
        {
            get { return _jwLanguageCode; }
            set
            {
                if (value != _jwLanguageCode)
                {
                    _jwLanguageCode = value;
                    // Setting BookNumber to 0 resets the chapter and refills the chapter buttons
                    // with none. The old book lists are cleared before refilling so they are not
                    // appended to.
                    BookNumber = 0;
                    ClearBookButtons();
                    FillBookButtons();
                }
            }
        }

        public MainViewModel()
        {
            // Hooked up before anything can change the collection, so the verse highlights follow
            // every change.
            _selectedVerses.CollectionChanged += SelectedVerses_CollectionChanged;
            _bibleTextImage = new BibleTextImage();
            // The commands must exist before FillBookButtons runs, because each book button is
            // given BibleBookCommand.
            InitCommands();
        }

        private void InitCommands()
        {
            // Most CanExecute checks only test Busy. Next, Back and Display also look at the
            // current page.
            OptionsPageCommand = new RelayCommand(OnSettings, OnCanDoSettings);
            NextPageCommand = new RelayCommand(OnNext, CanDoNext);
            BackPageCommand = new RelayCommand(OnBack, CanDoBack);
            BibleBookCommand = new RelayCommand(OnSelectBibleBook, CanSelectBook);
            ChapterCommand = new RelayCommand(OnSelectChapter, CanSelectChapter);
            VerseCommand = new RelayCommand(OnSelectVerse, CanSelectVerse);
            NextImageCommand = new RelayCommand(OnNextImage, CanDoNextImage);
            PreviousImageCommand = new RelayCommand(OnPreviousImage, CanDoPreviousImage);
            SaveCommand = new RelayCommand(OnSaveImage, CanSaveImage);
            CopyToClipboardCommand = new RelayCommand(OnCopyToClipboard, CanCopyToClipboard);
            DisplayImageCommand = new RelayCommand(OnDisplayImage, CanDisplayImage);
        }

        private bool CanCopyToClipboard(object arg) { return !Busy; }

        private void OnCopyToClipboard(object obj)
        {
            // Nothing happens until previews exist. The copied image is the one currently shown,
            // and the cast holds because PreviewImageSource is always taken from _previewImages.
            if (_previewImages != null)
            {
                StatusText = "Copying...";
                Clipboard.Clear();
                Clipboard.SetImage((BitmapSource)PreviewImageSource);
                StatusText = "Copied to clipboard";
                HideStatusIn3Seconds();
            }
        }

        /// <summary>
        /// The display window can only be toggled from the preview page.
        /// </summary>
        private bool CanDisplayImage(object arg) { return !Busy && CurrentPageIndex == 1; }

        /// <summary>
        /// Prefers the rectangle that WindowFinder reports for a presentation window. If that comes
        /// back as default(Rect), it falls back to the primary screen's bounds and sets
        /// primaryMonitor. If no screen is flagged primary, default(Rect) is returned and
        /// OnDisplayImage does nothing.
        /// </summary>
        private Rect GetDisplayRect(out bool primaryMonitor)
        {
            primaryMonitor = false;
            var windowFinder = new WindowFinder();
            var result = windowFinder.GetPresentationWindowRect();
            if (result == default(Rect))
            {
                foreach (var screen in System.Windows.Forms.Screen.AllScreens)
                {
                    if (screen.Primary)
                    {
                        primaryMonitor = true;
                        result = new Rect(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, screen.Bounds.Height);
                        break;
                    }
                }
            }
            return result;
        }

        private void OnDisplayImage(object obj)
        {
            // The command toggles, so calling it while the window is showing closes it.
            if (IsDisplayingImage)
            {
                _sbWindow.Close();
                // Raised after Close, so the binding reads IsVisible as false.
                OnPropertyChanged("IsDisplayingImage");
                return;
            }
    
            var rect = GetDisplayRect(out var primaryMonitor);
            if (rect != default(Rect))
            {
                // The window is topmost only when it is not on the primary monitor. On the primary
                // monitor it is not topmost and Escape closes it instead, since InitSbWindow sets
                // EscToClose to the opposite of makeTopMost.
                InitSbWindow(rect, !primaryMonitor);
                _sbWindow.Show();
                OnPropertyChanged("IsDisplayingImage");
                // The window is shown first, then given the current preview, and then focus is
                // moved back to the main window.
                DisplayInSbWindow();
                Application.Current.MainWindow.Focus();
            }
        }

        public bool IsDisplayingImage => _sbWindow != null && _sbWindow.IsVisible;

        private void InitSbWindow(Rect rect, bool makeTopMost)
        {
            // A WPF window cannot be shown again after Close, so a fresh one is built when the old
            // one is no longer loaded. The handler is moved to the new window so the discarded one
            // stops calling into this model.
            if (_sbWindow == null || !_sbWindow.IsLoaded)
            {
                if (_sbWindow != null) _sbWindow.EscapeClosedEvent -= SbWindowEscapeClosedEvent;
                _sbWindow = new SbWindow();
                _sbWindow.EscapeClosedEvent += SbWindowEscapeClosedEvent;
            }

            // Position and size are applied on every display, including to a reused window.
            _sbWindow.Left = rect.Left;
            _sbWindow.Top = rect.Top;
            _sbWindow.Width = rect.Width;
            _sbWindow.Height = rect.Height;

            _sbWindow.Topmost = makeTopMost;
            _sbWindow.EscToClose = !makeTopMost;
        }

        /// <summary>
        /// Keeps IsDisplayingImage bindings current when the window closes itself through Escape.
        /// </summary>
        private void SbWindowEscapeClosedEvent(object sender, EventArgs e)
        {
            OnPropertyChanged("IsDisplayingImage");
        }

        private bool CanSaveImage(object arg) { return !Busy; }
        private bool CanSelectVerse(object arg) { return !Busy; }
        private bool CanSelectChapter(object arg) { return !Busy; }
        private bool CanSelectBook(object arg) { return !Busy; }
        private bool OnCanDoSettings(object arg) { return !Busy; }

        private void OnSaveImage(object obj)
        {
            if (_previewImages != null)
            {
                StatusText = "Saving...";
                var destinationFolder = Options.Instance.DestinationFolder;
                // ImageSave receives every preview image, the folder, and the full reference text.
                // It runs only when a destination folder is configured.
                if (!string.IsNullOrEmpty(destinationFolder))
                {
                    var imageSave = new ImageSave(_previewImages, destinationFolder, ScriptureText);
                    imageSave.Execute();
                }
                StatusText = "Saved to: " + destinationFolder;
                HideStatusIn3Seconds();
            }
        }

        private void HideStatusIn3Seconds()
        {
            // The delay is not awaited, so the continuation clears the status text about 3000 ms
            // later while the caller returns at once.
            Task.Delay(3000).ContinueWith(task => StatusText = string.Empty);
        }

        private bool CanDoPreviousImage(object arg)
        {
            return _previewImages != null && _previewImageIndex > 0;
        }

        private bool CanDoNextImage(object arg)
        {
            // The next index must stay within the set. For example, with 3 images at index 2, 3 >
            // 3 is false and Next Image is disabled.
            return _previewImages != null && _previewImages.Count() > _previewImageIndex + 1;
        }

        private void OnPreviousImage(object obj)
        {
            if (_previewImages != null && _previewImageIndex > 0)
            {
                // The PreviewImageIndex setter calls ShowPreviewImage, so changing the index is
                // enough to switch the image shown.
                PreviewImageIndex--;
            }
        }

        private void OnNextImage(object obj)
        {
            if (_previewImages != null && _previewImages.Count() > _previewImageIndex + 1)
            {
                PreviewImageIndex++;
            }
        }

        private void OnSelectVerse(object commandParameter)
        {
            // The parameter is not used. UpdateSelectedVerses treats each verse button's Selected
            // flag as the request and adds or removes that verse to match.
            UpdateSelectedVerses();
        }
        
        private void OnSelectChapter(object commandParameter)
        {
            // The parameter is the chapter number that FillChapterButtons stored in each chapter
            // button.
            ChapterNumber = (int)commandParameter;
        }

        private void OnSelectBibleBook(object commandParameter)
        {
            BookNumber = (int)commandParameter;
        }

        private bool CanDoBack(object arg) { return !Busy && CurrentPageIndex != 0; }

        private bool ValidScripture()
        {
            // A reference is complete only with a book, a chapter and at least one verse.
            return BookNumber > 0 && ChapterNumber > 0 && SelectedVerses.Any();
        }

        private bool CanDoNext(object arg)
        {
            if (!Busy)
            {
                // On the preview page Next is disabled. From settings, Next returns to the
                // preview, but only while the reference is still complete.
                switch (CurrentPageIndex)
                {
                    case 0: 
                        return ValidScripture();
                    case 1: 
                        return false;
                    case 2: 
                        return ValidScripture();
                }
            }
            return false;
        }

        private void OnBack(object obj)
        {
            // Back from either the preview or the settings page always goes to page 0.
            if (CurrentPageIndex == 1 || CurrentPageIndex == 2)
            {
                CurrentPageIndex = 0;
            }
        }

        private void OnNext(object obj)
        {
            switch (CurrentPageIndex)
            {
                case 0: 
                    CurrentPageIndex = 1; 
                    break;
                case 2:
                    CurrentPageIndex = 1; 
                    break;
            }
        }

        private void OnSettings(object obj)
        {
            CurrentPageIndex = 2;
        }
        
        private void SelectedVerses_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputes every button from the collection, so the Clear in ChapterNumber deselects
            // all verse buttons at once.
            foreach (var model in _verseButtons)
            {
                var verse = (int)model.CommandParameter;
                model.Selected = SelectedVerses.Contains(verse);
            }
        }

        public ImageSource PreviewImageSource
        {
            get => _previewImageSource;
            set
            {
                if (!Equals(_previewImageSource, value))
                {
                    _previewImageSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public int BookNumber
        {
            get { return _bookNumber; }
            set
            {
                // Values outside 0 to 66 are ignored. Setting ChapterNumber to 0 first means the
                // new chapter buttons start with no chapter chosen, and a previously chosen
                // chapter's verses are cleared.
                if (value != _bookNumber && value >= 0 && value <= NUM_BIBLE_BOOKS)
                {
                    _bookNumber = value;
                    OnPropertyChanged();
                    ChapterNumber = 0;
                    FillChapterButtons();
                    OnPropertyChanged("ScriptureText");
                }
            }
        }

        /// <summary>
        /// Returns the text from the last space before the first colon, including that space. For
        /// example, "1 John 3:1,2" gives " 3:1,2". If there is no colon, or no space before it, the
        /// result is null.
        /// </summary>
        public string ChapterAndVersesString
        {
            get
            {
                var indexOfColon = ScriptureText.IndexOf(":", StringComparison.Ordinal);
                if (indexOfColon > 0)
                {
                    var indexOfBookSpace = ScriptureText.LastIndexOf(" ", indexOfColon, StringComparison.Ordinal);
                    if (indexOfBookSpace > 0)
                    {
                        return ScriptureText.Substring(indexOfBookSpace);
                    }
                }
                return null;
            }
        }

        public int ChapterNumber
        {
            get { return _chapterNumber; }
            set
            {
                // Only negative values are rejected. There is no upper bound check against the
                // chapter count.
                if (value != _chapterNumber && value >= 0)
                {
                    _chapterNumber = value;
                    OnPropertyChanged();
                    // Verses are cleared before the verse buttons are rebuilt, so no selection
                    // carries over to the new chapter.
                    SelectedVerses.Clear();
                    FillVerseButtons();
                    OnPropertyChanged("ScriptureText");
                }
            }
        }

        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            set
            {
                if (_currentPageIndex != value)
                {
                    _currentPageIndex = value;
                    // Any page change drops the cached images, so entering page 1 regenerates them
                    // with the options and reference as they are now, including changes made on
                    // page 2.
                    _previewImages = null;

                    // Reset preview image index
                    PreviewImageIndex = 0;
                    if (_currentPageIndex == 1) ShowPreviewImage();

                    OnPropertyChanged();
                }
            }
        }

        // Base 0 index
        private int PreviewImageIndex
        {
            get { return _previewImageIndex; }
            set
            {
                if (_previewImageIndex != value)
                {
                    _previewImageIndex = value;
                    ShowPreviewImage();
                    OnPropertyChanged();
                }
            }
        }

        private void ShowPreviewImage()
        {
            // Images are generated lazily. The options are copied in first so the generator uses
            // the current settings.
            if (_previewImages == null)
            {
                InitImageCreatorOptions();
                _previewImages = _bibleTextImage.Generate(BookNumber, ChapterAndVersesString);
            }
            // The index is kept in range by the next and previous checks and is reset to 0
            // whenever the images are discarded.
            PreviewImageSource = _previewImages.ElementAt(_previewImageIndex);
            DisplayInSbWindow();
        }

        private void DisplayInSbWindow()
        {
            // Pushes the preview to the display window whenever one exists, even if it is not
            // currently visible, and assumes its DataContext is an SbWindowViewModel.
            if (_sbWindow != null) ((SbWindowViewModel)_sbWindow.DataContext).ImageSource = PreviewImageSource;
        }

        /// <summary>
        /// Copies every setting from Options.Instance into the shared BibleTextImage, and runs
        /// again before each generation.
        /// </summary>
        private void InitImageCreatorOptions()
        {
            _bibleTextImage.JwLanguageCode = JwLanguageCode;
            _bibleTextImage.BackgroundColor = Options.Instance.BackgroundColour;
            _bibleTextImage.FlowDirection = Options.Instance.FlowDirection;
            _bibleTextImage.BackgroundImageFile = Options.Instance.BackgroundImage;
            _bibleTextImage.AllowAutoFit = Options.Instance.AllowAutoFit;
            _bibleTextImage.ShowBreakInVerses = Options.Instance.ShowBreakInVerses;
            _bibleTextImage.ShowContinuationArrow = Options.Instance.ShowContinuationArrow;
            _bibleTextImage.ContinuationArrowColor = Options.Instance.ContinuationArrowColour;
            _bibleTextImage.ContinuationArrowOpacity = Options.Instance.ContinuationArrowOpacity;
            _bibleTextImage.Width = Options.Instance.BitmapWidth;
            _bibleTextImage.Height = Options.Instance.BitmapHeight;
            _bibleTextImage.TopMargin = Options.Instance.TopMargin;
            _bibleTextImage.BottomMargin = Options.Instance.BottomMargin;
            _bibleTextImage.LeftMargin = Options.Instance.LeftMargin;
            _bibleTextImage.RightMargin = Options.Instance.RightMargin;

            _bibleTextImage.MainFont.FontFamily = Options.Instance.BodyFont;
            _bibleTextImage.MainFont.FontSize = Options.Instance.BodyFontSize;
            _bibleTextImage.MainFont.FontStyle = Options.Instance.BodyFontStyle;
            _bibleTextImage.MainFont.FontWeight = Options.Instance.BodyFontWeight;
            _bibleTextImage.MainFont.FontColor = Options.Instance.BodyFontColour;
            _bibleTextImage.MainFont.Opacity = Options.Instance.BodyFontOpacity;

            _bibleTextImage.BodyDropShadow = Options.Instance.BodyDropShadow;
            _bibleTextImage.BodyDropShadowColor = Options.Instance.BodyDropShadowColour;
            _bibleTextImage.BodyDropShadowOpacity = Options.Instance.BodyDropShadowOpacity;
            _bibleTextImage.BodyDropShadowBlurRadius = Options.Instance.BodyDropShadowBlurRadius;
            _bibleTextImage.BodyDropShadowDepth = Options.Instance.BodyDropShadowDepth;

            _bibleTextImage.UseTildeParaSeparator = Options.Instance.UseTildeMarker;
            _bibleTextImage.TrimPunctuation = Options.Instance.TrimPunctuation;
            _bibleTextImage.TrimQuotes = Options.Instance.TrimQuotes;
            _bibleTextImage.HorzAlignment = Options.Instance.HorzAlignment;
            _bibleTextImage.LineSpacing = Options.Instance.LineSpacing;

            _bibleTextImage.ShowTitle = Options.Instance.ShowTitle;
            _bibleTextImage.TitleFont.FontFamily = Options.Instance.TitleFont;
            _bibleTextImage.TitleFont.FontSize = Options.Instance.TitleFontSize;
            _bibleTextImage.TitleFont.FontStyle = Options.Instance.TitleFontStyle;
            _bibleTextImage.TitleFont.FontWeight = Options.Instance.TitleFontWeight;
            _bibleTextImage.TitleFont.FontColor = Options.Instance.TitleFontColour;
            _bibleTextImage.TitleFont.Opacity = Options.Instance.TitleFontOpacity;
            _bibleTextImage.TitleHorzAlignment = Options.Instance.TitleAlignment;
            _bibleTextImage.TitlePosition = Options.Instance.TitlePosition;

            _bibleTextImage.TitleDropShadow = Options.Instance.TitleDropShadow;
            _bibleTextImage.TitleDropShadowColor = Options.Instance.TitleDropShadowColour;
            _bibleTextImage.TitleDropShadowOpacity = Options.Instance.TitleDropShadowOpacity;
            _bibleTextImage.TitleDropShadowBlurRadius = Options.Instance.TitleDropShadowBlurRadius;
            _bibleTextImage.TitleDropShadowDepth = Options.Instance.TitleDropShadowDepth;

            _bibleTextImage.ShowVerseNumbers = Options.Instance.ShowVerseNumbers;

            _bibleTextImage.VerseFont.FontStyle = Options.Instance.VerseFontStyle;
            _bibleTextImage.VerseFont.FontColor = Options.Instance.VerseFontColour;
            _bibleTextImage.VerseFont.FontWeight = Options.Instance.VerseFontWeight;
            _bibleTextImage.VerseFont.Opacity = Options.Instance.VerseFontOpacity;
        }

        public ObservableCollection<int> SelectedVerses
        {
            get { return _selectedVerses; }
            set
            {
                // Replaces the collection and announces both it and the derived ScriptureText.
                _selectedVerses = value;
                OnPropertyChanged();
                OnPropertyChanged("ScriptureText");
            }
        }

        public string StatusText
        {
            get { return _statusText; }
            set
            {
                if (value != _statusText)
                {
                    _statusText = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read from the book, chapter and verse state.
        /// </summary>
        public string ScriptureText => GenerateScriptureTextString();

        /// <summary>
        /// Maps a book number to its button by position. For example, 39 gives
        /// BookButtonsHebrew[38] and 40 gives BookButtonsGreek[0]. This matches only when the lists
        /// hold the books in number order with none missing. Numbers at or below 0, or above 66,
        /// give null.
        /// </summary>
        private ButtonModel GetBookButton(int bookNumber)
        {
            if (bookNumber > 0)
            {
                if (bookNumber <= NUM_BIBLE_BOOKS_HEBREW)
                {
                    return BookButtonsHebrew[bookNumber - 1];
                }
                else if (bookNumber <= NUM_BIBLE_BOOKS)
                {
                    return BookButtonsGreek[bookNumber - NUM_BIBLE_BOOKS_HEBREW - 1];
                }
            }
            return null;
        }

        private string GenerateScriptureTextString()
        {
            var button = GetBookButton(BookNumber);
            if (button != null)
            {
                // Starts from the book button's label. For example, "John" with chapter 3 and
                // verses 16, 17 and 18 yields "John 3:16-18".
                var sb = new StringBuilder(button.Content);
                if (ChapterNumber > 0)
                {
                    sb.Append(" ");
                    sb.Append(ChapterNumber);
                    if (SelectedVerses != null)
                    {
                        // The colon is appended even with no verses selected, which gives a string
                        // such as "John 3:".
                        sb.Append(":");
                        sb.Append(VersesAsString(SelectedVerses));
                    }
                }
                return sb.ToString();
            }
            return null;
        }



        /// <summary>
        /// Sorts a copy of the selected verses and groups consecutive numbers into ranges. For
        /// example, {8,1,2,3,5,7} sorts to 1,2,3,5,7,8, giving the ranges 1-3, 5 and 7-8, and the
        /// output "1-3,5,7,8".
        /// </summary>
        private string VersesAsString(ObservableCollection<int> selectedVerses)
        {
            var sb = new StringBuilder();

            var listVerses = new List<int>(SelectedVerses);
            listVerses.Sort();
            var verseRanges = new List<VerseRange>();
            VerseRange verseRange = null;
            foreach (int verseNumber in listVerses)
            {
                if (verseRange == null)
                {
                    verseRange = new VerseRange { FirstVerse = verseNumber, LastVerse = verseNumber };
                }
                else if (verseNumber == verseRange.LastVerse + 1)
                {
                    verseRange.LastVerse = verseNumber;
                }
                else
                {
                    verseRanges.Add(verseRange);
                    verseRange = new VerseRange { FirstVerse = verseNumber, LastVerse = verseNumber };
                }
            }
            // Flushes the last open range, which the loop never adds itself.
            if (verseRange != null)
            {
                verseRanges.Add(verseRange);
            }

            foreach (var range in verseRanges)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(range.FirstVerse);
                if (range.FirstVerse != range.LastVerse)
                {
                    // A two-verse range is written with a comma, like "7,8". Three or more verses
                    // use a dash, like "1-3".
                    sb.Append(range.LastVerse == range.FirstVerse + 1 ? "," : "-");
                    sb.Append(range.LastVerse);
                }
            }
            return sb.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        public bool Busy
        {
            get { return _busy; }
            set
            {
                if (_busy != value)
                {
                    _busy = value;
                    OnPropertyChanged();
                    // The status text follows Busy, showing a wait message while set and clearing
                    // it when unset.
                    StatusText = !Busy ? string.Empty : "Preparing - please wait...";
                }
            }
        }

 

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void UpdateSelectedVerses()
        {
            foreach (var model in _verseButtons)
            {
                var verse = (int)model.CommandParameter;
                var isSelected = SelectedVerses.Contains(verse);
                // Only buttons whose flag disagrees with the collection are changed. A verse that
                // is in the collection is removed, and one that is missing is added.
                if (model.Selected != isSelected)
                {
                    if (isSelected)
                    {
                        SelectedVerses.Remove(verse);
                    }
                    else
                    {
                        SelectedVerses.Add(verse);
                    }
                }
            }
            // Announced explicitly, since the reference text is derived from the verses and not
            // stored.
            OnPropertyChanged("ScriptureText");
        }

        public void ClearBookButtons()
        {
            _bookButtonsHebrew.Clear();
            _bookButtonsGreek.Clear();
        }

        private void FillBookButtons()
        {
            try
            {
                // The Bible comes from a shared store keyed by language code. On failure the error
                // is logged, the book lists stay empty, and the message is shown in the status
                // text.
                _bible = BibleEpubStore.Shared.GetBible(JwLanguageCode);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                _bible = null;
                StatusText = "Bible text not available: " + ex.Message;
                return;
            }
            foreach (var book in _bible.Books)
            {
                // Books numbered up to 39 go to the Hebrew list and the rest to the Greek list.
                // Each button carries its book number as the command parameter.
                var buttons = book.Number <= NUM_BIBLE_BOOKS_HEBREW ? _bookButtonsHebrew : _bookButtonsGreek;
                buttons.Add(new ButtonModel(book.Name, book.Number, BibleBookCommand));
            }
        }

        /// <summary>
        /// Null when no Bible is loaded or when no book has BookNumber, for example when BookNumber
        /// is 0.
        /// </summary>
        private BibleBook ChosenBook => _bible?.Books.FirstOrDefault(b => b.Number == BookNumber);

        private void FillChapterButtons()
        {
            _chapterButtons.Clear();
            // With no chosen book the count is 0, so the chapter list ends up empty.
            for (int chapter = 1; chapter <= (ChosenBook?.ChapterCount ?? 0); chapter++)
                _chapterButtons.Add(new ButtonModel(chapter.ToString(), chapter, ChapterCommand));
        }

        private void FillVerseButtons()
        {
            _verseButtons.Clear();
            // The verse numbers come from the chosen book for the given chapter. With no book the
            // list is left empty.
            foreach (int verse in ChosenBook?.GetVerseNumbers(ChapterNumber) ?? Enumerable.Empty<int>())
                _verseButtons.Add(new VerseButtonModel(verse.ToString(), verse, VerseCommand));
        }

        /// <summary>
        /// Closes the display window, if any, so it does not outlive the main window.
        /// </summary>
        public void Closing()
        {
            _sbWindow?.Close();
        }
    }
}
