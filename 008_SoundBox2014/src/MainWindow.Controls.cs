/*
 * Builds the main window's interface entirely in code. The fields create the window's controls up
 * front, so they can be reached by name and have handlers attached before any of them is placed.
 * InitializeComponent wires events, then assembles three parts: the title bar, the navigation
 * column with the home timer, and six tabs. Small layout helpers (Star, AddRows, AddColumns,
 * Place) keep the grid bookkeeping uniform. Each per-tab builder fills a grid or tab control and
 * returns it for AddTab, except BuildPlayTab, which fills PlayGrid in place after the Music tab
 * already holds it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace SoundBox2014
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Set to this in InitializeComponent, which attaches the window's own events through it.
		/// </summary>
		internal MainWindow TheMainWindow;

		/// <summary>
		/// The window's content. Row 0 is Auto and row 1 is star. Column 0 is a fixed 150 pixels
		/// for the navigation toggles, and column 1 is star for the tabs.
		/// </summary>
		internal Grid MainGrid = new Grid();
		/// <summary>
		/// Holds six pages in the same order as the navigation toggles, so index 0 is Music and
		/// index 5 is Media.
		/// </summary>
		internal TabControl MainTabCtrl = new TabControl();

		#region Play Tab
		internal TabItem TabPlay = new TabItem();
		internal Grid PlayGrid = new Grid();
		internal Label LblSong1 = new Label();
		/// <summary>
		/// The three song-number boxes share one style that sends double-click, left-button-up,
		/// key-down and touch-up to the SongNum handlers.
		/// </summary>
		internal TextBox TbOpeningSong = new TextBox();
		internal Button BtnPlayOpening = new Button();
		internal Label LblSong2 = new Label();
		internal TextBox TbMiddleSong = new TextBox();
		internal Button BtnPlayMiddle = new Button();
		internal Label LblSong3 = new Label();
		internal TextBox TbClosingSong = new TextBox();
		internal Button BtnPlayClosing = new Button();
		internal Button BtnPlayBackground = new Button();
		internal TextBlock TblockPlayBackground1 = new TextBlock();
		internal TextBlock TblockPlayBackground2 = new TextBlock();
		/// <summary>
		/// A two-row grid under each song; the caption text takes its row 0.
		/// </summary>
		internal Grid CaptionOpening = new Grid();
		internal ProgressBar PbOpening = new ProgressBar();
		internal TextBlock TxtOpening = new TextBlock();
		internal Grid CaptionMiddle = new Grid();
		internal ProgressBar PbMiddle = new ProgressBar();
		internal TextBlock TxtMiddle = new TextBlock();
		internal Grid CaptionClosing = new Grid();
		internal ProgressBar PbClosing = new ProgressBar();
		internal TextBlock TxtClosing = new TextBlock();
		/// <summary>
		/// A number-pad overlay covering the whole Music tab, collapsed until shown.
		/// </summary>
		internal Grid PopupNumberGrid = new Grid();
		internal Button PopupCancelBtn = new Button();
		internal Label PopupSongNumLbl = new Label();
		/// <summary>
		/// Nb1 to Nb0 share one style, so all ten clicks reach NumericBtnClick; each button's
		/// Content is its digit as a string.
		/// </summary>
		internal Button Nb1 = new Button();
		internal Button Nb2 = new Button();
		internal Button Nb3 = new Button();
		internal Button Nb4 = new Button();
		internal Button Nb5 = new Button();
		internal Button Nb6 = new Button();
		internal Button Nb7 = new Button();
		internal Button Nb8 = new Button();
		internal Button Nb9 = new Button();
		internal Button Nb0 = new Button();
		#endregion

		#region Record Tab
		internal TabItem TabRecord = new TabItem();
		internal Button BtnStartStopRecord = new Button();
		/// <summary>
		/// Shown in a fixed 60-pixel row of the Record tab and stretched to fill it.
		/// </summary>
		internal Image VolumeImage = new Image();
		internal Button BtnNewTrack = new Button();
		internal TextBlock TbNewTrack1 = new TextBlock();
		internal TextBlock TbNewTrack2 = new TextBlock();
		internal TextBlock LabelCurrentRecordingFile = new TextBlock();
		internal CheckBox CbAutomated = new CheckBox();
		internal Label LabelRecordingTime = new Label();
		internal TextBlock LblRecordingsSummary = new TextBlock();
		internal TextBlock TxtRecordingsSummary = new TextBlock();
		internal Button BtnMp3Tags = new Button();
		#endregion

		#region Options Tab
		internal TabItem TabOptions = new TabItem();
		/// <summary>
		/// Returned as the Options tab's content, with a Settings page and an About page.
		/// </summary>
		internal TabControl OptionsTabCtrl = new TabControl();
		internal Button UpdateMp3Button = new Button();
		internal Button MediaDownloadsButton = new Button();
		internal Button CreditsBtn = new Button();
		/// <summary>
		/// Holds the three web API captions, each followed by its Run field and a line break.
		/// </summary>
		internal TextBlock textBlock1 = new TextBlock();
		internal Run WebApiStatus = new Run();
		internal TextBlock WebApiTypes = new TextBlock();
		internal Run IpAddress = new Run();
		internal Run ApiCode = new Run();
		/// <summary>
		/// Starts with four Hyperlink inlines with no text or target, all sharing
		/// Hyperlink_RequestNavigate.
		/// </summary>
		internal TextBlock SoundBoxLinks = new TextBlock();
		internal Button ExpandBtn = new Button();
		internal TextBlock OptionsHelpHint = new TextBlock();
		internal PropertyGrid OptionsGrid = new PropertyGrid();
		#endregion

		#region Copy Tab
		internal TabItem TabCopy = new TabItem();
		internal ComboBox CbDay = new ComboBox();
		internal ComboBox CbMonth = new ComboBox();
		internal ComboBox CbYear = new ComboBox();
		internal Button BtnBurnRecordings = new Button();
		/// <summary>
		/// Copy buttons 1 to 3 and the burn button each sit above their own progress label in the
		/// copy-target column.
		/// </summary>
		internal Button BtnCopyRecordings1 = new Button();
		internal Button BtnCopyRecordings2 = new Button();
		internal Button BtnCopyRecordings3 = new Button();
		internal Label CopyProgressBurnLabel = new Label();
		internal Label CopyProgressLabel1 = new Label();
		internal Label CopyProgressLabel2 = new Label();
		internal Label CopyProgressLabel3 = new Label();
		/// <summary>
		/// Uses extended selection; clicks on hyperlinks inside its items are handled on the list
		/// box itself.
		/// </summary>
		internal ListBox LbRecordings = new ListBox();
		internal CheckBox ShowAllCheckbox = new CheckBox();
		#endregion

		#region Timer Tab
		internal TabItem TabTimer = new TabItem();
		internal ComboBox TargetTimerMonitorCombo = new ComboBox();
		internal Button BtnBell = new Button();
		/// <summary>
		/// Five pages in this order: Treasures, Ministry, Living, Weekend and Misc.
		/// </summary>
		internal TabControl TimerTabCtrl = new TabControl();

		internal TabItem TreasuresTimerTab = new TabItem();
		/// <summary>
		/// T1Title to T18Title and TTitleCoLastTalk get their text, size and colour in AddTimerRow.
		/// </summary>
		internal TextBlock T1Title = new TextBlock();
		internal Button TimerTreasuresBtn1 = new Button();
		internal TextBlock T2Title = new TextBlock();
		internal Button TimerTreasuresBtn2 = new Button();
		internal TextBlock T3Title = new TextBlock();
		internal Button TimerTreasuresBtn3 = new Button();
		internal TextBlock T4Title = new TextBlock();
		internal Button TimerTreasuresBtn4 = new Button();
		internal Label TimerTreasuresLbl1 = new Label();
		internal Label TimerTreasuresLbl2 = new Label();
		internal Label TimerTreasuresLbl3 = new Label();
		internal Label TimerTreasuresLbl4 = new Label();
		internal CheckBox CbCircuitVisit = new CheckBox();

		internal TabItem MinistryTimerTab = new TabItem();
		internal TextBlock T5Title = new TextBlock();
		internal Button TimerMinistryBtn1 = new Button();
		internal TextBlock T6Title = new TextBlock();
		internal Button TimerMinistryBtn2 = new Button();
		internal TextBlock T7Title = new TextBlock();
		internal Button TimerMinistryBtn3 = new Button();
		internal TextBlock T8Title = new TextBlock();
		internal Button TimerMinistryBtn4 = new Button();
		internal CheckBox CbFirstMtgOfMonth = new CheckBox();
		internal Label TimerMinistryLbl1 = new Label();
		internal Label TimerMinistryLbl2 = new Label();
		/// <summary>
		/// Ministry timers 2 to 4 have minus and plus pairs; timer 1 has none.
		/// </summary>
		internal RepeatButton TimerMinistryBtnMinus1 = new RepeatButton();
		internal RepeatButton TimerMinistryBtnPlus1 = new RepeatButton();
		internal Label TimerMinistryLbl3 = new Label();
		internal RepeatButton TimerMinistryBtnMinus2 = new RepeatButton();
		internal RepeatButton TimerMinistryBtnPlus2 = new RepeatButton();
		internal Label TimerMinistryLbl4 = new Label();
		internal RepeatButton TimerMinistryBtnMinus3 = new RepeatButton();
		internal RepeatButton TimerMinistryBtnPlus3 = new RepeatButton();

		internal TabItem LivingTimerTab = new TabItem();
		internal TextBlock T9Title = new TextBlock();
		internal Button TimerLivingBtn1 = new Button();
		internal TextBlock T10Title = new TextBlock();
		internal Button TimerLivingBtn2 = new Button();
		internal TextBlock T11Title = new TextBlock();
		internal Button TimerLivingBtn3 = new Button();
		internal TextBlock T12Title = new TextBlock();
		internal Button TimerLivingBtn4 = new Button();
		internal Label TimerLivingLbl1 = new Label();
		internal RepeatButton TimerLivingBtnMinus1 = new RepeatButton();
		internal RepeatButton TimerLivingBtnPlus1 = new RepeatButton();
		internal Label TimerLivingLbl2 = new Label();
		internal RepeatButton TimerLivingBtnMinus2 = new RepeatButton();
		internal RepeatButton TimerLivingBtnPlus2 = new RepeatButton();
		internal Label TimerLivingLbl3 = new Label();
		internal RepeatButton TimerLivingBtnMinus3 = new RepeatButton();
		internal RepeatButton TimerLivingBtnPlus3 = new RepeatButton();
		internal Label TimerLivingLbl4 = new Label();
		internal RepeatButton TimerLivingBtnMinus4 = new RepeatButton();
		internal RepeatButton TimerLivingBtnPlus4 = new RepeatButton();
		internal CheckBox CbAdaptiveTiming = new CheckBox();
		internal TextBlock TbMinsShort = new TextBlock();

		internal TabItem SundayTimerTab = new TabItem();
		internal TextBlock T13Title = new TextBlock();
		internal Button SundayTalkBtn = new Button();
		internal TextBlock T14Title = new TextBlock();
		internal Button WTBtn = new Button();
		internal TextBlock TTitleCoLastTalk = new TextBlock();
		internal Button CoLastTalkBtn = new Button();
		internal Label SundayTalkLbl = new Label();
		internal Label WTLbl = new Label();
		internal Label CoLastTalkLbl = new Label();
		/// <summary>
		/// Shares CbCircuitVisit's Checked and Unchecked handlers, so either box runs the same
		/// code.
		/// </summary>
		internal CheckBox CbCircuitVisitSunday = new CheckBox();
		internal CheckBox CbSundayAdaptiveTiming = new CheckBox();

		internal TabItem MiscTimerTab = new TabItem();
		internal TextBlock T15Title = new TextBlock();
		internal Button TimerMiscBtn1 = new Button();
		internal TextBlock T16Title = new TextBlock();
		internal Button TimerMiscBtn2 = new Button();
		internal TextBlock T17Title = new TextBlock();
		internal Button TimerMiscBtn3 = new Button();
		internal TextBlock T18Title = new TextBlock();
		internal Button TimerMiscBtn4 = new Button();
		internal Label TimerMiscLbl1 = new Label();
		internal RepeatButton TimerMiscBtnMinus1 = new RepeatButton();
		internal RepeatButton TimerMiscBtnPlus1 = new RepeatButton();
		internal Label TimerMiscLbl2 = new Label();
		internal RepeatButton TimerMiscBtnMinus2 = new RepeatButton();
		internal RepeatButton TimerMiscBtnPlus2 = new RepeatButton();
		internal Label TimerMiscLbl3 = new Label();
		internal RepeatButton TimerMiscBtnMinus3 = new RepeatButton();
		internal RepeatButton TimerMiscBtnPlus3 = new RepeatButton();
		internal Label TimerMiscLbl4 = new Label();
		internal RepeatButton TimerMiscBtnMinus4 = new RepeatButton();
		internal RepeatButton TimerMiscBtnPlus4 = new RepeatButton();
		#endregion

		#region Media Tab
		internal TabItem TabMediaPlay = new TabItem();
		internal ComboBox MediaTargetMonitorCombo = new ComboBox();
		internal ToggleButton CalendarBtn = new ToggleButton();
		internal Button BtnMediaFolder = new Button();
		/// <summary>
		/// The media calendar bar, collapsed at start so its Auto row takes no height.
		/// </summary>
		internal Border CalPanel = new Border();
		internal Button MCalLeft = new Button();
		internal Button MCalRight = new Button();
		internal TextBlock textBlock = new TextBlock();
		internal Run CalDateStr = new Run();
		/// <summary>
		/// Accepts drops; each item is drawn by the row template built in MediaItemRow.
		/// </summary>
		internal ListBox LbMediaItems = new ListBox();
		internal Slider MediaProgressSlider = new Slider();
		internal ProgressBar MediaProgressBar = new ProgressBar();
		internal Grid MediaControlGrid = new Grid();
		internal Button MediaPlayButton = new Button();
		internal Button MediaControlButton = new Button();
		internal StackPanel stackPanel = new StackPanel();
		internal TextBlock LblVideoPlaying = new TextBlock();
		internal TextBlock LblVideoDuration = new TextBlock();
		internal TextBlock LblVideoPosition = new TextBlock();
		internal LockableToggleButton ShowVideosToggle = new LockableToggleButton();
		internal LockableToggleButton ShowWebsitesToggle = new LockableToggleButton();
		internal LockableToggleButton ShowFilesToggle = new LockableToggleButton();
		#endregion

		#region Navigation Buttons
		/// <summary>
		/// One star row per navigation toggle, then an Auto row for TimerBorder.
		/// </summary>
		internal Grid ButtonGrid = new Grid();
		internal LockableToggleButton btnPlay = new LockableToggleButton();
		/// <summary>
		/// Each Bookmark image is an orange marker in its toggle's top-left corner, hidden at
		/// start.
		/// </summary>
		internal Image BookmarkMusicBtn = new Image();
		internal TextBlock TbMusicBtn = new TextBlock();
		internal LockableToggleButton btnRecord = new LockableToggleButton();
		internal Image BookmarkRecordBtn = new Image();
		internal TextBlock TbRecordBtn = new TextBlock();
		internal LockableToggleButton btnCopy = new LockableToggleButton();
		internal Image BookmarkCopyBtn = new Image();
		internal TextBlock TbCopyBtn = new TextBlock();
		internal LockableToggleButton btnOptions = new LockableToggleButton();
		internal Image BookmarkOptionsBtn = new Image();
		internal TextBlock TbOptionsBtn = new TextBlock();
		internal LockableToggleButton btnTools = new LockableToggleButton();
		internal Image BookmarkTimerBtn = new Image();
		internal TextBlock TbTimerBtn = new TextBlock();
		internal LockableToggleButton btnPlayMedia = new LockableToggleButton();
		internal Image BookmarkMediaBtn = new Image();
		internal TextBlock TbMediaBtn = new TextBlock();
		#endregion

		#region Home Timer and Title
		/// <summary>
		/// Placed in the row added after the six navigation toggles.
		/// </summary>
		internal Border TimerBorder = new Border();
		/// <summary>
		/// Scale is applied before translate, and scaling happens about the border's centre.
		/// </summary>
		internal ScaleTransform TimerBorderScale = new ScaleTransform();
		internal TranslateTransform TimerBorderTranslate = new TranslateTransform();
		internal TextBlock TimerTalkLbl = new TextBlock();
		internal Label TimerTimeLbl = new Label();
		internal Button HomeTimerStart = new Button();
		/// <summary>
		/// HomeTimerStart's own scale; it sets no origin, so it scales from the button's top-left
		/// corner.
		/// </summary>
		internal ScaleTransform TimerBtnScale = new ScaleTransform();
		internal Button HomeTimerStop = new Button();
		/// <summary>
		/// The red REC badge in the title bar, collapsed at start.
		/// </summary>
		internal Border BorderRecording = new Border();
		internal Label LblRecording = new Label();
		internal TextBlock TbTitle = new TextBlock();
		/// <summary>
		/// Scales TbTitle uniformly to fit 22 pixels of height at the left of the title bar.
		/// </summary>
		internal Viewbox viewbox = new Viewbox();
		/// <summary>
		/// Holds the three caption buttons. It is docked right before BorderRecording, so it sits
		/// at the far right with the badge just inside it.
		/// </summary>
		internal StackPanel CaptionStackPanel = new StackPanel();
		#endregion

		/// <summary>
		/// Attaches the window's lifetime, size and key handlers. Gives the number-pad buttons,
		/// navigation toggles and song-number boxes shared styles whose EventSetters send each
		/// group's events to one handler. Wires the remaining controls and only then builds the
		/// visual tree. SoundBoxLinks gets four Hyperlink inlines with no text; LbRecordings
		/// catches Hyperlink.ClickEvent as it bubbles out of any list item. The caption glyph loop
		/// indexes a three-entry array by child position, so CaptionStackPanel may hold at most the
		/// three buttons added here. They get glyphs in the order Button_Click_2, Button_Click_1,
		/// Button_Click.
		/// </summary>
		private void InitializeComponent()
		{
			TheMainWindow = this;
			TheMainWindow.Loaded += Window_Loaded;
			TheMainWindow.Unloaded += Window_Unloaded;
			TheMainWindow.Closing += Window_Closing;
			TheMainWindow.SizeChanged += TheMainWindow_SizeChanged;
			TheMainWindow.Closed += TheMainWindow_Closed;
			TheMainWindow.PreviewKeyDown += TheMainWindow_PreviewKeyDown;

			#region Styles
			var numericButtonStyle = new Style(typeof(Button));
			numericButtonStyle.Setters.Add(new EventSetter(ButtonBase.ClickEvent, new RoutedEventHandler(NumericBtnClick)));
			foreach (var numberButton in new[] { Nb1, Nb2, Nb3, Nb4, Nb5, Nb6, Nb7, Nb8, Nb9, Nb0 })
				numberButton.Style = numericButtonStyle;

			var navButtonStyle = new Style(typeof(ToggleButton));
			navButtonStyle.Setters.Add(new EventSetter(ToggleButton.CheckedEvent, new RoutedEventHandler(NavBtnChecked)));
			foreach (var navButton in new ToggleButton[] { btnPlay, btnRecord, btnCopy, btnOptions, btnTools, btnPlayMedia })
				navButton.Style = navButtonStyle;

			var songNumTextBoxStyle = new Style(typeof(TextBox));
			songNumTextBoxStyle.Setters.Add(new EventSetter(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(SongNumTextBoxDoubleClick)));
			songNumTextBoxStyle.Setters.Add(new EventSetter(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(SongNumTextBoxClick)));
			songNumTextBoxStyle.Setters.Add(new EventSetter(UIElement.KeyDownEvent, new KeyEventHandler(SongNumKeyDown)));
			songNumTextBoxStyle.Setters.Add(new EventSetter(UIElement.TouchUpEvent, new EventHandler<TouchEventArgs>(SongNumTextBoxTouchUp)));
			foreach (var songTextBox in new[] { TbOpeningSong, TbMiddleSong, TbClosingSong })
				songTextBox.Style = songNumTextBoxStyle;
			#endregion

			MainTabCtrl.SelectionChanged += TabControl_SelectionChanged;

			BtnPlayBackground.Click += btnPlayBackground_Click;

			BtnStartStopRecord.Click += StartStopRecordClick;
			BtnNewTrack.Click += BtnNewTrack_Click;
			CbAutomated.Checked += cbAutomated_Checked;
			CbAutomated.Unchecked += cbAutomated_Unchecked;
			BtnMp3Tags.Click += Mp3TagClick;

			UpdateMp3Button.Click += UpdateMp3BtnClick;
			MediaDownloadsButton.Click += MediaDownloadsBtnClick;
			CreditsBtn.Click += CreditsBtnClick;
			for (int i = 0; i < 4; i++)
			{
				var link = new Hyperlink();
				link.RequestNavigate += Hyperlink_RequestNavigate;
				SoundBoxLinks.Inlines.Add(link);
			}
			ExpandBtn.Click += ExpandOptionsClick;

			CbDay.SelectionChanged += cbDay_SelectionChanged;
			CbMonth.SelectionChanged += cbMonth_SelectionChanged;
			CbYear.SelectionChanged += cbYear_SelectionChanged;
			BtnBurnRecordings.Click += BtnBurnRecordings_Click;
			LbRecordings.PreviewKeyDown += lbRecordings_PreviewKeyDown;
			LbRecordings.AddHandler(Hyperlink.ClickEvent, new RoutedEventHandler(CopyRecordingTagHyperlinkClick));
			ShowAllCheckbox.Checked += ShowAllCheckbox_Checked;
			ShowAllCheckbox.Unchecked += ShowAllCheckbox_Unchecked;
			var copyTabButton = new Button();
			copyTabButton.Click += Button_Click_3;

			TargetTimerMonitorCombo.DropDownOpened += TargetTimerMonitorCombo_DropDownOpened;
			TargetTimerMonitorCombo.SelectionChanged += TargetTimerMonitorCombo_SelectionChanged;
			BtnBell.Click += BellBtnClick;
			CbCircuitVisit.Checked += CbCircuitVisit_Checked;
			CbCircuitVisit.Unchecked += CbCircuitVisit_Unchecked;
			CbFirstMtgOfMonth.Checked += CbFirstMtgOfMonth_Checked;
			CbFirstMtgOfMonth.Unchecked += CbFirstMtgOfMonth_Unchecked;
			CbAdaptiveTiming.Checked += CbAdaptiveTiming_Checked;
			CbAdaptiveTiming.Unchecked += CbAdaptiveTiming_Unchecked;
			CbCircuitVisitSunday.Checked += CbCircuitVisit_Checked;
			CbCircuitVisitSunday.Unchecked += CbCircuitVisit_Unchecked;
			CbSundayAdaptiveTiming.Checked += CbSundayAdaptiveTiming_Checked;
			CbSundayAdaptiveTiming.Unchecked += CbSundayAdaptiveTiming_Unchecked;

			LbMediaItems.DragEnter += LbMediaItems_DragEnter;
			LbMediaItems.Drop += LbMediaItems_Drop;
			LbMediaItems.MouseDown += LbMediaItems_MouseDown;
			var mediaItemImage = new FrameworkElementFactory(typeof(Image));
			mediaItemImage.AddHandler(FrameworkElement.ToolTipOpeningEvent, new ToolTipEventHandler(MediaImageTooltipOpening));
			LbMediaItems.ItemTemplate = new DataTemplate { VisualTree = mediaItemImage };
			LbMediaItems.ItemTemplate.VisualTree = MediaItemRow(mediaItemImage);

			HomeTimerStart.Click += HomeTimerStart_Click;
			HomeTimerStop.Click += HomeTimerStop_Click;
			TbTitle.MouseDown += tbTitle_MouseDown;

			var captionButton2 = new Button();
			captionButton2.Click += Button_Click_2;
			CaptionStackPanel.Children.Add(captionButton2);
			var captionButton1 = new Button();
			captionButton1.Click += Button_Click_1;
			CaptionStackPanel.Children.Add(captionButton1);
			var captionButton = new Button();
			captionButton.Click += Button_Click;
			CaptionStackPanel.Children.Add(captionButton);

			SourceInitialized += OnSourceInitialized;

			#region Visual tree
			Title = "SoundBox";
			WindowStyle = WindowStyle.None;
			ResizeMode = ResizeMode.CanResize;
			Width = 1000;
			Height = 700;
			MinWidth = 800;
			MinHeight = 560;
			Background = new SolidColorBrush(Color.FromRgb(0x2D, 0x2D, 0x30));
			Content = MainGrid;

			// Row 0 is the title bar (the window has no system chrome), row 1 the navigation
			// buttons beside the tabs.
			AddRows(MainGrid, GridLength.Auto, Star(1));
			AddColumns(MainGrid, new GridLength(150), Star(1));

			var titleBar = Place(MainGrid, new DockPanel { Margin = new Thickness(6, 2, 0, 2) }, 0, 0, 1, 2);
			// Marlett glyphs: minimise, maximise, close, in the order the buttons were added.
			var captionGlyphs = new[] { "0", "1", "r" };
			for (int i = 0; i < CaptionStackPanel.Children.Count; i++)
			{
				var captionBtn = (Button)CaptionStackPanel.Children[i];
				captionBtn.Content = captionGlyphs[i];
				captionBtn.FontFamily = new FontFamily("Marlett");
				captionBtn.Width = 32;
				captionBtn.Focusable = false;
			}
			CaptionStackPanel.Orientation = Orientation.Horizontal;
			DockPanel.SetDock(CaptionStackPanel, Dock.Right);
			titleBar.Children.Add(CaptionStackPanel);
			LblRecording.Content = "REC";
			LblRecording.Foreground = Brushes.White;
			LblRecording.Padding = new Thickness(6, 0, 6, 0);
			BorderRecording.Child = LblRecording;
			BorderRecording.Background = Brushes.Red;
			BorderRecording.Margin = new Thickness(0, 0, 10, 0);
			BorderRecording.Visibility = Visibility.Collapsed;
			DockPanel.SetDock(BorderRecording, Dock.Right);
			titleBar.Children.Add(BorderRecording);
			TbTitle.Foreground = Brushes.LightGray;
			viewbox.Height = 22;
			viewbox.Stretch = Stretch.Uniform;
			viewbox.HorizontalAlignment = HorizontalAlignment.Left;
			viewbox.Child = TbTitle;
			titleBar.Children.Add(viewbox);

			#region Navigation buttons and home timer
			Place(MainGrid, ButtonGrid, 1, 0);
			ButtonGrid.Margin = new Thickness(4);
			AddNavButton(btnPlay, BookmarkMusicBtn, TbMusicBtn, "Music");
			AddNavButton(btnRecord, BookmarkRecordBtn, TbRecordBtn, "Record");
			AddNavButton(btnCopy, BookmarkCopyBtn, TbCopyBtn, "Copy");
			AddNavButton(btnOptions, BookmarkOptionsBtn, TbOptionsBtn, "Options");
			AddNavButton(btnTools, BookmarkTimerBtn, TbTimerBtn, "Timer");
			AddNavButton(btnPlayMedia, BookmarkMediaBtn, TbMediaBtn, "Media");

			// The home-page timer sits under the navigation buttons; HomePageTimer shows and
			// hides it, and the flash animates its transforms.
			ButtonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			Place(ButtonGrid, TimerBorder, ButtonGrid.RowDefinitions.Count - 1, 0);
			TimerBorder.Background = Brushes.DimGray;
			TimerBorder.CornerRadius = new CornerRadius(4);
			TimerBorder.Margin = new Thickness(0, 4, 0, 0);
			TimerBorder.Padding = new Thickness(4);
			TimerBorder.RenderTransformOrigin = new Point(0.5, 0.5);
			TimerBorder.RenderTransform = new TransformGroup { Children = { TimerBorderScale, TimerBorderTranslate } };
			TimerTalkLbl.Foreground = Brushes.White;
			TimerTalkLbl.TextTrimming = TextTrimming.CharacterEllipsis;
			TimerTimeLbl.Content = "00:00";
			TimerTimeLbl.Foreground = Brushes.White;
			TimerTimeLbl.FontSize = 28;
			TimerTimeLbl.HorizontalAlignment = HorizontalAlignment.Center;
			HomeTimerStart.Content = Properties.Resources.START_TIMER;
			HomeTimerStart.RenderTransform = TimerBtnScale;
			HomeTimerStart.Margin = new Thickness(0, 0, 2, 0);
			HomeTimerStop.Content = Properties.Resources.STOP_TIMER;
			var homeTimerButtons = new UniformGrid { Columns = 2, Children = { HomeTimerStart, HomeTimerStop } };
			TimerBorder.Child = new StackPanel { Children = { TimerTalkLbl, TimerTimeLbl, homeTimerButtons } };
			#endregion

			// The tab headers are hidden at start-up (HideTabHeaders): the navigation buttons
			// select the tabs, which are in the navigation buttons' order.
			Place(MainGrid, MainTabCtrl, 1, 1);
			MainTabCtrl.Margin = new Thickness(0, 4, 4, 4);
			MainTabCtrl.Background = Background;
			MainTabCtrl.BorderThickness = new Thickness(0);
			TimerTabCtrl.Background = Background;
			AddTab(MainTabCtrl, TabPlay, "Music", PlayGrid);
			AddTab(MainTabCtrl, TabRecord, "Record", BuildRecordTab());
			AddTab(MainTabCtrl, TabCopy, "Copy", BuildCopyTab(copyTabButton));
			AddTab(MainTabCtrl, TabOptions, "Options", BuildOptionsTab());
			AddTab(MainTabCtrl, TabTimer, "Timer", BuildTimerTab());
			AddTab(MainTabCtrl, TabMediaPlay, "Media", BuildMediaTab());
			BuildPlayTab();
			#endregion
		}

		#region Visual tree helpers
		/// <summary>
		/// A proportional size. In BuildPlayTab the Star(1.5) row takes 1.5 of the 5.5 star units
		/// left after the Auto rows are measured.
		/// </summary>
		private static GridLength Star(double value)
		{
			return new GridLength(value, GridUnitType.Star);
		}

		/// <summary>
		/// Appends after any existing rows, so on a fresh grid the n-th argument becomes row n - 1.
		/// </summary>
		private static void AddRows(Grid grid, params GridLength[] heights)
		{
			foreach (var height in heights)
				grid.RowDefinitions.Add(new RowDefinition { Height = height });
		}

		/// <summary>
		/// Like AddRows, but for columns, in argument order.
		/// </summary>
		private static void AddColumns(Grid grid, params GridLength[] widths)
		{
			foreach (var width in widths)
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
		}

		/// <summary>
		/// Sets all four attached Grid properties, with spans of 1 by default so an element never
		/// keeps an earlier span. It returns the element so a new panel can be placed and filled in
		/// one step, as with the title bar and the copy filter bar.
		/// </summary>
		private static T Place<T>(Grid grid, T element, int row, int column, int rowSpan = 1, int columnSpan = 1) where T : UIElement
		{
			Grid.SetRow(element, row);
			Grid.SetColumn(element, column);
			Grid.SetRowSpan(element, rowSpan);
			Grid.SetColumnSpan(element, columnSpan);
			// Adding an element that already has a parent throws, so each control is placed once.
			// Later children in the same cell draw over earlier ones unless ZIndex says otherwise.
			grid.Children.Add(element);
			return element;
		}

		private static void AddTab(TabControl tabControl, TabItem tab, string header, UIElement content)
		{
			// Header stays a string: the timer code reads it back as the tab's localised name.
			tab.Header = header;
			tab.Content = content;
			// Items are appended, so a tab's index is the order of its AddTab call on that
			// control.
			tabControl.Items.Add(tab);
		}

		/// <summary>
		/// A media list row: the colour bar of the item's meeting part, its picture (whose tooltip
		/// MediaImageTooltipOpening fills in), and its name over its subtitle.
		/// </summary>
		private static FrameworkElementFactory MediaItemRow(FrameworkElementFactory picture)
		{
			// The bindings resolve against each list item, so items need ColorBarBrush, Thumbnail,
			// Name and Subtitle properties. A missing property leaves that part at its default
			// instead of throwing.
			var colorBar = new FrameworkElementFactory(typeof(Border));
			colorBar.SetValue(FrameworkElement.WidthProperty, 6.0);
			colorBar.SetBinding(Border.BackgroundProperty, new Binding("ColorBarBrush"));
			// This is the same factory that carries the ToolTipOpening handler, so the handler
			// stays on the picture inside the row.
			picture.SetValue(FrameworkElement.WidthProperty, 64.0);
			picture.SetValue(FrameworkElement.HeightProperty, 40.0);
			picture.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 2, 6, 2));
			// Video thumbnails come from ffmpeg, so the pictures are read off the UI thread.
			picture.SetBinding(Image.SourceProperty, new Binding("Thumbnail") { IsAsync = true });
			picture.SetBinding(FrameworkElement.ToolTipProperty, new Binding("Name"));
			var name = new FrameworkElementFactory(typeof(TextBlock));
			name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
			name.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
			var subtitle = new FrameworkElementFactory(typeof(TextBlock));
			subtitle.SetBinding(TextBlock.TextProperty, new Binding("Subtitle"));
			var text = new FrameworkElementFactory(typeof(StackPanel));
			text.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
			text.AppendChild(name);
			text.AppendChild(subtitle);
			// The row runs left to right: colour bar, picture, then name over subtitle, centred
			// vertically.
			var row = new FrameworkElementFactory(typeof(StackPanel));
			row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			row.AppendChild(colorBar);
			row.AppendChild(picture);
			row.AppendChild(text);
			return row;
		}

		/// <summary>
		/// Converts a System.Drawing bitmap through Utils.FromBitMap into a 16 by 16 Image for use
		/// as button content. Each call makes a new Image because one element can have only one
		/// parent.
		/// </summary>
		private static Image PictureOf(System.Drawing.Bitmap bmp)
		{
			return new Image { Source = Utils.FromBitMap(bmp), Width = 16, Height = 16 };
		}

		/// <summary>
		/// One navigation toggle per row of ButtonGrid: its caption, and the bookmark marker in its
		/// top-left corner that ButtonBookmarks shows and hides.
		/// </summary>
		private void AddNavButton(LockableToggleButton navButton, Image bookmark, TextBlock caption, string text)
		{
			// The marker is drawn from an 8 by 16 orange rectangle, so it needs no image file and
			// matches its element size exactly.
			var marker = new GeometryDrawing(Brushes.Orange, null, new RectangleGeometry(new Rect(0, 0, 8, 16)));
			bookmark.Source = new DrawingImage(marker);
			bookmark.Width = 8;
			bookmark.Height = 16;
			bookmark.HorizontalAlignment = HorizontalAlignment.Left;
			bookmark.VerticalAlignment = VerticalAlignment.Top;
			bookmark.Visibility = Visibility.Hidden;
			caption.Text = text;
			caption.FontSize = 18;
			caption.HorizontalAlignment = HorizontalAlignment.Center;
			caption.VerticalAlignment = VerticalAlignment.Center;
			// Caption and marker share the Grid's single cell; the marker, added second, draws
			// over the caption.
			navButton.Content = new Grid { Children = { caption, bookmark } };
			// Stretching the content makes that Grid fill the whole button, so the top-left
			// alignment puts the marker at the button's corner and not beside the text.
			navButton.HorizontalContentAlignment = HorizontalAlignment.Stretch;
			navButton.VerticalContentAlignment = VerticalAlignment.Stretch;
			navButton.Margin = new Thickness(0, 0, 0, 4);
			// Each call appends one star row, so the six toggles split ButtonGrid's height evenly
			// after the timer's Auto row is measured. Count - 1 is the row just added: 0 for
			// Music, 5 for Media, and then 6 for TimerBorder.
			ButtonGrid.RowDefinitions.Add(new RowDefinition { Height = Star(1) });
			Place(ButtonGrid, navButton, ButtonGrid.RowDefinitions.Count - 1, 0);
		}

		/// <summary>
		/// Fills PlayGrid, which the Music tab already holds: three song rows, the background-music
		/// button, and the number pad placed last over everything.
		/// </summary>
		private void BuildPlayTab()
		{
			// Rows 0, 2 and 4 hold a song (label, number, play button), rows 1, 3 and 5 its caption
			// and progress; row 6 holds the background-music button, and its column 2 is where the
			// countdown hide button and the new-version notice are added later.
			AddRows(PlayGrid, Star(1), GridLength.Auto, Star(1), GridLength.Auto, Star(1), GridLength.Auto, Star(1.5));
			// Column 0 sizes to the widest song label; the number box and play button split the
			// rest equally.
			AddColumns(PlayGrid, GridLength.Auto, Star(1), Star(1));
			PlayGrid.Margin = new Thickness(6);
			AddSongRow(0, LblSong1, "Opening song", TbOpeningSong, BtnPlayOpening, CaptionOpening, TxtOpening, PbOpening);
			AddSongRow(2, LblSong2, "Middle song", TbMiddleSong, BtnPlayMiddle, CaptionMiddle, TxtMiddle, PbMiddle);
			AddSongRow(4, LblSong3, "Closing song", TbClosingSong, BtnPlayClosing, CaptionClosing, TxtClosing, PbClosing);

			TblockPlayBackground1.Text = Properties.Resources.PLAY;
			TblockPlayBackground2.Text = Properties.Resources.BACKGROUND_MUSIC;
			TblockPlayBackground1.TextAlignment = TextAlignment.Center;
			TblockPlayBackground2.TextAlignment = TextAlignment.Center;
			BtnPlayBackground.Content = new StackPanel { Children = { TblockPlayBackground1, TblockPlayBackground2 } };
			BtnPlayBackground.FontSize = 22;
			BtnPlayBackground.Margin = new Thickness(4, 10, 4, 4);
			Place(PlayGrid, BtnPlayBackground, 6, 0, 1, 2);

			// The number pad covers the whole tab while a song number is being entered.
			AddRows(PopupNumberGrid, Star(1), Star(1), Star(1), Star(1), Star(1));
			AddColumns(PopupNumberGrid, Star(1), Star(1), Star(1));
			// Alpha 0xE0 leaves the overlay mostly opaque, with the tab faintly visible beneath.
			PopupNumberGrid.Background = new SolidColorBrush(Color.FromArgb(0xE0, 0x20, 0x20, 0x20));
			PopupNumberGrid.Visibility = Visibility.Collapsed;
			// ZIndex 10 keeps the pad above every other PlayGrid child whatever their order.
			Panel.SetZIndex(PopupNumberGrid, 10);
			PopupSongNumLbl.Foreground = Brushes.White;
			PopupSongNumLbl.FontSize = 28;
			PopupSongNumLbl.HorizontalContentAlignment = HorizontalAlignment.Center;
			Place(PopupNumberGrid, PopupSongNumLbl, 0, 0, 1, 3);
			var digits = new[] { Nb1, Nb2, Nb3, Nb4, Nb5, Nb6, Nb7, Nb8, Nb9 };
			// Digit i + 1 goes to row 1 + i / 3, column i % 3. That puts Nb1 at (1,0), Nb5 (i = 4)
			// at (2,1) and Nb9 at (3,2), under the label in row 0.
			for (int i = 0; i < digits.Length; i++)
			{
				digits[i].Content = (i + 1).ToString();
				Place(PopupNumberGrid, digits[i], 1 + i / 3, i % 3);
			}
			// Zero sits in the middle of row 4 with Cancel to its right, leaving column 0 of that
			// row empty.
			Nb0.Content = "0";
			Place(PopupNumberGrid, Nb0, 4, 1);
			PopupCancelBtn.Content = "Cancel";
			Place(PopupNumberGrid, PopupCancelBtn, 4, 2);
			// OfType picks up the ten digit buttons and Cancel but not the label, so only buttons
			// get this font and margin.
			foreach (Button padButton in PopupNumberGrid.Children.OfType<Button>())
			{
				padButton.FontSize = 28;
				padButton.Margin = new Thickness(4);
			}
			// Spanning all 7 rows and 3 columns, the pad covers the whole tab when shown.
			Place(PlayGrid, PopupNumberGrid, 0, 0, 7, 3);
		}

		/// <summary>
		/// Lays one song out on two rows. The given row holds the label, number box and play
		/// button. Row + 1 holds the caption across columns 0 and 1 and the progress bar in column
		/// 2; for row 2, that is rows 2 and 3.
		/// </summary>
		private void AddSongRow(int row, Label label, string name, TextBox songNumber, Button play, Grid caption, TextBlock captionText, ProgressBar progress)
		{
			// The label's Content is read back as the song's localised name, so it is a string.
			label.Content = name;
			label.FontSize = 20;
			label.Foreground = Brushes.White;
			label.VerticalContentAlignment = VerticalAlignment.Center;
			Place(PlayGrid, label, row, 0);
			songNumber.FontSize = 40;
			// MaxLength limits typing to three characters; text set from code is not limited by
			// it.
			songNumber.MaxLength = 3;
			songNumber.Margin = new Thickness(4);
			songNumber.HorizontalContentAlignment = HorizontalAlignment.Center;
			songNumber.VerticalContentAlignment = VerticalAlignment.Center;
			Place(PlayGrid, songNumber, row, 1);
			// The play button's Content is kept as its caption when a song stops: a string.
			play.Content = Properties.Resources.PLAY;
			play.FontSize = 24;
			play.Margin = new Thickness(4);
			Place(PlayGrid, play, row, 2);

			// Caption row 1 is where a lyrics check box is added.
			AddRows(caption, GridLength.Auto, GridLength.Auto);
			captionText.Foreground = Brushes.White;
			captionText.FontSize = 16;
			captionText.TextTrimming = TextTrimming.CharacterEllipsis;
			// captionText sets no row, so it takes row 0 of the caption grid.
			caption.Children.Add(captionText);
			Place(PlayGrid, caption, row + 1, 0, 1, 2);
			progress.Height = 12;
			progress.Margin = new Thickness(4, 2, 4, 2);
			progress.VerticalAlignment = VerticalAlignment.Top;
			Place(PlayGrid, progress, row + 1, 2);
		}

		/// <summary>
		/// Builds a 7 by 3 grid. Row 0 holds the Record, New track and MP3 tags buttons, and the
		/// fixed 60-pixel row 1 holds the volume image. Then come the file name, the time beside
		/// the Automated box, and the summary heading. The summary text spans rows 5 and 6, so it
		/// receives the bottom star row's space.
		/// </summary>
		private UIElement BuildRecordTab()
		{
			var grid = new Grid { Margin = new Thickness(6) };
			AddRows(grid, Star(1), new GridLength(60), GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, Star(1));
			AddColumns(grid, Star(1), Star(1), Star(1));
			BtnStartStopRecord.Content = "Record";
			BtnStartStopRecord.FontSize = 24;
			BtnStartStopRecord.Margin = new Thickness(4);
			Place(grid, BtnStartStopRecord, 0, 0);
			TbNewTrack1.Text = "New";
			TbNewTrack2.Text = "track";
			TbNewTrack1.TextAlignment = TextAlignment.Center;
			TbNewTrack2.TextAlignment = TextAlignment.Center;
			BtnNewTrack.Content = new StackPanel { Children = { TbNewTrack1, TbNewTrack2 } };
			BtnNewTrack.FontSize = 20;
			BtnNewTrack.Margin = new Thickness(4);
			Place(grid, BtnNewTrack, 0, 1);
			BtnMp3Tags.Content = "MP3 tags";
			BtnMp3Tags.FontSize = 20;
			BtnMp3Tags.Margin = new Thickness(4);
			Place(grid, BtnMp3Tags, 0, 2);
			// Fill stretches the image to the full three-column width and 60-pixel height,
			// ignoring its aspect ratio.
			VolumeImage.Stretch = Stretch.Fill;
			VolumeImage.Margin = new Thickness(4);
			Place(grid, VolumeImage, 1, 0, 1, 3);
			LabelCurrentRecordingFile.Foreground = Brushes.White;
			LabelCurrentRecordingFile.Margin = new Thickness(4);
			LabelCurrentRecordingFile.TextWrapping = TextWrapping.Wrap;
			Place(grid, LabelCurrentRecordingFile, 2, 0, 1, 3);
			LabelRecordingTime.Foreground = Brushes.White;
			LabelRecordingTime.FontSize = 28;
			Place(grid, LabelRecordingTime, 3, 0, 1, 2);
			CbAutomated.Content = "Automated";
			CbAutomated.Foreground = Brushes.White;
			CbAutomated.VerticalAlignment = VerticalAlignment.Center;
			Place(grid, CbAutomated, 3, 2);
			LblRecordingsSummary.Foreground = Brushes.White;
			LblRecordingsSummary.FontWeight = FontWeights.Bold;
			LblRecordingsSummary.Margin = new Thickness(4, 10, 4, 2);
			Place(grid, LblRecordingsSummary, 4, 0, 1, 3);
			TxtRecordingsSummary.Foreground = Brushes.White;
			TxtRecordingsSummary.Margin = new Thickness(4);
			TxtRecordingsSummary.TextWrapping = TextWrapping.Wrap;
			Place(grid, TxtRecordingsSummary, 5, 0, 2, 3);
			return grid;
		}

		/// <summary>
		/// The caller's copyTabButton, already wired to Button_Click_3, is only labelled here and
		/// placed after the day, month and year combos and the Show all box.
		/// </summary>
		private UIElement BuildCopyTab(Button copyTabButton)
		{
			var grid = new Grid { Margin = new Thickness(6) };
			AddRows(grid, GridLength.Auto, Star(1));
			// The recordings list gets two thirds of the width and the copy targets one third.
			AddColumns(grid, Star(2), Star(1));
			var filter = Place(grid, new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) }, 0, 0, 1, 2);
			foreach (var combo in new[] { CbDay, CbMonth, CbYear })
			{
				combo.MinWidth = 70;
				combo.Margin = new Thickness(0, 0, 4, 0);
				filter.Children.Add(combo);
			}
			ShowAllCheckbox.Content = "Show all";
			ShowAllCheckbox.Foreground = Brushes.White;
			ShowAllCheckbox.VerticalAlignment = VerticalAlignment.Center;
			ShowAllCheckbox.Margin = new Thickness(6, 0, 6, 0);
			filter.Children.Add(ShowAllCheckbox);
			copyTabButton.Content = "Recordings folder";
			copyTabButton.Padding = new Thickness(6, 0, 6, 0);
			filter.Children.Add(copyTabButton);
			// Extended selection lets Shift and Ctrl select several recordings at once.
			LbRecordings.SelectionMode = SelectionMode.Extended;
			Place(grid, LbRecordings, 1, 0);

			// One button and progress label per removable drive, then the CD burner.
			var targets = Place(grid, new StackPanel { Margin = new Thickness(6, 0, 0, 0) }, 1, 1);
			// These arrays are parallel: index i pairs a button with the label shown under it, so
			// they must keep the same length and order.
			var copyButtons = new[] { BtnCopyRecordings1, BtnCopyRecordings2, BtnCopyRecordings3, BtnBurnRecordings };
			var copyLabels = new[] { CopyProgressLabel1, CopyProgressLabel2, CopyProgressLabel3, CopyProgressBurnLabel };
			// Only the burn button gets its text here; the three copy buttons start with no
			// content.
			BtnBurnRecordings.Content = "Burn CD";
			for (int i = 0; i < copyButtons.Length; i++)
			{
				copyButtons[i].MinHeight = 40;
				copyButtons[i].FontSize = 16;
				copyLabels[i].Foreground = Brushes.White;
				targets.Children.Add(copyButtons[i]);
				targets.Children.Add(copyLabels[i]);
			}
			return grid;
		}

		/// <summary>
		/// Returns OptionsTabCtrl itself as the Options tab's content. Its Settings page (index 0)
		/// holds the hint bar and OptionsGrid, and its About page (index 1) holds the buttons, web
		/// API lines and links.
		/// </summary>
		private UIElement BuildOptionsTab()
		{
			var settingsPanel = new DockPanel();
			var hintBar = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
			DockPanel.SetDock(hintBar, Dock.Top);
			ExpandBtn.Content = "Expand";
			ExpandBtn.Padding = new Thickness(6, 0, 6, 0);
			DockPanel.SetDock(ExpandBtn, Dock.Right);
			// ExpandBtn docks right before the hint is added, so the wrapping hint takes the width
			// left beside it.
			hintBar.Children.Add(ExpandBtn);
			OptionsHelpHint.TextWrapping = TextWrapping.Wrap;
			hintBar.Children.Add(OptionsHelpHint);
			settingsPanel.Children.Add(hintBar);
			// Added last, OptionsGrid fills what the top-docked hint bar leaves, since a
			// DockPanel's last child fills by default.
			settingsPanel.Children.Add(OptionsGrid);

			foreach (var button in new[] { UpdateMp3Button, MediaDownloadsButton, CreditsBtn })
			{
				button.MinHeight = 36;
				button.Margin = new Thickness(0, 0, 0, 6);
			}
			UpdateMp3Button.Content = "Update songs";
			MediaDownloadsButton.Content = "Media downloads";
			CreditsBtn.Content = "Credits";
			// The web API runs are filled in when the options are applied.
			textBlock1.Inlines.Add("Web API: ");
			// Each Run is a field, so its Text can be set without touching the literal captions
			// around it.
			textBlock1.Inlines.Add(WebApiStatus);
			textBlock1.Inlines.Add(new LineBreak());
			textBlock1.Inlines.Add("Address: ");
			textBlock1.Inlines.Add(IpAddress);
			textBlock1.Inlines.Add(new LineBreak());
			textBlock1.Inlines.Add("Code: ");
			textBlock1.Inlines.Add(ApiCode);
			textBlock1.Margin = new Thickness(0, 6, 0, 0);
			WebApiTypes.Margin = new Thickness(0, 2, 0, 6);
			SoundBoxLinks.TextWrapping = TextWrapping.Wrap;
			var aboutPanel = new StackPanel
			{
				Margin = new Thickness(6),
				Children = { UpdateMp3Button, MediaDownloadsButton, CreditsBtn, textBlock1, WebApiTypes, SoundBoxLinks }
			};

			OptionsTabCtrl.Items.Add(new TabItem { Header = "Settings", Content = settingsPanel });
			OptionsTabCtrl.Items.Add(new TabItem { Header = "About", Content = aboutPanel });
			OptionsTabCtrl.Margin = new Thickness(4);
			return OptionsTabCtrl;
		}

		/// <summary>
		/// Puts the monitor selector and bell above TimerTabCtrl, then builds five pages from
		/// NewTimerGrid, AddTimerRow and AddTimerOption. Rows are appended per call, so each page's
		/// layout follows its call order.
		/// </summary>
		private UIElement BuildTimerTab()
		{
			var grid = new Grid { Margin = new Thickness(6) };
			AddRows(grid, GridLength.Auto, Star(1));
			var bar = Place(grid, new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) }, 0, 0);
			TargetTimerMonitorCombo.MinWidth = 200;
			bar.Children.Add(TargetTimerMonitorCombo);
			BtnBell.Content = "Bell";
			BtnBell.Padding = new Thickness(10, 0, 10, 0);
			BtnBell.Margin = new Thickness(6, 0, 0, 0);
			bar.Children.Add(BtnBell);
			Place(grid, TimerTabCtrl, 1, 0);

			var treasures = NewTimerGrid();
			// The treasures timers pass no minus or plus buttons, so nothing is placed in columns
			// 1 and 3 of this page.
			AddTimerRow(treasures, T1Title, "Opening comments", TimerTreasuresBtn1, TimerTreasuresLbl1);
			AddTimerRow(treasures, T2Title, "Treasures talk", TimerTreasuresBtn2, TimerTreasuresLbl2);
			AddTimerRow(treasures, T3Title, "Digging for gems", TimerTreasuresBtn3, TimerTreasuresLbl3);
			AddTimerRow(treasures, T4Title, "Bible reading", TimerTreasuresBtn4, TimerTreasuresLbl4);
			AddTimerOption(treasures, CbCircuitVisit, "Circuit visit");
			AddTab(TimerTabCtrl, TreasuresTimerTab, "Treasures", treasures);

			var ministry = NewTimerGrid();
			AddTimerRow(ministry, T5Title, "Presentations", TimerMinistryBtn1, TimerMinistryLbl1);
			// The first ministry timer has no step buttons, while the other three have a minus and
			// plus pair.
			AddTimerRow(ministry, T6Title, "Initial call", TimerMinistryBtn2, TimerMinistryLbl2, TimerMinistryBtnMinus1, TimerMinistryBtnPlus1);
			AddTimerRow(ministry, T7Title, "Return visit", TimerMinistryBtn3, TimerMinistryLbl3, TimerMinistryBtnMinus2, TimerMinistryBtnPlus2);
			AddTimerRow(ministry, T8Title, "Bible study", TimerMinistryBtn4, TimerMinistryLbl4, TimerMinistryBtnMinus3, TimerMinistryBtnPlus3);
			AddTimerOption(ministry, CbFirstMtgOfMonth, "First meeting of the month");
			AddTab(TimerTabCtrl, MinistryTimerTab, "Ministry", ministry);

			var living = NewTimerGrid();
			AddTimerRow(living, T9Title, "Living part 1", TimerLivingBtn1, TimerLivingLbl1, TimerLivingBtnMinus1, TimerLivingBtnPlus1);
			AddTimerRow(living, T10Title, "Living part 2", TimerLivingBtn2, TimerLivingLbl2, TimerLivingBtnMinus2, TimerLivingBtnPlus2);
			AddTimerRow(living, T11Title, "Congregation Bible study", TimerLivingBtn3, TimerLivingLbl3, TimerLivingBtnMinus3, TimerLivingBtnPlus3);
			AddTimerRow(living, T12Title, "Concluding comments", TimerLivingBtn4, TimerLivingLbl4, TimerLivingBtnMinus4, TimerLivingBtnPlus4);
			AddTimerOption(living, CbAdaptiveTiming, "Adaptive timing");
			TbMinsShort.Foreground = Brushes.White;
			TbMinsShort.Margin = new Thickness(4);
			// TbMinsShort gets its own Auto row below the Adaptive timing option, spanning all
			// five columns.
			living.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			Place(living, TbMinsShort, living.RowDefinitions.Count - 1, 0, 1, 5);
			AddTab(TimerTabCtrl, LivingTimerTab, "Living", living);

			var sunday = NewTimerGrid();
			AddTimerRow(sunday, T13Title, "Public talk", SundayTalkBtn, SundayTalkLbl);
			AddTimerRow(sunday, T14Title, "Watchtower study", WTBtn, WTLbl);
			// Both option boxes go below the three weekend timers, each on its own Auto row.
			AddTimerRow(sunday, TTitleCoLastTalk, Properties.Resources.SERVICE_TALK, CoLastTalkBtn, CoLastTalkLbl);
			AddTimerOption(sunday, CbCircuitVisitSunday, "Circuit visit");
			AddTimerOption(sunday, CbSundayAdaptiveTiming, "Adaptive timing");
			AddTab(TimerTabCtrl, SundayTimerTab, "Weekend", sunday);

			var misc = NewTimerGrid();
			AddTimerRow(misc, T15Title, "Timer 1", TimerMiscBtn1, TimerMiscLbl1, TimerMiscBtnMinus1, TimerMiscBtnPlus1);
			AddTimerRow(misc, T16Title, "Timer 2", TimerMiscBtn2, TimerMiscLbl2, TimerMiscBtnMinus2, TimerMiscBtnPlus2);
			AddTimerRow(misc, T17Title, "Timer 3", TimerMiscBtn3, TimerMiscLbl3, TimerMiscBtnMinus3, TimerMiscBtnPlus3);
			AddTimerRow(misc, T18Title, "Timer 4", TimerMiscBtn4, TimerMiscLbl4, TimerMiscBtnMinus4, TimerMiscBtnPlus4);
			// Misc has no option row, so its four star rows share the whole page height.
			AddTab(TimerTabCtrl, MiscTimerTab, "Misc", misc);
			return grid;
		}

		/// <summary>
		/// Columns: title, minus, time, plus, start button.
		/// </summary>
		private static Grid NewTimerGrid()
		{
			// Rows are not defined here; AddTimerRow and AddTimerOption each append one as they
			// place controls. The 110-pixel start column keeps start buttons the same width on
			// every page.
			var grid = new Grid { Margin = new Thickness(4) };
			AddColumns(grid, Star(1), GridLength.Auto, GridLength.Auto, GridLength.Auto, new GridLength(110));
			return grid;
		}

		private static void AddTimerRow(Grid grid, TextBlock title, string text, Button start, Label time, RepeatButton minus = null, RepeatButton plus = null)
		{
			// A star row, so timer rows share the page height equally while option rows take only
			// what they need. The new row's index is Count - 1.
			grid.RowDefinitions.Add(new RowDefinition { Height = Star(1) });
			int row = grid.RowDefinitions.Count - 1;
			// The title's Text is read as the timer's localised title when the timers are created.
			title.Text = text;
			title.FontSize = 18;
			title.Foreground = Brushes.White;
			title.TextTrimming = TextTrimming.CharacterEllipsis;
			title.VerticalAlignment = VerticalAlignment.Center;
			Place(grid, title, row, 0);
			// Minus goes in column 1 and plus in column 3, either side of the time in column 2;
			// each is placed only when given.
			AddStepButton(grid, minus, Properties.Resources.minus, row, 1);
			time.Content = "00:00";
			time.FontSize = 24;
			time.Foreground = Brushes.White;
			time.VerticalAlignment = VerticalAlignment.Center;
			Place(grid, time, row, 2);
			AddStepButton(grid, plus, Properties.Resources.plus, row, 3);
			start.Content = Properties.Resources.START_TIMER;
			start.FontSize = 18;
			start.Margin = new Thickness(4);
			Place(grid, start, row, 4);
		}

		/// <summary>
		/// The minus and plus buttons that change a timer's allowance; not every timer has them.
		/// </summary>
		private static void AddStepButton(Grid grid, RepeatButton step, System.Drawing.Bitmap picture, int row, int column)
		{
			// Returning on null leaves this row's column without a control.
			if (step == null)
				return;
			step.Content = PictureOf(picture);
			step.Margin = new Thickness(2);
			step.VerticalAlignment = VerticalAlignment.Center;
			Place(grid, step, row, column);
		}

		private static void AddTimerOption(Grid grid, CheckBox option, string text)
		{
			// An Auto row spanning all five columns, below every row placed so far.
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			option.Content = text;
			option.Foreground = Brushes.White;
			option.Margin = new Thickness(4);
			Place(grid, option, grid.RowDefinitions.Count - 1, 0, 1, 5);
		}

		/// <summary>
		/// Stacks five rows: the filter and action bar, the collapsible calendar bar, the media
		/// list in the star row, the progress row and the control row.
		/// </summary>
		private UIElement BuildMediaTab()
		{
			var grid = new Grid { Margin = new Thickness(6) };
			AddRows(grid, GridLength.Auto, GridLength.Auto, Star(1), GridLength.Auto, GridLength.Auto);

			var bar = Place(grid, new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) }, 0, 0);
			ShowVideosToggle.Content = "Videos";
			ShowWebsitesToggle.Content = "Web sites";
			ShowFilesToggle.Content = "Files";
			CalendarBtn.Content = "Calendar";
			BtnMediaFolder.Content = "Folder";
			// The three LockableToggleButtons, the calendar toggle and the folder button are
			// handled through their common ButtonBase type so they share one padding and margin.
			foreach (var button in new ButtonBase[] { ShowVideosToggle, ShowWebsitesToggle, ShowFilesToggle, CalendarBtn, BtnMediaFolder })
			{
				button.Padding = new Thickness(10, 4, 10, 4);
				button.Margin = new Thickness(0, 0, 4, 0);
				bar.Children.Add(button);
			}
			MediaTargetMonitorCombo.MinWidth = 200;
			bar.Children.Add(MediaTargetMonitorCombo);

			// The media-calendar bar: previous and next day around the date shown.
			MCalLeft.Content = PictureOf(Properties.Resources.left);
			MCalRight.Content = PictureOf(Properties.Resources.right);
			DockPanel.SetDock(MCalLeft, Dock.Left);
			DockPanel.SetDock(MCalRight, Dock.Right);
			textBlock.Inlines.Add(CalDateStr);
			textBlock.Foreground = Brushes.White;
			textBlock.TextAlignment = TextAlignment.Center;
			textBlock.VerticalAlignment = VerticalAlignment.Center;
			CalPanel.Child = new DockPanel { Children = { MCalLeft, MCalRight, textBlock } };
			CalPanel.Margin = new Thickness(0, 0, 0, 4);
			CalPanel.Visibility = Visibility.Collapsed;
			Place(grid, CalPanel, 1, 0);

			// Without AllowDrop, the DragEnter and Drop handlers wired in InitializeComponent
			// would not fire on the list.
			LbMediaItems.AllowDrop = true;
			Place(grid, LbMediaItems, 2, 0);
			// The slider (scrubbing) and the bar share one place; the media page shows one of them.
			MediaProgressSlider.Margin = new Thickness(0, 4, 0, 0);
			MediaProgressBar.Height = 10;
			MediaProgressBar.Margin = new Thickness(0, 4, 0, 0);
			Place(grid, MediaProgressBar, 3, 0);
			// The slider is placed after the bar in the same cell, so it draws on top when both
			// are visible.
			Place(grid, MediaProgressSlider, 3, 0);

			// Columns 2 to 4 take the image navigation buttons the media page adds.
			AddColumns(MediaControlGrid, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, Star(1));
			MediaPlayButton.MinWidth = 80;
			MediaPlayButton.Margin = new Thickness(4, 6, 4, 6);
			MediaControlButton.MinWidth = 80;
			MediaControlButton.Margin = new Thickness(4, 6, 4, 6);
			Place(MediaControlGrid, MediaPlayButton, 0, 0);
			Place(MediaControlGrid, MediaControlButton, 0, 1);
			// The labels stack in the order playing, position, duration.
			foreach (var videoLabel in new[] { LblVideoPlaying, LblVideoPosition, LblVideoDuration })
			{
				videoLabel.Foreground = Brushes.White;
				videoLabel.TextTrimming = TextTrimming.CharacterEllipsis;
				stackPanel.Children.Add(videoLabel);
			}
			stackPanel.VerticalAlignment = VerticalAlignment.Center;
			Place(MediaControlGrid, stackPanel, 0, 5);
			Place(grid, MediaControlGrid, 4, 0);
			return grid;
		}
		#endregion
	}
}
