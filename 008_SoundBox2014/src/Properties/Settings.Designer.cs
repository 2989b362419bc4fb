namespace SoundBox2014.Properties
{
    /// <summary>
    /// The program's settings (Settings.settings): user-scoped values are kept per user in
    /// user.config; DB1 and DB2 are application-scoped and read-only.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AdaptiveStartOnQuarter
        {
            get
            {
                return ((global::System.Boolean)(this["AdaptiveStartOnQuarter"]));
            }
            set
            {
                this["AdaptiveStartOnQuarter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AdaptiveTiming
        {
            get
            {
                return ((global::System.Boolean)(this["AdaptiveTiming"]));
            }
            set
            {
                this["AdaptiveTiming"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AdaptiveTimingTwoWay
        {
            get
            {
                return ((global::System.Boolean)(this["AdaptiveTimingTwoWay"]));
            }
            set
            {
                this["AdaptiveTimingTwoWay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AdaptiveTimingTwoWaySunday
        {
            get
            {
                return ((global::System.Boolean)(this["AdaptiveTimingTwoWaySunday"]));
            }
            set
            {
                this["AdaptiveTimingTwoWaySunday"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AlignVideoTop
        {
            get
            {
                return ((global::System.Boolean)(this["AlignVideoTop"]));
            }
            set
            {
                this["AlignVideoTop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AllowImageCursor
        {
            get
            {
                return ((global::System.Boolean)(this["AllowImageCursor"]));
            }
            set
            {
                this["AllowImageCursor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean AllowStopAutoRecording
        {
            get
            {
                return ((global::System.Boolean)(this["AllowStopAutoRecording"]));
            }
            set
            {
                this["AllowStopAutoRecording"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String ApiCode
        {
            get
            {
                return ((global::System.String)(this["ApiCode"]));
            }
            set
            {
                this["ApiCode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AutoFillSongs
        {
            get
            {
                return ((global::System.Boolean)(this["AutoFillSongs"]));
            }
            set
            {
                this["AutoFillSongs"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean AutomatedRecording
        {
            get
            {
                return ((global::System.Boolean)(this["AutomatedRecording"]));
            }
            set
            {
                this["AutomatedRecording"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AutoSetMeetingTimers
        {
            get
            {
                return ((global::System.Boolean)(this["AutoSetMeetingTimers"]));
            }
            set
            {
                this["AutoSetMeetingTimers"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean AutoStopBackground
        {
            get
            {
                return ((global::System.Boolean)(this["AutoStopBackground"]));
            }
            set
            {
                this["AutoStopBackground"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("30")]
        public global::System.Int32 AutoStopBackgroundSecs
        {
            get
            {
                return ((global::System.Int32)(this["AutoStopBackgroundSecs"]));
            }
            set
            {
                this["AutoStopBackgroundSecs"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean BackgroundImageOnMusicOnly
        {
            get
            {
                return ((global::System.Boolean)(this["BackgroundImageOnMusicOnly"]));
            }
            set
            {
                this["BackgroundImageOnMusicOnly"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean BackgroundOnLaunch
        {
            get
            {
                return ((global::System.Boolean)(this["BackgroundOnLaunch"]));
            }
            set
            {
                this["BackgroundOnLaunch"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean BackgroundSnippets
        {
            get
            {
                return ((global::System.Boolean)(this["BackgroundSnippets"]));
            }
            set
            {
                this["BackgroundSnippets"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public global::System.Single BackgroundVolume
        {
            get
            {
                return ((global::System.Single)(this["BackgroundVolume"]));
            }
            set
            {
                this["BackgroundVolume"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean BellToast
        {
            get
            {
                return ((global::System.Boolean)(this["BellToast"]));
            }
            set
            {
                this["BellToast"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public global::System.Single BellVolume
        {
            get
            {
                return ((global::System.Single)(this["BellVolume"]));
            }
            set
            {
                this["BellVolume"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String CDDriveVolume
        {
            get
            {
                return ((global::System.String)(this["CDDriveVolume"]));
            }
            set
            {
                this["CDDriveVolume"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ColorCodedItems
        {
            get
            {
                return ((global::System.Boolean)(this["ColorCodedItems"]));
            }
            set
            {
                this["ColorCodedItems"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection Congregations
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["Congregations"]));
            }
            set
            {
                this["Congregations"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean CopyIntoRoot
        {
            get
            {
                return ((global::System.Boolean)(this["CopyIntoRoot"]));
            }
            set
            {
                this["CopyIntoRoot"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("5")]
        public global::System.Int32 CountdownMins
        {
            get
            {
                return ((global::System.Int32)(this["CountdownMins"]));
            }
            set
            {
                this["CountdownMins"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean CountdownOverlay
        {
            get
            {
                return ((global::System.Boolean)(this["CountdownOverlay"]));
            }
            set
            {
                this["CountdownOverlay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 CountdownPos
        {
            get
            {
                return ((global::System.Int32)(this["CountdownPos"]));
            }
            set
            {
                this["CountdownPos"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1")]
        public global::System.Int32 CountdownSize
        {
            get
            {
                return ((global::System.Int32)(this["CountdownSize"]));
            }
            set
            {
                this["CountdownSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1")]
        public global::System.Int32 CountdownTheme
        {
            get
            {
                return ((global::System.Int32)(this["CountdownTheme"]));
            }
            set
            {
                this["CountdownTheme"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 CurrentSongBookIndex
        {
            get
            {
                return ((global::System.Int32)(this["CurrentSongBookIndex"]));
            }
            set
            {
                this["CurrentSongBookIndex"] = value;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String DB1
        {
            get
            {
                return ((global::System.String)(this["DB1"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String DB2
        {
            get
            {
                return ((global::System.String)(this["DB2"]));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String DB3
        {
            get
            {
                return ((global::System.String)(this["DB3"]));
            }
            set
            {
                this["DB3"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String DB4
        {
            get
            {
                return ((global::System.String)(this["DB4"]));
            }
            set
            {
                this["DB4"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean DelayDropboxUpload
        {
            get
            {
                return ((global::System.Boolean)(this["DelayDropboxUpload"]));
            }
            set
            {
                this["DelayDropboxUpload"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean DeleteOldTimingReports
        {
            get
            {
                return ((global::System.Boolean)(this["DeleteOldTimingReports"]));
            }
            set
            {
                this["DeleteOldTimingReports"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean DisplayScrollingLyricTitle
        {
            get
            {
                return ((global::System.Boolean)(this["DisplayScrollingLyricTitle"]));
            }
            set
            {
                this["DisplayScrollingLyricTitle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean DisplaySongLyrics
        {
            get
            {
                return ((global::System.Boolean)(this["DisplaySongLyrics"]));
            }
            set
            {
                this["DisplaySongLyrics"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("21")]
        public global::System.Int32 DropboxLifeDays
        {
            get
            {
                return ((global::System.Int32)(this["DropboxLifeDays"]));
            }
            set
            {
                this["DropboxLifeDays"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean DropboxShowToast
        {
            get
            {
                return ((global::System.Boolean)(this["DropboxShowToast"]));
            }
            set
            {
                this["DropboxShowToast"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean EnableAPI
        {
            get
            {
                return ((global::System.Boolean)(this["EnableAPI"]));
            }
            set
            {
                this["EnableAPI"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean EnableAPIMedia
        {
            get
            {
                return ((global::System.Boolean)(this["EnableAPIMedia"]));
            }
            set
            {
                this["EnableAPIMedia"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean EnableAPISongs
        {
            get
            {
                return ((global::System.Boolean)(this["EnableAPISongs"]));
            }
            set
            {
                this["EnableAPISongs"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean EnableAPITimer
        {
            get
            {
                return ((global::System.Boolean)(this["EnableAPITimer"]));
            }
            set
            {
                this["EnableAPITimer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean EnableClockTimerServer
        {
            get
            {
                return ((global::System.Boolean)(this["EnableClockTimerServer"]));
            }
            set
            {
                this["EnableClockTimerServer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean EnableUDP
        {
            get
            {
                return ((global::System.Boolean)(this["EnableUDP"]));
            }
            set
            {
                this["EnableUDP"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean FlashHomePageTimer
        {
            get
            {
                return ((global::System.Boolean)(this["FlashHomePageTimer"]));
            }
            set
            {
                this["FlashHomePageTimer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Arial")]
        public global::System.String FolioLyricsFontFamily
        {
            get
            {
                return ((global::System.String)(this["FolioLyricsFontFamily"]));
            }
            set
            {
                this["FolioLyricsFontFamily"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("90")]
        public global::System.Int32 FolioLyricsHeightPercentage
        {
            get
            {
                return ((global::System.Int32)(this["FolioLyricsHeightPercentage"]));
            }
            set
            {
                this["FolioLyricsHeightPercentage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1")]
        public global::System.Int32 FolioLyricsHorzAlign
        {
            get
            {
                return ((global::System.Int32)(this["FolioLyricsHorzAlign"]));
            }
            set
            {
                this["FolioLyricsHorzAlign"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 FolioLyricsTheme
        {
            get
            {
                return ((global::System.Int32)(this["FolioLyricsTheme"]));
            }
            set
            {
                this["FolioLyricsTheme"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1")]
        public global::System.Int32 FolioLyricsVertAlign
        {
            get
            {
                return ((global::System.Int32)(this["FolioLyricsVertAlign"]));
            }
            set
            {
                this["FolioLyricsVertAlign"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("90")]
        public global::System.Int32 FolioLyricsWidthPercentage
        {
            get
            {
                return ((global::System.Int32)(this["FolioLyricsWidthPercentage"]));
            }
            set
            {
                this["FolioLyricsWidthPercentage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean ForceCDClose
        {
            get
            {
                return ((global::System.Boolean)(this["ForceCDClose"]));
            }
            set
            {
                this["ForceCDClose"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.DateTime GAFirstVisit
        {
            get
            {
                return ((global::System.DateTime)(this["GAFirstVisit"]));
            }
            set
            {
                this["GAFirstVisit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 GARandomNumber
        {
            get
            {
                return ((global::System.Int32)(this["GARandomNumber"]));
            }
            set
            {
                this["GARandomNumber"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 GAVisitCount
        {
            get
            {
                return ((global::System.Int32)(this["GAVisitCount"]));
            }
            set
            {
                this["GAVisitCount"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean GenerateTimingReports
        {
            get
            {
                return ((global::System.Boolean)(this["GenerateTimingReports"]));
            }
            set
            {
                this["GenerateTimingReports"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 HistoricRecordingDays
        {
            get
            {
                return ((global::System.Int32)(this["HistoricRecordingDays"]));
            }
            set
            {
                this["HistoricRecordingDays"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean HomePageTimer
        {
            get
            {
                return ((global::System.Boolean)(this["HomePageTimer"]));
            }
            set
            {
                this["HomePageTimer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ImageFadeIn
        {
            get
            {
                return ((global::System.Boolean)(this["ImageFadeIn"]));
            }
            set
            {
                this["ImageFadeIn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ImageFadeOut
        {
            get
            {
                return ((global::System.Boolean)(this["ImageFadeOut"]));
            }
            set
            {
                this["ImageFadeOut"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("5")]
        public global::System.Int32 ImageFolderTransitionSecs
        {
            get
            {
                return ((global::System.Int32)(this["ImageFolderTransitionSecs"]));
            }
            set
            {
                this["ImageFolderTransitionSecs"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean ImagesOnTimerWindow
        {
            get
            {
                return ((global::System.Boolean)(this["ImagesOnTimerWindow"]));
            }
            set
            {
                this["ImagesOnTimerWindow"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean JWLMode
        {
            get
            {
                return ((global::System.Boolean)(this["JWLMode"]));
            }
            set
            {
                this["JWLMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean LockAdaptiveMode
        {
            get
            {
                return ((global::System.Boolean)(this["LockAdaptiveMode"]));
            }
            set
            {
                this["LockAdaptiveMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean LockAutoRecordMode
        {
            get
            {
                return ((global::System.Boolean)(this["LockAutoRecordMode"]));
            }
            set
            {
                this["LockAutoRecordMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean LockMediaTarget
        {
            get
            {
                return ((global::System.Boolean)(this["LockMediaTarget"]));
            }
            set
            {
                this["LockMediaTarget"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean LockTimerTarget
        {
            get
            {
                return ((global::System.Boolean)(this["LockTimerTarget"]));
            }
            set
            {
                this["LockTimerTarget"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1")]
        public global::System.Int32 LyricsAlign
        {
            get
            {
                return ((global::System.Int32)(this["LyricsAlign"]));
            }
            set
            {
                this["LyricsAlign"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean LyricsAllowSplit
        {
            get
            {
                return ((global::System.Boolean)(this["LyricsAllowSplit"]));
            }
            set
            {
                this["LyricsAllowSplit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("#FF000000")]
        public global::System.String LyricsBackColor
        {
            get
            {
                return ((global::System.String)(this["LyricsBackColor"]));
            }
            set
            {
                this["LyricsBackColor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("#FFFFFFFF")]
        public global::System.String LyricsFontColor
        {
            get
            {
                return ((global::System.String)(this["LyricsFontColor"]));
            }
            set
            {
                this["LyricsFontColor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Arial")]
        public global::System.String LyricsFontFamily
        {
            get
            {
                return ((global::System.String)(this["LyricsFontFamily"]));
            }
            set
            {
                this["LyricsFontFamily"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("48")]
        public global::System.Double LyricsFontSize
        {
            get
            {
                return ((global::System.Double)(this["LyricsFontSize"]));
            }
            set
            {
                this["LyricsFontSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean LyricsOverrideImage
        {
            get
            {
                return ((global::System.Boolean)(this["LyricsOverrideImage"]));
            }
            set
            {
                this["LyricsOverrideImage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean LyricsShowCheckboxes
        {
            get
            {
                return ((global::System.Boolean)(this["LyricsShowCheckboxes"]));
            }
            set
            {
                this["LyricsShowCheckboxes"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("90")]
        public global::System.Int32 LyricsWidthPercentage
        {
            get
            {
                return ((global::System.Int32)(this["LyricsWidthPercentage"]));
            }
            set
            {
                this["LyricsWidthPercentage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean MiscBackgroundMusic
        {
            get
            {
                return ((global::System.Boolean)(this["MiscBackgroundMusic"]));
            }
            set
            {
                this["MiscBackgroundMusic"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection MonitorIds
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["MonitorIds"]));
            }
            set
            {
                this["MonitorIds"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection MonitorNames
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["MonitorNames"]));
            }
            set
            {
                this["MonitorNames"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("64")]
        public global::System.Int32 MP3BitRate
        {
            get
            {
                return ((global::System.Int32)(this["MP3BitRate"]));
            }
            set
            {
                this["MP3BitRate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int64 MtgEndTime
        {
            get
            {
                return ((global::System.Int64)(this["MtgEndTime"]));
            }
            set
            {
                this["MtgEndTime"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean NavBtnBookmarks
        {
            get
            {
                return ((global::System.Boolean)(this["NavBtnBookmarks"]));
            }
            set
            {
                this["NavBtnBookmarks"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 PlaybackDriverId
        {
            get
            {
                return ((global::System.Int32)(this["PlaybackDriverId"]));
            }
            set
            {
                this["PlaybackDriverId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean PurgeMediaCalendar
        {
            get
            {
                return ((global::System.Boolean)(this["PurgeMediaCalendar"]));
            }
            set
            {
                this["PurgeMediaCalendar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean PurgeRecordings
        {
            get
            {
                return ((global::System.Boolean)(this["PurgeRecordings"]));
            }
            set
            {
                this["PurgeRecordings"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 RecordingDriverId
        {
            get
            {
                return ((global::System.Int32)(this["RecordingDriverId"]));
            }
            set
            {
                this["RecordingDriverId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("100")]
        public global::System.Int32 RecordingVolFade
        {
            get
            {
                return ((global::System.Int32)(this["RecordingVolFade"]));
            }
            set
            {
                this["RecordingVolFade"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean RememberTimerDisplay
        {
            get
            {
                return ((global::System.Boolean)(this["RememberTimerDisplay"]));
            }
            set
            {
                this["RememberTimerDisplay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean RememberVideoDisplay
        {
            get
            {
                return ((global::System.Boolean)(this["RememberVideoDisplay"]));
            }
            set
            {
                this["RememberVideoDisplay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean RemoveTaskbar
        {
            get
            {
                return ((global::System.Boolean)(this["RemoveTaskbar"]));
            }
            set
            {
                this["RemoveTaskbar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean RenameMediaOnDragAndDrop
        {
            get
            {
                return ((global::System.Boolean)(this["RenameMediaOnDragAndDrop"]));
            }
            set
            {
                this["RenameMediaOnDragAndDrop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean RingBell
        {
            get
            {
                return ((global::System.Boolean)(this["RingBell"]));
            }
            set
            {
                this["RingBell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean SettingsUpgradeRequired
        {
            get
            {
                return ((global::System.Boolean)(this["SettingsUpgradeRequired"]));
            }
            set
            {
                this["SettingsUpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean SharedMedia
        {
            get
            {
                return ((global::System.Boolean)(this["SharedMedia"]));
            }
            set
            {
                this["SharedMedia"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowAdaptiveTimerToast
        {
            get
            {
                return ((global::System.Boolean)(this["ShowAdaptiveTimerToast"]));
            }
            set
            {
                this["ShowAdaptiveTimerToast"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowCountdown
        {
            get
            {
                return ((global::System.Boolean)(this["ShowCountdown"]));
            }
            set
            {
                this["ShowCountdown"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowCountdownDial
        {
            get
            {
                return ((global::System.Boolean)(this["ShowCountdownDial"]));
            }
            set
            {
                this["ShowCountdownDial"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowMediaCalendarBtn
        {
            get
            {
                return ((global::System.Boolean)(this["ShowMediaCalendarBtn"]));
            }
            set
            {
                this["ShowMediaCalendarBtn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowMediaFolderBtn
        {
            get
            {
                return ((global::System.Boolean)(this["ShowMediaFolderBtn"]));
            }
            set
            {
                this["ShowMediaFolderBtn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowMediaTooltips
        {
            get
            {
                return ((global::System.Boolean)(this["ShowMediaTooltips"]));
            }
            set
            {
                this["ShowMediaTooltips"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowNextSongNum
        {
            get
            {
                return ((global::System.Boolean)(this["ShowNextSongNum"]));
            }
            set
            {
                this["ShowNextSongNum"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowTimeOfDayOnPlatform
        {
            get
            {
                return ((global::System.Boolean)(this["ShowTimeOfDayOnPlatform"]));
            }
            set
            {
                this["ShowTimeOfDayOnPlatform"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowTimerBell
        {
            get
            {
                return ((global::System.Boolean)(this["ShowTimerBell"]));
            }
            set
            {
                this["ShowTimerBell"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean ShowTimerProgress
        {
            get
            {
                return ((global::System.Boolean)(this["ShowTimerProgress"]));
            }
            set
            {
                this["ShowTimerProgress"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean StripListingNos
        {
            get
            {
                return ((global::System.Boolean)(this["StripListingNos"]));
            }
            set
            {
                this["StripListingNos"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean SundayAdaptiveTiming
        {
            get
            {
                return ((global::System.Boolean)(this["SundayAdaptiveTiming"]));
            }
            set
            {
                this["SundayAdaptiveTiming"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean TestInternet
        {
            get
            {
                return ((global::System.Boolean)(this["TestInternet"]));
            }
            set
            {
                this["TestInternet"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 TimerMonitorIndex
        {
            get
            {
                return ((global::System.Int32)(this["TimerMonitorIndex"]));
            }
            set
            {
                this["TimerMonitorIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 TimerWindowLowerPanelMode
        {
            get
            {
                return ((global::System.Int32)(this["TimerWindowLowerPanelMode"]));
            }
            set
            {
                this["TimerWindowLowerPanelMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean TransitionFadeIn
        {
            get
            {
                return ((global::System.Boolean)(this["TransitionFadeIn"]));
            }
            set
            {
                this["TransitionFadeIn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean TransitionFadeOut
        {
            get
            {
                return ((global::System.Boolean)(this["TransitionFadeOut"]));
            }
            set
            {
                this["TransitionFadeOut"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean UdpEventNotifications
        {
            get
            {
                return ((global::System.Boolean)(this["UdpEventNotifications"]));
            }
            set
            {
                this["UdpEventNotifications"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean UseAnalytics
        {
            get
            {
                return ((global::System.Boolean)(this["UseAnalytics"]));
            }
            set
            {
                this["UseAnalytics"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean UseDropBox
        {
            get
            {
                return ((global::System.Boolean)(this["UseDropBox"]));
            }
            set
            {
                this["UseDropBox"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean UseMediaTitles
        {
            get
            {
                return ((global::System.Boolean)(this["UseMediaTitles"]));
            }
            set
            {
                this["UseMediaTitles"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean UseMirror
        {
            get
            {
                return ((global::System.Boolean)(this["UseMirror"]));
            }
            set
            {
                this["UseMirror"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1")]
        public global::System.Int32 VideoLyricsHorzAlign
        {
            get
            {
                return ((global::System.Int32)(this["VideoLyricsHorzAlign"]));
            }
            set
            {
                this["VideoLyricsHorzAlign"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("100")]
        public global::System.Int32 VideoLyricsSizePercentage
        {
            get
            {
                return ((global::System.Int32)(this["VideoLyricsSizePercentage"]));
            }
            set
            {
                this["VideoLyricsSizePercentage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("2")]
        public global::System.Int32 VideoLyricsVertAlign
        {
            get
            {
                return ((global::System.Int32)(this["VideoLyricsVertAlign"]));
            }
            set
            {
                this["VideoLyricsVertAlign"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 VideoMonitorIndex
        {
            get
            {
                return ((global::System.Int32)(this["VideoMonitorIndex"]));
            }
            set
            {
                this["VideoMonitorIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean VideoScrubbing
        {
            get
            {
                return ((global::System.Boolean)(this["VideoScrubbing"]));
            }
            set
            {
                this["VideoScrubbing"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean WarnLowRecordingSpace
        {
            get
            {
                return ((global::System.Boolean)(this["WarnLowRecordingSpace"]));
            }
            set
            {
                this["WarnLowRecordingSpace"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("700")]
        public global::System.Double WindowHeight
        {
            get
            {
                return ((global::System.Double)(this["WindowHeight"]));
            }
            set
            {
                this["WindowHeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("100")]
        public global::System.Double WindowLeft
        {
            get
            {
                return ((global::System.Double)(this["WindowLeft"]));
            }
            set
            {
                this["WindowLeft"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState WindowsState
        {
            get
            {
                return ((global::System.Windows.WindowState)(this["WindowsState"]));
            }
            set
            {
                this["WindowsState"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("100")]
        public global::System.Double WindowTop
        {
            get
            {
                return ((global::System.Double)(this["WindowTop"]));
            }
            set
            {
                this["WindowTop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public global::System.Double WindowWidth
        {
            get
            {
                return ((global::System.Double)(this["WindowWidth"]));
            }
            set
            {
                this["WindowWidth"] = value;
            }
        }
    }
}
