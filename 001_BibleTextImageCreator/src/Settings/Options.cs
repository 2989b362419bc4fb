/*
 * Presents the application's stored settings as typed, categorised properties for a WPF property
 * grid, with Settings.Default as the only storage. Each getter reads a stored string, number or
 * flag and turns strings into WPF types such as Color, FontFamily, FontWeight and enums, falling
 * back to a default when the text is empty or not recognised. Each setter turns the value back
 * into a string or stores it directly, so the grid and the settings stay in step. SetDefaultValues
 * should run before editing starts, and Save must be called to keep changes; setters alone only
 * change the in-memory settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;
using BibleTextImageCreator.Properties;
using SoundBox.BibleTexts.Images;

namespace BibleTextImageCreator.Settings
{
	using Settings = BibleTextImageCreator.Properties.Settings;

	/// <summary>
	/// The class provides access to the BTIC settings which are provided for editing by the PropertyGrid.
	/// </summary>
	class Options
	{
		/// <summary>
		/// Shared instance for the grid. The constructor is public, so more instances can exist,
		/// but every instance reads and writes the same Settings.Default and so sees the same
		/// values.
		/// </summary>
		public static readonly Options Instance = new Options();
		
		/// <summary>
		/// The numeric prefixes exist for ordering: when the grid sorts categories by name,
		/// Dimensions comes first and General second. Body (3) then comes before Title (4),
		/// whatever order the properties are declared in.
		/// </summary>
		private const string DIMENSIONS = "1. Dimensions";
		private const string TITLE = "4. Title";
		private const string BODY = "3. Body text";
		private const string VERSE = "5. Verse numbers";
		private const string GENERAL = "2. General";

		/// <summary>
		/// Fallback colours that ColorFromString returns when the stored text is empty or fails to
		/// parse. They are readonly instance fields rather than constants because a Color cannot be
		/// a compile-time constant.
		/// </summary>
		private readonly Color DEF_BACKGROUND_COLOR = (Color)ColorConverter.ConvertFromString("#275DAD");
		private readonly Color DEF_BODY_COLOR = Colors.White;
		private readonly Color DEF_VERSE_COLOR = Colors.Gold;
		private readonly Color DEF_TITLE_COLOR = Colors.Gold;

		/// <summary>
		/// Constructor
		/// </summary>
		public Options()
		{
		}

		/// <summary>
		/// Fills in only the destination folder and language, and only when they are null or empty;
		/// existing values are kept. It does not save, so the defaults reach disk only on a later
		/// Save.
		/// </summary>
		public void SetDefaultValues()
		{
			if (String.IsNullOrEmpty(Settings.Default.DestinationFolder))
				Settings.Default.DestinationFolder = FolderManager.GetDefaultDestinationFolder();
			if (String.IsNullOrEmpty(Settings.Default.Language))
				Settings.Default.Language = "English";
		}


		#region Exposed properties

		/// <summary>
		/// The custom FolderEditor supplies the editing control for this string, in place of a
		/// plain text box.
		/// </summary>
		[Category(GENERAL)]
		[PropertyOrder(0)]
		[DisplayName("Destination folder")]
		[Editor(typeof(FolderEditor), typeof(FolderEditor))]
		public string DestinationFolder
		{
			get { return Settings.Default.DestinationFolder; }
			set { Settings.Default.DestinationFolder = value; }
		}

		/// <summary>
		/// LanguagesSource fills the drop-down. The stored value stays a plain string, so a name it
		/// does not list is still read back unchanged.
		/// </summary>
		[Category(GENERAL)]
		[PropertyOrder(1)]
		[DisplayName("Language")]
		[ItemsSource(typeof(LanguagesSource))]
		public string Language
		{
			get { return Settings.Default.Language; }
			set { Settings.Default.Language = value; }
		}

		[Category(GENERAL)]
		[PropertyOrder(2)]
		[DisplayName("Background colour")]
		public Color BackgroundColour
		{
			// Stored as text. An empty or invalid string reads back as the default blue, and
			// writing always stores the #AARRGGBB form from ColorToString.
			get { return ColorFromString(Settings.Default.BackgroundColour, DEF_BACKGROUND_COLOR); }
			set { Settings.Default.BackgroundColour = ColorToString(value); }
		}

		[Category(GENERAL)]
		[PropertyOrder(3)]
		[DisplayName("Flow direction")]
		[ItemsSource(typeof(FlowDirectionSource))]
		public FlowDirection FlowDirection
		{
			// The setter stores the enum name. Any stored text other than "RightToLeft" reads back
			// as LeftToRight.
			get { return StringToFlowDirection(Settings.Default.FlowDirection); }
			set { Settings.Default.FlowDirection = value.ToString(); }
		}

		[Category(GENERAL)]
		[PropertyOrder(4)]
		[DisplayName("Background image")]
		[Editor(typeof(FileEditor), typeof(FileEditor))]
		public string BackgroundImage
		{
			get { return Settings.Default.BackgroundImage; }
			set { Settings.Default.BackgroundImage = value; }
		}

		[Category(GENERAL)]
		[PropertyOrder(5)]
		[DisplayName("Auto fit")]
		public bool AllowAutoFit
		{
			get { return Settings.Default.AllowAutoFit; }
			set { Settings.Default.AllowAutoFit = value; }
		}

		[Category(GENERAL)]
		[PropertyOrder(6)]
		[DisplayName("Show verse breaks")]
		public bool ShowBreakInVerses
		{
			get { return Settings.Default.ShowBreakInVerses; }
			set { Settings.Default.ShowBreakInVerses = value; }
		}

		[Category(GENERAL)]
		[PropertyOrder(7)]
		[DisplayName("Show continuation arrow")]
		public bool ShowContinuationArrow
		{
			get { return Settings.Default.ShowContinuationArrow; }
			set { Settings.Default.ShowContinuationArrow = value; }
		}

		[Category(GENERAL)]
		[PropertyOrder(8)]
		[DisplayName("Continuation arrow colour")]
		public Color ContinuationArrowColour
		{
			// Falls back to the body colour default (white), because there is no separate arrow
			// default.
			get { return ColorFromString(Settings.Default.ContinuationArrowColour, DEF_BODY_COLOR); }
			set { Settings.Default.ContinuationArrowColour = ColorToString(value); }
		}

		[Category(GENERAL)]
		[PropertyOrder(9)]
		[DisplayName("Continuation arrow opacity")]
		[ItemsSource(typeof(OpacitySource))]
		public double ContinuationArrowOpacity
		{
			// OpacitySource supplies the choices offered in the grid. The value is stored as a
			// double without any range check here.
			get { return Settings.Default.ContinuationArrowOpacity; }
			set { Settings.Default.ContinuationArrowOpacity = value; }
		}

		[Category(DIMENSIONS)]
		[PropertyOrder(1)]
		[DisplayName("Image width")]
		public int BitmapWidth
		{
			// Pixel sizes are passed straight through. Nothing here stops margins that add up to
			// more than the width or height.
			get { return Settings.Default.BitmapWidth; }
			set { Settings.Default.BitmapWidth = value; }
		}

		[Category(DIMENSIONS)]
		[PropertyOrder(2)]
		[DisplayName("Image height")]
		public int BitmapHeight
		{
			get { return Settings.Default.BitmapHeight; }
			set { Settings.Default.BitmapHeight = value; }
		}

		[Category(DIMENSIONS)]
		[PropertyOrder(3)]
		[DisplayName("Top margin")]
		public int TopMargin
		{
			get { return Settings.Default.TopMargin; }
			set { Settings.Default.TopMargin = value; }
		}

		[Category(DIMENSIONS)]
		[PropertyOrder(4)]
		[DisplayName("Bottom margin")]
		public int BottomMargin
		{
			get { return Settings.Default.BottomMargin; }
			set { Settings.Default.BottomMargin = value; }
		}

		[Category(DIMENSIONS)]
		[PropertyOrder(5)]
		[DisplayName("Left margin")]
		public int LeftMargin
		{
			get { return Settings.Default.LeftMargin; }
			set { Settings.Default.LeftMargin = value; }
		}

		[Category(DIMENSIONS)]
		[PropertyOrder(6)]
		[DisplayName("Right margin")]
		public int RightMargin
		{
			get { return Settings.Default.RightMargin; }
			set { Settings.Default.RightMargin = value; }
		}



		[Category(BODY)]
		[PropertyOrder(1)]
		[DisplayName("Body font")]
		public FontFamily BodyFont
		{
			// Each read builds a new FontFamily from the stored family name. The setter stores the
			// family's ToString text, which is the name that is read back later.
			get { return new FontFamily(Settings.Default.BodyFont); }
			set { Settings.Default.BodyFont = value.ToString(); }
		}

		[Category(BODY)]
		[PropertyOrder(2)]
		[DisplayName("Body font size")]
		public double BodyFontSize
		{
			get { return Settings.Default.BodyFontSize; }
			set { Settings.Default.BodyFontSize = value; }
		}

		[Category(BODY)]
		[PropertyOrder(3)]
		[DisplayName("Body font style")]
		[ItemsSource(typeof(FontStylesSource))]
		public FontStyle BodyFontStyle
		{
			// FontStyle.ToString yields "Normal", "Italic" or "Oblique", which StringToFontStyle
			// maps back, so the value survives a save and reload.
			get { return StringToFontStyle(Settings.Default.BodyFontStyle); }
			set { Settings.Default.BodyFontStyle = value.ToString(); }
		}

		[Category(BODY)]
		[PropertyOrder(4)]
		[DisplayName("Body font weight")]
		[ItemsSource(typeof(FontWeightSource))]
		public FontWeight BodyFontWeight
		{
			// Only Light, SemiBold, Bold and Normal survive a save and reload. Any other weight
			// picked in the grid, such as "Medium", is stored by name but reads back as Normal.
			get { return StringToFontWeight(Settings.Default.BodyFontWeight); }
			set { Settings.Default.BodyFontWeight = value.ToString(); }
		}

		[Category(BODY)]
		[PropertyOrder(5)]
		[DisplayName("Body font colour")]
		public Color BodyFontColour
		{
			// Falls back to white when the stored text cannot be parsed.
			get { return ColorFromString(Settings.Default.BodyFontColour, DEF_BODY_COLOR); }
			set { Settings.Default.BodyFontColour = ColorToString(value); }
		}

		[Category(BODY)]
		[PropertyOrder(6)]
		[DisplayName("Body font opacity")]
		[ItemsSource(typeof(OpacitySource))]
		public double BodyFontOpacity
		{
			get { return Settings.Default.BodyFontOpacity; }
			set { Settings.Default.BodyFontOpacity = value; }
		}

		[Category(BODY)]
		[PropertyOrder(7)]
		[DisplayName("Horizontal text alignment")]
		[ItemsSource(typeof(TextAlignmentSource))]
		public TextAlignment HorzAlignment
		{
			// Stores the alignment name. StringToTextAlignment recognises only Left, Right and
			// Center, so "Justify" reads back as Center.
			get { return StringToTextAlignment(Settings.Default.HorzAlignment); }
			set { Settings.Default.HorzAlignment = value.ToString(); }
		}

		[Category(BODY)]
		[PropertyOrder(8)]
		[DisplayName("Line spacing")]
		[ItemsSource(typeof(LineSpacingSource))]
		public LineSpacing LineSpacing
		{
			// LineSpacing comes from the imported images namespace. Its member name is stored and
			// matched back by StringToLineSpacing.
			get { return StringToLineSpacing(Settings.Default.LineSpacing); }
			set { Settings.Default.LineSpacing = value.ToString(); }
		}

		[Category(BODY)]
		[PropertyOrder(9)]
		[DisplayName("Drop shadow")]
		public bool BodyDropShadow
		{
			get { return Settings.Default.BodyDropShadow; }
			set { Settings.Default.BodyDropShadow = value; }
		}

		[Category(BODY)]
		[PropertyOrder(10)]
		[DisplayName("Drop shadow colour")]
		public Color BodyDropShadowColour
		{
			// Shadow colours have no named default field and fall back to black directly.
			get { return ColorFromString(Settings.Default.BodyDropShadowColour, Colors.Black); }
			set { Settings.Default.BodyDropShadowColour = ColorToString(value); }
		}

		[Category(BODY)]
		[PropertyOrder(11)]
		[DisplayName("Drop shadow opacity")]
		[ItemsSource(typeof(OpacitySource))]
		public double BodyDropShadowOpacity
		{
			get { return Settings.Default.BodyDropShadowOpacity; }
			set { Settings.Default.BodyDropShadowOpacity = value; }
		}

		[Category(BODY)]
		[PropertyOrder(12)]
		[DisplayName("Drop shadow blur radius")]
		public double BodyDropShadowBlurRadius
		{
			get { return Settings.Default.BodyDropShadowBlurRadius; }
			set { Settings.Default.BodyDropShadowBlurRadius = value; }
		}

		[Category(BODY)]
		[PropertyOrder(13)]
		[DisplayName("Drop shadow depth")]
		public double BodyDropShadowDepth
		{
			get { return Settings.Default.BodyDropShadowDepth; }
			set { Settings.Default.BodyDropShadowDepth = value; }
		}

		[Category(BODY)]
		[PropertyOrder(14)]
		[DisplayName("Tilde marker")]
		public bool UseTildeMarker
		{
			// The property name differs from the backing settings key, UseTildeParaSeparator.
			// Renaming either one does not rename the other.
			get { return Settings.Default.UseTildeParaSeparator; }
			set { Settings.Default.UseTildeParaSeparator = value; }
		}

		[Category(BODY)]
		[PropertyOrder(15)]
		[DisplayName("Trim punctuation")]
		public bool TrimPunctuation
		{
			get { return Settings.Default.TrimPunctuation; }
			set { Settings.Default.TrimPunctuation = value; }
		}

		[Category(BODY)]
		[PropertyOrder(15)]
		[DisplayName("Trim quotes")]
		public bool TrimQuotes
		{
			get { return Settings.Default.TrimQuotes; }
			set { Settings.Default.TrimQuotes = value; }
		}



		/// <summary>
		/// Title settings follow the same pattern as the body settings, with their own separate
		/// settings keys.
		/// </summary>
		[Category(TITLE)]
		[PropertyOrder(1)]
		[DisplayName("Show title")]
		public bool ShowTitle
		{
			get { return Settings.Default.ShowTitle; }
			set { Settings.Default.ShowTitle = value; }
		}

		[Category(TITLE)]
		[PropertyOrder(2)]
		[DisplayName("Title font")]
		public FontFamily TitleFont
		{
			get { return new FontFamily(Settings.Default.TitleFont); }
			set { Settings.Default.TitleFont = value.ToString(); }
		}

		[Category(TITLE)]
		[PropertyOrder(3)]
		[DisplayName("Title font size")]
		public double TitleFontSize
		{
			get { return Settings.Default.TitleFontSize; }
			set { Settings.Default.TitleFontSize = value; }
		}

		[Category(TITLE)]
		[PropertyOrder(4)]
		[DisplayName("Title font style")]
		[ItemsSource(typeof(FontStylesSource))]
		public FontStyle TitleFontStyle
		{
			get { return StringToFontStyle(Settings.Default.TitleFontStyle); }
			set { Settings.Default.TitleFontStyle = value.ToString(); }
		}

		[Category(TITLE)]
		[PropertyOrder(5)]
		[DisplayName("Title font weight")]
		[ItemsSource(typeof(FontWeightSource))]
		public FontWeight TitleFontWeight
		{
			get { return StringToFontWeight(Settings.Default.TitleFontWeight); }
			set { Settings.Default.TitleFontWeight = value.ToString(); }
		}

		[Category(TITLE)]
		[PropertyOrder(6)]
		[DisplayName("Title font colour")]
		public Color TitleFontColour
		{
			// Falls back to gold, shared in value with the verse default but held in its own
			// field.
			get { return ColorFromString(Settings.Default.TitleFontColour, DEF_TITLE_COLOR); }
			set { Settings.Default.TitleFontColour = ColorToString(value); }
		}

		[Category(TITLE)]
		[PropertyOrder(7)]
		[DisplayName("Title font opacity")]
		[ItemsSource(typeof(OpacitySource))]
		public double TitleFontOpacity
		{
			 get { return Settings.Default.TitleFontOpacity; }
			set { Settings.Default.TitleFontOpacity = value; }
		}

		[Category(TITLE)]
		[PropertyOrder(8)]
		[DisplayName("Title text alignment")]
		[ItemsSource(typeof(TextAlignmentSource))]
		public TextAlignment TitleAlignment
		{
			// Same mapping as the body alignment: unknown or Justify values read back as Center.
			get { return StringToTextAlignment(Settings.Default.TitleAlignment); }
			set { Settings.Default.TitleAlignment = value.ToString(); }
		}

		[Category(TITLE)]
		[PropertyOrder(9)]
		[DisplayName("Title position")]
		[ItemsSource(typeof(TitlePositionSource))]
		public TitlePosition TitlePosition
		{
			// Only "Top" maps to Top; any other stored text, including an empty one, reads back as
			// Bottom.
			get { return StringToTitlePosition(Settings.Default.TitlePosition); }
			set { Settings.Default.TitlePosition = value.ToString(); }
		}

		[Category(TITLE)]
		[PropertyOrder(10)]
		[DisplayName("Drop shadow")]
		public bool TitleDropShadow
		{
			get { return Settings.Default.TitleDropShadow; }
			set { Settings.Default.TitleDropShadow = value; }
		}

		[Category(TITLE)]
		[PropertyOrder(11)]
		[DisplayName("Drop shadow colour")]
		public Color TitleDropShadowColour
		{
			// Same black fallback as the body shadow colour.
			get { return ColorFromString(Settings.Default.TitleDropShadowColour, Colors.Black); }
			set { Settings.Default.TitleDropShadowColour = ColorToString(value); }
		}

		[Category(TITLE)]
		[PropertyOrder(12)]
		[DisplayName("Drop shadow opacity")]
		[ItemsSource(typeof(OpacitySource))]
		public double TitleDropShadowOpacity
		{
			get { return Settings.Default.TitleDropShadowOpacity; }
			set { Settings.Default.TitleDropShadowOpacity = value; }
		}

		[Category(TITLE)]
		[PropertyOrder(13)]
		[DisplayName("Drop shadow blur radius")]
		public double TitleDropShadowBlurRadius
		{
			get { return Settings.Default.TitleDropShadowBlurRadius; }
			set { Settings.Default.TitleDropShadowBlurRadius = value; }
		}

		[Category(TITLE)]
		[PropertyOrder(14)]
		[DisplayName("Drop shadow depth")]
		public double TitleDropShadowDepth
		{
			get { return Settings.Default.TitleDropShadowDepth; }
			set { Settings.Default.TitleDropShadowDepth = value; }
		}


		[Category(VERSE)]
		[PropertyOrder(1)]
		[DisplayName("Show verse numbers")]
		public bool ShowVerseNumbers
		{
			get { return Settings.Default.ShowVerseNumbers; }
			set { Settings.Default.ShowVerseNumbers = value; }
		}

		[Category(VERSE)]
		[PropertyOrder(2)]
		[DisplayName("Verse font style")]
		[ItemsSource(typeof(FontStylesSource))]
		public FontStyle VerseFontStyle
		{
			// Verse numbers have style, weight, colour and opacity settings but no font or size of
			// their own here.
			get { return StringToFontStyle(Settings.Default.VerseFontStyle); }
			set { Settings.Default.VerseFontStyle = value.ToString(); }
		}

		[Category(VERSE)]
		[PropertyOrder(3)]
		[DisplayName("Verse font weight")]
		[ItemsSource(typeof(FontWeightSource))]
		public FontWeight VerseFontWeight
		{
			get { return StringToFontWeight(Settings.Default.VerseFontWeight); }
			set { Settings.Default.VerseFontWeight = value.ToString(); }
		}

		[Category(VERSE)]
		[PropertyOrder(4)]
		[DisplayName("Verse font colour")]
		public Color VerseFontColour
		{
			// Falls back to gold when the stored text cannot be parsed.
			get { return ColorFromString(Settings.Default.VerseFontColour, DEF_VERSE_COLOR); }
			set { Settings.Default.VerseFontColour = ColorToString(value); }
		}

		[Category(VERSE)]
		[PropertyOrder(5)]
		[DisplayName("Verse font opacity")]
		[ItemsSource(typeof(OpacitySource))]
		public double VerseFontOpacity
		{
			get { return Settings.Default.VerseFontOpacity; }
			set { Settings.Default.VerseFontOpacity = value; }
		}

		#endregion

		/// <summary>
		/// Save settings to disk.
		/// </summary>
		public void Save()
		{
			// Writes all settings, including those filled by SetDefaultValues, to the settings
			// store. Changes made through the setters stay in memory until this runs.
			Settings.Default.Save();
		}

		/// <summary>
		/// Convert from string to FontWeight.
		/// </summary>
		private FontWeight StringToFontWeight(string fontWeightString)
		{
			// Matching is exact and case-sensitive: "bold" or a null value falls to the default
			// branch and yields Normal.
			switch (fontWeightString)
			{
				case "Light":
					return FontWeights.Light;
				case "SemiBold":
					return FontWeights.SemiBold;
				case "Bold":
					return FontWeights.Bold;
				case "Normal":
				default:
					return FontWeights.Normal;
			}
		}

		/// <summary>
		/// Convert from string to FontStyle.
		/// </summary>
		private FontStyle StringToFontStyle(string fontStyleString)
		{
			// Exact, case-sensitive matching; null, empty or unknown text yields Normal.
			switch (fontStyleString)
			{
				case "Oblique":
					return FontStyles.Oblique;
				case "Italic":
					return FontStyles.Italic;
				case "Normal":
				default:
					return FontStyles.Normal;
			}
		}

		/// <summary>
		/// Convert string to Color.
		/// </summary>
		private Color ColorFromString(string cStr, Color defColor)
		{
			// Starts from the caller's default so that every failure path returns it. Example:
			// "#FF0000" parses to opaque red, while "bogus" throws inside ColorConverter, the
			// exception is swallowed, and defColor is returned.
			Color c = defColor;
			try
			{
				// Named colours such as "Gold" are accepted here as well as hex forms.
				object obj = ColorConverter.ConvertFromString(cStr);
				// The null check keeps the default when the conversion yields no object instead of
				// throwing.
				if (obj != null)
					c = (Color)obj;
			}
			catch (Exception) { }
			return c;
		}

		/// <summary>
		/// Convert color from Color to string.
		/// </summary>
		private string ColorToString(Color c)
		{
			// Alpha is written first, then red, green and blue, as two upper-case hex digits each.
			// Example: Gold (A=255, R=255, G=215, B=0) becomes "#FFFFD700", which ColorFromString
			// parses back to the same colour with its alpha intact.
			return String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.A, c.R, c.G, c.B);
		}

		/// <summary>
		/// Convert from string to TextAlignment enum.
		/// </summary>
		private TextAlignment StringToTextAlignment(string alignmentStr)
		{
			// Only Left and Right are matched explicitly; everything else, including Justify and
			// null, becomes Center.
			switch (alignmentStr)
			{
				case "Left":
					return TextAlignment.Left;
				case "Right":
					return TextAlignment.Right;
				case "Center":
				default:
					return TextAlignment.Center;
			}
		}

		/// <summary>
		/// Converts a stored name back to a LineSpacing member by comparing against every member's
		/// name.
		/// </summary>
		private LineSpacing StringToLineSpacing(string lineSpacing)
		{
			// Walks every enum member and returns the first whose name equals the stored text
			// exactly. No match, including null, falls through to Line100.
			foreach (LineSpacing spacing in Enum.GetValues(typeof(LineSpacing)))
				if (spacing.ToString().Equals(lineSpacing))
					return spacing;
			return LineSpacing.Line100;
		}

		/// <summary>
		/// Convert from string to TitlePosition enum.
		/// </summary>
		private TitlePosition StringToTitlePosition(string titlePosition)
		{
			// Exact, case-sensitive match; only "Top" selects Top.
			switch (titlePosition)
			{
				case "Top":
					return TitlePosition.Top;
				case "Bottom":
				default:
					return TitlePosition.Bottom;
			}
		}

		/// <summary>
		/// Converts a stored direction name back to a FlowDirection value.
		/// </summary>
		private FlowDirection StringToFlowDirection(string flowDirection)
		{
			// Only "RightToLeft" changes the direction; anything else, including empty text, gives
			// LeftToRight.
			switch (flowDirection)
			{
				case "RightToLeft":
					return FlowDirection.RightToLeft;
				case "LeftToRight":
				default:
					return FlowDirection.LeftToRight;
			}
		}
	}
}
