/*
 * Generate gets the Bible for JwLanguageCode from BibleEpubStore.Shared, parses the reference, and
 * GetPieces turns the chosen verses into TextPieces. It then picks a body font size, with auto-fit
 * if allowed, and Paginate splits the pieces into pages. Render draws each page. Fits and Render
 * both build the body with CreateBody, and Render and TitleHeight both build the title with
 * CreateTitle, so the layout that is measured is the one that is drawn. All properties are read
 * during Generate, so they must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using SoundBox.BibleTexts.Models;

namespace SoundBox.BibleTexts.Images
{
    /// <summary>
    /// Makes the images of a Bible passage: the title (book, chapter and verses) and the verse text,
    /// laid out with WPF and rendered to bitmaps of Width x Height. Text that does not fit runs on to
    /// further images, unless auto-fit can shrink the body font until it fits on one.
    /// </summary>
    public class BibleTextImage
    {
        /// <summary>
        /// Drawn at the bottom right of every image except the last when ShowContinuationArrow is
        /// set.
        /// </summary>
        private const string CONTINUATION_ARROW = "\u2794";
        /// <summary>
        /// Characters stripped from the start of the first verse and the end of the last when
        /// TrimQuotes is set.
        /// </summary>
        private const string QUOTES = "\"'\u201C\u201D\u2018\u2019\u00AB\u00BB\u201E\u2039\u203A";
        /// <summary>
        /// Characters stripped from the end of the last verse, between whitespace trims, when
        /// TrimPunctuation is set.
        /// </summary>
        private const string PUNCTUATION = ",;:\u2014\u2013-";

        /// <summary>
        /// One verse, or the part of it that fits on an image, or the mark between separate verses.
        /// </summary>
        private class TextPiece
        {
            /// <summary>
            /// 0 for break marks and for the later parts of a split verse, so CreateBody draws no
            /// number for them.
            /// </summary>
            public int VerseNumber;
            public string Text;
            /// <summary>
            /// Makes CreateBody put a paragraph break, rather than a space, before this piece
            /// unless it is the first.
            /// </summary>
            public bool NewParagraph;
            /// <summary>
            /// Set only on marks placed between ranges; GetPieces skips them when it looks for the
            /// first and last verse to trim.
            /// </summary>
            public bool IsBreak;
        }

        public string JwLanguageCode { get; set; }
        public Color BackgroundColor { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public string BackgroundImageFile { get; set; }
        public bool AllowAutoFit { get; set; }
        public bool ShowBreakInVerses { get; set; }
        public bool ShowContinuationArrow { get; set; }
        public Color ContinuationArrowColor { get; set; }
        public double ContinuationArrowOpacity { get; set; }
        /// <summary>
        /// Pixel size of every bitmap; the margins and the title height are taken from it to get
        /// the body area.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }

        /// <summary>
        /// Its FontSize is the full size that auto-fit shrinks from.
        /// </summary>
        public FontOptions MainFont { get; } = new FontOptions();
        public FontOptions TitleFont { get; } = new FontOptions();
        /// <summary>
        /// Only its style, weight and brush are used; verse numbers take the body's family at 60 %
        /// of the body size, e.g. 24 for a 40 body.
        /// </summary>
        public FontOptions VerseFont { get; } = new FontOptions();

        public bool BodyDropShadow { get; set; }
        public Color BodyDropShadowColor { get; set; }
        public double BodyDropShadowOpacity { get; set; }
        public double BodyDropShadowBlurRadius { get; set; }
        public double BodyDropShadowDepth { get; set; }

        public bool UseTildeParaSeparator { get; set; }
        public bool TrimPunctuation { get; set; }
        public bool TrimQuotes { get; set; }
        public TextAlignment HorzAlignment { get; set; }
        public LineSpacing LineSpacing { get; set; }

        public bool ShowTitle { get; set; }
        public TextAlignment TitleHorzAlignment { get; set; }
        public TitlePosition TitlePosition { get; set; }

        public bool TitleDropShadow { get; set; }
        public Color TitleDropShadowColor { get; set; }
        public double TitleDropShadowOpacity { get; set; }
        public double TitleDropShadowBlurRadius { get; set; }
        public double TitleDropShadowDepth { get; set; }

        public bool ShowVerseNumbers { get; set; }

        /// <summary>
        /// chapterAndVerses as written after the book name, e.g. " 3:16,17". Returns a list with at
        /// least one image.
        /// </summary>
        public IEnumerable<BitmapSource> Generate(int bookNumber, string chapterAndVerses)
        {
            var bible = BibleEpubStore.Shared.GetBible(JwLanguageCode);
            var book = bible.Books.FirstOrDefault(b => b.Number == bookNumber)
                       ?? throw new InvalidOperationException($"The Bible text has no book {bookNumber}");
            var passage = ChapterAndVerses.Parse(chapterAndVerses);
            var title = book.Name + chapterAndVerses;
            var pieces = GetPieces(bible, bookNumber, passage);

            // Example: Width 1920 with margins 100 and 100 gives 1720; Height 1080, margins 80 and
            // 80 and a 90 title give 830. Max keeps both at least 1 when margins exceed the image.
            var bodySize = new Size(Math.Max(1, Width - LeftMargin - RightMargin),
                Math.Max(1, Height - TopMargin - BottomMargin - TitleHeight(title)));
            var fontSize = MainFont.FontSize;
            if (AllowAutoFit)
            {
                // Shrinks in steps of 5 % down to half size; if it never fits, full size runs on.
                for (var size = fontSize; size > 0 && size >= MainFont.FontSize / 2; size *= 0.95)
                {
                    if (Fits(pieces, size, bodySize))
                    {
                        fontSize = size;
                        break;
                    }
                }
            }

            var pages = Paginate(pieces, fontSize, bodySize);
            // Only the last page gets continues == false, so it has no arrow; ToList renders all
            // pages now rather than lazily.
            return pages.Select((page, i) => Render(page, title, fontSize, i < pages.Count - 1)).ToList();
        }

        private List<TextPiece> GetPieces(Bible bible, int bookNumber, ChapterAndVerses passage)
        {
            var pieces = new List<TextPiece>();
            foreach (var range in passage.Ranges)
            {
                // A break mark goes only between ranges, never before the first.
                if (pieces.Count > 0 && ShowBreakInVerses)
                    pieces.Add(new TextPiece { IsBreak = true, Text = "\u2026" });
                // Verses the EPUB lacks are skipped without error; only a passage with none at all
                // throws below.
                foreach (var verse in bible.GetVerses(bookNumber, passage.Chapter, range))
                    pieces.Add(new TextPiece { VerseNumber = verse.Number, Text = verse.Text, NewParagraph = verse.StartsParagraph });
            }
            if (pieces.Count == 0)
                throw new InvalidOperationException("The Bible text has none of these verses");

            // A break is added only after a verse, so a non-break piece always exists; with one
            // verse, first and last are the same piece and both trims apply to it.
            var first = pieces.First(p => !p.IsBreak);
            var last = pieces.Last(p => !p.IsBreak);
            if (TrimQuotes)
            {
                first.Text = first.Text.TrimStart(QUOTES.ToCharArray());
                last.Text = last.Text.TrimEnd(QUOTES.ToCharArray());
            }
            if (TrimPunctuation)
                last.Text = last.Text.TrimEnd().TrimEnd(PUNCTUATION.ToCharArray()).TrimEnd();
            return pieces;
        }

        /// <summary>
        /// Fills each image with whole verses while they fit; a verse too long for an empty image is
        /// split between words.
        /// </summary>
        private List<List<TextPiece>> Paginate(List<TextPiece> pieces, double fontSize, Size bodySize)
        {
            var pages = new List<List<TextPiece>>();
            var current = new List<TextPiece>();
            foreach (var piece in pieces)
            {
                // Enumerable.Append yields a new sequence and leaves current unchanged.
                if (Fits(current.Append(piece), fontSize, bodySize))
                {
                    current.Add(piece);
                    continue;
                }
                // The piece does not fit after what is already there, so that page is closed and
                // the piece is tried on an empty one.
                if (current.Count > 0)
                {
                    pages.Add(current);
                    current = new List<TextPiece>();
                }
                if (Fits(current.Append(piece), fontSize, bodySize))
                {
                    current.Add(piece);
                    continue;
                }
                // Even an empty page cannot hold the piece, so it is built up word by word.
                var part = new TextPiece { VerseNumber = piece.VerseNumber, NewParagraph = piece.NewParagraph, Text = "" };
                foreach (var word in piece.Text.Split(' '))
                {
                    var longer = part.Text.Length == 0 ? word : part.Text + " " + word;
                    var candidate = new TextPiece { VerseNumber = part.VerseNumber, NewParagraph = part.NewParagraph, Text = longer };
                    // The first word of a part is always taken even if it alone overflows, so
                    // every word is placed and the loop always moves on.
                    if (part.Text.Length == 0 || Fits(current.Append(candidate), fontSize, bodySize))
                    {
                        part = candidate;
                        continue;
                    }
                    // The part so far closes the page; the remainder starts with this word as a
                    // part with no verse number and no paragraph flag.
                    current.Add(part);
                    pages.Add(current);
                    current = new List<TextPiece>();
                    part = new TextPiece { Text = word };
                }
                // The last part is added without a check of its own; later pieces are measured
                // against it.
                current.Add(part);
            }
            // At least one page is always returned, so Generate always yields at least one image.
            if (current.Count > 0 || pages.Count == 0)
                pages.Add(current);
            return pages;
        }

        private bool Fits(IEnumerable<TextPiece> pieces, double fontSize, Size bodySize)
        {
            var body = CreateBody(pieces, fontSize);
            // Width is fixed and height unlimited, so DesiredSize.Height is the height the wrapped
            // text needs.
            body.Measure(new Size(bodySize.Width, double.PositiveInfinity));
            return body.DesiredSize.Height <= bodySize.Height;
        }

        private double TitleHeight(string title)
        {
            // Without a title the body gets the whole height inside the margins.
            if (!ShowTitle)
                return 0;
            var block = CreateTitle(title);
            block.Measure(new Size(Math.Max(1, Width - LeftMargin - RightMargin), double.PositiveInfinity));
            return block.DesiredSize.Height + block.Margin.Top + block.Margin.Bottom;
        }

        private TextBlock CreateTitle(string title)
        {
            var block = new TextBlock
            {
                Text = title.Trim(),
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TitleHorzAlignment,
                FontFamily = TitleFont.FontFamily,
                FontSize = TitleFont.FontSize,
                FontStyle = TitleFont.FontStyle,
                FontWeight = TitleFont.FontWeight,
                Foreground = TitleFont.CreateBrush(),
                FlowDirection = FlowDirection
            };
            // Half a title line separates title and body.
            block.Margin = TitlePosition == TitlePosition.Top
                ? new Thickness(0, 0, 0, TitleFont.FontSize / 2)
                : new Thickness(0, TitleFont.FontSize / 2, 0, 0);
            // The shadow is set here so Render draws it; TitleHeight builds the same block.
            if (TitleDropShadow)
                block.Effect = CreateShadow(TitleDropShadowColor, TitleDropShadowOpacity, TitleDropShadowBlurRadius, TitleDropShadowDepth);
            return block;
        }

        private TextBlock CreateBody(IEnumerable<TextPiece> pieces, double fontSize)
        {
            var block = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = HorzAlignment,
                FontFamily = MainFont.FontFamily,
                FontSize = fontSize,
                FontStyle = MainFont.FontStyle,
                FontWeight = MainFont.FontWeight,
                Foreground = MainFont.CreateBrush(),
                FlowDirection = FlowDirection
            };
            var factor = GetLineHeightFactor(LineSpacing);
            // Normal gives factor 0 and keeps the font's own spacing; otherwise BlockLineHeight
            // makes every line exactly LineHeight, e.g. Line150 at size 40 gives 60.
            if (factor > 0)
            {
                block.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
                block.LineHeight = fontSize * factor;
            }

            var verseBrush = VerseFont.CreateBrush();
            foreach (var piece in pieces)
            {
                // Pieces are joined by a space, or by a paragraph break when the piece starts a
                // paragraph; nothing goes before the first.
                if (block.Inlines.Count > 0)
                {
                    if (piece.NewParagraph)
                        AddParagraphBreak(block);
                    else
                        block.Inlines.Add(new Run(" "));
                }
                if (ShowVerseNumbers && piece.VerseNumber > 0)
                {
                    // The no-break space keeps the number on the same line as the verse's first
                    // word.
                    block.Inlines.Add(new Run(piece.VerseNumber + "\u00A0")
                    {
                        FontSize = fontSize * 0.6,
                        FontStyle = VerseFont.FontStyle,
                        FontWeight = VerseFont.FontWeight,
                        Foreground = verseBrush,
                        BaselineAlignment = BaselineAlignment.Superscript
                    });
                }
                // Paragraph breaks kept inside a verse as '\n' become the same break as between
                // paragraphs.
                var lines = piece.Text.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0)
                        AddParagraphBreak(block);
                    block.Inlines.Add(new Run(lines[i]));
                }
            }
            if (BodyDropShadow)
                block.Effect = CreateShadow(BodyDropShadowColor, BodyDropShadowOpacity, BodyDropShadowBlurRadius, BodyDropShadowDepth);
            return block;
        }

        /// <summary>
        /// A new line, or with the tilde separator a "~" that keeps the text running on.
        /// </summary>
        private void AddParagraphBreak(TextBlock block)
        {
            // With the tilde the text keeps flowing, so it usually takes fewer lines than with
            // line breaks.
            if (UseTildeParaSeparator)
                block.Inlines.Add(new Run(" ~ "));
            else
                block.Inlines.Add(new LineBreak());
        }

        private static double GetLineHeightFactor(LineSpacing lineSpacing)
        {
            var name = lineSpacing.ToString();
            // Reads the percentage from the member name: "Line115" gives 1.15, "Normal" gives 0.
            return name.StartsWith("Line") ? int.Parse(name.Substring(4)) / 100.0 : 0;
        }

        private static DropShadowEffect CreateShadow(Color color, double opacity, double blurRadius, double depth)
        {
            return new DropShadowEffect { Color = color, Opacity = opacity, BlurRadius = blurRadius, ShadowDepth = depth };
        }

        private BitmapSource Render(List<TextPiece> pieces, string title, double fontSize, bool continues)
        {
            // The background colour fills any area the image does not cover.
            var root = new Grid { Width = Width, Height = Height, FlowDirection = FlowDirection, Background = new SolidColorBrush(BackgroundColor) };
            if (!string.IsNullOrEmpty(BackgroundImageFile) && File.Exists(BackgroundImageFile))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole file at EndInit instead of reading it later.
                image.CacheOption = BitmapCacheOption.OnLoad;
                // Uri needs an absolute path, so a relative file name is resolved against the
                // current directory.
                image.UriSource = new Uri(Path.GetFullPath(BackgroundImageFile));
                image.EndInit();
                // UniformToFill covers the whole image and crops whatever overflows.
                root.Children.Add(new Image { Source = image, Stretch = Stretch.UniformToFill });
            }

            var panel = new DockPanel { Margin = new Thickness(LeftMargin, TopMargin, RightMargin, BottomMargin) };
            if (ShowTitle)
            {
                var titleBlock = CreateTitle(title);
                // The title is docked before the body is added, so the body, as the last child,
                // fills the space left.
                DockPanel.SetDock(titleBlock, TitlePosition == TitlePosition.Top ? Dock.Top : Dock.Bottom);
                panel.Children.Add(titleBlock);
            }
            var body = CreateBody(pieces, fontSize);
            // Keeps the text right beside the title instead of centred in the remaining space.
            body.VerticalAlignment = VerticalAlignment.Top;
            panel.Children.Add(body);
            root.Children.Add(panel);

            if (continues && ShowContinuationArrow)
            {
                var arrowBrush = new SolidColorBrush(ContinuationArrowColor) { Opacity = ContinuationArrowOpacity };
                root.Children.Add(new TextBlock
                {
                    Text = CONTINUATION_ARROW,
                    FontSize = Math.Max(12, BottomMargin / 2.0),
                    Foreground = arrowBrush,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Bottom,
                    Margin = new Thickness(0, 0, RightMargin / 2.0, BottomMargin / 4.0)
                });
            }

            var size = new Size(Width, Height);
            // The tree is in no window, so layout has to be run by hand before rendering or it
            // would draw unmeasured.
            root.Measure(size);
            root.Arrange(new Rect(size));
            root.UpdateLayout();
            // At 96 dpi one device-independent unit is one pixel, so Width x Height is the pixel
            // size.
            var bitmap = new RenderTargetBitmap(Width, Height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(root);
            // Freezing makes the bitmap read-only, so it can be used on threads other than the one
            // that made it.
            bitmap.Freeze();
            return bitmap;
        }
    }
}
