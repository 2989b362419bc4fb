using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace SoundBox2014
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Set to this at the top of InitializeComponent, so it is null until that call runs.
		/// </summary>
		internal MainWindow TheMainWindow;

		internal Grid MainGrid = new Grid();
		internal TabControl MainTabCtrl = new TabControl();

		#region Play Tab
		internal TabItem TabPlay = new TabItem();
		internal Grid PlayGrid = new Grid();
		internal Label LblSong1 = new Label();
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
		/// Number pad for entering a song number; the digit buttons below all share one click
		/// handler through a style.
		/// </summary>
		internal Grid PopupNumberGrid = new Grid();
		internal Button PopupCancelBtn = new Button();
		internal Label PopupSongNumLbl = new Label();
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
		internal TabControl OptionsTabCtrl = new TabControl();
		internal Button UpdateMp3Button = new Button();
		internal Button MediaDownloadsButton = new Button();
		internal Button CreditsBtn = new Button();
		internal TextBlock textBlock1 = new TextBlock();
		/// <summary>
		/// Run elements sit inside a TextBlock, so their text can change without rebuilding the
		/// surrounding inlines.
		/// </summary>
		internal Run WebApiStatus = new Run();
		internal TextBlock WebApiTypes = new TextBlock();
		internal Run IpAddress = new Run();
		internal Run ApiCode = new Run();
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
		internal Button BtnCopyRecordings1 = new Button();
		internal Button BtnCopyRecordings2 = new Button();
		internal Button BtnCopyRecordings3 = new Button();
		internal Label CopyProgressBurnLabel = new Label();
		internal Label CopyProgressLabel1 = new Label();
		internal Label CopyProgressLabel2 = new Label();
		internal Label CopyProgressLabel3 = new Label();
		internal ListBox LbRecordings = new ListBox();
		internal CheckBox ShowAllCheckbox = new CheckBox();
		#endregion

		#region Timer Tab
		internal TabItem TabTimer = new TabItem();
		internal ComboBox TargetTimerMonitorCombo = new ComboBox();
		/// <summary>
		/// Rings the bell from the timer tab, independent of which part tab is selected.
		/// </summary>
		internal Button BtnBell = new Button();
		internal TabControl TimerTabCtrl = new TabControl();

		internal TabItem TreasuresTimerTab = new TabItem();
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
		/// <summary>
		/// Checked and Unchecked both have handlers; setting IsChecked in code fires them just as a
		/// click does.
		/// </summary>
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
		/// Repeat buttons fire Click repeatedly while held, so their handlers run once per repeat,
		/// not once per press.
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
		/// Shares the weekday circuit-visit handlers, so both checkboxes drive the same logic.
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
		internal Border CalPanel = new Border();
		internal Button MCalLeft = new Button();
		internal Button MCalRight = new Button();
		internal TextBlock textBlock = new TextBlock();
		internal Run CalDateStr = new Run();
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
		/// <summary>
		/// Toggles whose state can be locked; each media-kind toggle selects what LbMediaItems
		/// lists.
		/// </summary>
		internal LockableToggleButton ShowVideosToggle = new LockableToggleButton();
		internal LockableToggleButton ShowWebsitesToggle = new LockableToggleButton();
		internal LockableToggleButton ShowFilesToggle = new LockableToggleButton();
		#endregion

		#region Navigation Buttons
		internal Grid ButtonGrid = new Grid();
		/// <summary>
		/// The six nav toggles share one Checked handler via a style, so adding a tab button means
		/// adding it to that array too.
		/// </summary>
		internal LockableToggleButton btnPlay = new LockableToggleButton();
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
		internal Border TimerBorder = new Border();
		/// <summary>
		/// Transforms are kept as fields so code can animate or resize the home timer without
		/// walking its RenderTransform.
		/// </summary>
		internal ScaleTransform TimerBorderScale = new ScaleTransform();
		internal TranslateTransform TimerBorderTranslate = new TranslateTransform();
		internal TextBlock TimerTalkLbl = new TextBlock();
		internal Label TimerTimeLbl = new Label();
		internal Button HomeTimerStart = new Button();
		internal ScaleTransform TimerBtnScale = new ScaleTransform();
		internal Button HomeTimerStop = new Button();
		internal Border BorderRecording = new Border();
		internal Label LblRecording = new Label();
		internal TextBlock TbTitle = new TextBlock();
		internal Viewbox viewbox = new Viewbox();
		internal StackPanel CaptionStackPanel = new StackPanel();
		#endregion

		/// <summary>
		/// Builds the wiring only: fields are created at declaration, and this method attaches
		/// handlers and styles to them. It must run before the window loads, or Window_Loaded and
		/// the other window events are never subscribed.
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
		}
	}
}
