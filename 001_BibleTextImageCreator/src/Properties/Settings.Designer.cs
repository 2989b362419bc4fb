namespace BibleTextImageCreator.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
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

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SettingsUpgradeRequired
        {
            get
            {
                return ((bool)(this["SettingsUpgradeRequired"]));
            }
            set
            {
                this["SettingsUpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DestinationFolder
        {
            get
            {
                return ((string)(this["DestinationFolder"]));
            }
            set
            {
                this["DestinationFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Language
        {
            get
            {
                return ((string)(this["Language"]));
            }
            set
            {
                this["Language"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("1920")]
        public int BitmapWidth
        {
            get
            {
                return ((int)(this["BitmapWidth"]));
            }
            set
            {
                this["BitmapWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("1080")]
        public int BitmapHeight
        {
            get
            {
                return ((int)(this["BitmapHeight"]));
            }
            set
            {
                this["BitmapHeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int TopMargin
        {
            get
            {
                return ((int)(this["TopMargin"]));
            }
            set
            {
                this["TopMargin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int BottomMargin
        {
            get
            {
                return ((int)(this["BottomMargin"]));
            }
            set
            {
                this["BottomMargin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("160")]
        public int LeftMargin
        {
            get
            {
                return ((int)(this["LeftMargin"]));
            }
            set
            {
                this["LeftMargin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("160")]
        public int RightMargin
        {
            get
            {
                return ((int)(this["RightMargin"]));
            }
            set
            {
                this["RightMargin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTitle
        {
            get
            {
                return ((bool)(this["ShowTitle"]));
            }
            set
            {
                this["ShowTitle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Georgia")]
        public string BodyFont
        {
            get
            {
                return ((string)(this["BodyFont"]));
            }
            set
            {
                this["BodyFont"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("96")]
        public double BodyFontSize
        {
            get
            {
                return ((double)(this["BodyFontSize"]));
            }
            set
            {
                this["BodyFontSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string BodyFontStyle
        {
            get
            {
                return ((string)(this["BodyFontStyle"]));
            }
            set
            {
                this["BodyFontStyle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string BodyFontWeight
        {
            get
            {
                return ((string)(this["BodyFontWeight"]));
            }
            set
            {
                this["BodyFontWeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BodyFontColour
        {
            get
            {
                return ((string)(this["BodyFontColour"]));
            }
            set
            {
                this["BodyFontColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Georgia")]
        public string TitleFont
        {
            get
            {
                return ((string)(this["TitleFont"]));
            }
            set
            {
                this["TitleFont"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("72")]
        public double TitleFontSize
        {
            get
            {
                return ((double)(this["TitleFontSize"]));
            }
            set
            {
                this["TitleFontSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string TitleFontStyle
        {
            get
            {
                return ((string)(this["TitleFontStyle"]));
            }
            set
            {
                this["TitleFontStyle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string TitleFontWeight
        {
            get
            {
                return ((string)(this["TitleFontWeight"]));
            }
            set
            {
                this["TitleFontWeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TitleFontColour
        {
            get
            {
                return ((string)(this["TitleFontColour"]));
            }
            set
            {
                this["TitleFontColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string VerseFontStyle
        {
            get
            {
                return ((string)(this["VerseFontStyle"]));
            }
            set
            {
                this["VerseFontStyle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string VerseFontWeight
        {
            get
            {
                return ((string)(this["VerseFontWeight"]));
            }
            set
            {
                this["VerseFontWeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VerseFontColour
        {
            get
            {
                return ((string)(this["VerseFontColour"]));
            }
            set
            {
                this["VerseFontColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BackgroundColour
        {
            get
            {
                return ((string)(this["BackgroundColour"]));
            }
            set
            {
                this["BackgroundColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowVerseNumbers
        {
            get
            {
                return ((bool)(this["ShowVerseNumbers"]));
            }
            set
            {
                this["ShowVerseNumbers"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Center")]
        public string HorzAlignment
        {
            get
            {
                return ((string)(this["HorzAlignment"]));
            }
            set
            {
                this["HorzAlignment"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Right")]
        public string TitleAlignment
        {
            get
            {
                return ((string)(this["TitleAlignment"]));
            }
            set
            {
                this["TitleAlignment"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string LineSpacing
        {
            get
            {
                return ((string)(this["LineSpacing"]));
            }
            set
            {
                this["LineSpacing"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Bottom")]
        public string TitlePosition
        {
            get
            {
                return ((string)(this["TitlePosition"]));
            }
            set
            {
                this["TitlePosition"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("LeftToRight")]
        public string FlowDirection
        {
            get
            {
                return ((string)(this["FlowDirection"]));
            }
            set
            {
                this["FlowDirection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BackgroundImage
        {
            get
            {
                return ((string)(this["BackgroundImage"]));
            }
            set
            {
                this["BackgroundImage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowAutoFit
        {
            get
            {
                return ((bool)(this["AllowAutoFit"]));
            }
            set
            {
                this["AllowAutoFit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowBreakInVerses
        {
            get
            {
                return ((bool)(this["ShowBreakInVerses"]));
            }
            set
            {
                this["ShowBreakInVerses"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowContinuationArrow
        {
            get
            {
                return ((bool)(this["ShowContinuationArrow"]));
            }
            set
            {
                this["ShowContinuationArrow"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ContinuationArrowColour
        {
            get
            {
                return ((string)(this["ContinuationArrowColour"]));
            }
            set
            {
                this["ContinuationArrowColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double BodyFontOpacity
        {
            get
            {
                return ((double)(this["BodyFontOpacity"]));
            }
            set
            {
                this["BodyFontOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double TitleFontOpacity
        {
            get
            {
                return ((double)(this["TitleFontOpacity"]));
            }
            set
            {
                this["TitleFontOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double VerseFontOpacity
        {
            get
            {
                return ((double)(this["VerseFontOpacity"]));
            }
            set
            {
                this["VerseFontOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ContinuationArrowOpacity
        {
            get
            {
                return ((double)(this["ContinuationArrowOpacity"]));
            }
            set
            {
                this["ContinuationArrowOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BodyDropShadow
        {
            get
            {
                return ((bool)(this["BodyDropShadow"]));
            }
            set
            {
                this["BodyDropShadow"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BodyDropShadowColour
        {
            get
            {
                return ((string)(this["BodyDropShadowColour"]));
            }
            set
            {
                this["BodyDropShadowColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double BodyDropShadowOpacity
        {
            get
            {
                return ((double)(this["BodyDropShadowOpacity"]));
            }
            set
            {
                this["BodyDropShadowOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double BodyDropShadowBlurRadius
        {
            get
            {
                return ((double)(this["BodyDropShadowBlurRadius"]));
            }
            set
            {
                this["BodyDropShadowBlurRadius"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double BodyDropShadowDepth
        {
            get
            {
                return ((double)(this["BodyDropShadowDepth"]));
            }
            set
            {
                this["BodyDropShadowDepth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TitleDropShadow
        {
            get
            {
                return ((bool)(this["TitleDropShadow"]));
            }
            set
            {
                this["TitleDropShadow"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TitleDropShadowColour
        {
            get
            {
                return ((string)(this["TitleDropShadowColour"]));
            }
            set
            {
                this["TitleDropShadowColour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double TitleDropShadowOpacity
        {
            get
            {
                return ((double)(this["TitleDropShadowOpacity"]));
            }
            set
            {
                this["TitleDropShadowOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double TitleDropShadowBlurRadius
        {
            get
            {
                return ((double)(this["TitleDropShadowBlurRadius"]));
            }
            set
            {
                this["TitleDropShadowBlurRadius"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double TitleDropShadowDepth
        {
            get
            {
                return ((double)(this["TitleDropShadowDepth"]));
            }
            set
            {
                this["TitleDropShadowDepth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseTildeParaSeparator
        {
            get
            {
                return ((bool)(this["UseTildeParaSeparator"]));
            }
            set
            {
                this["UseTildeParaSeparator"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TrimQuotes
        {
            get
            {
                return ((bool)(this["TrimQuotes"]));
            }
            set
            {
                this["TrimQuotes"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TrimPunctuation
        {
            get
            {
                return ((bool)(this["TrimPunctuation"]));
            }
            set
            {
                this["TrimPunctuation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Setting
        {
            get
            {
                return ((bool)(this["Setting"]));
            }
            set
            {
                this["Setting"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double WindowLeft
        {
            get
            {
                return ((double)(this["WindowLeft"]));
            }
            set
            {
                this["WindowLeft"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double WindowTop
        {
            get
            {
                return ((double)(this["WindowTop"]));
            }
            set
            {
                this["WindowTop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double WindowWidth
        {
            get
            {
                return ((double)(this["WindowWidth"]));
            }
            set
            {
                this["WindowWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double WindowHeight
        {
            get
            {
                return ((double)(this["WindowHeight"]));
            }
            set
            {
                this["WindowHeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute, global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState WindowState
        {
            get
            {
                return ((global::System.Windows.WindowState)(this["WindowState"]));
            }
            set
            {
                this["WindowState"] = value;
            }
        }
    }
}
