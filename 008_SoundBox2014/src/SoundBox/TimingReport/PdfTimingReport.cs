/*
 * Draws the report with PdfSharp line by line. Execute opens the document and its first page,
 * writes the header, parts, songs, videos and history, then saves to a file named from the meeting
 * date and start time. WriteLine is the only drawing step: it uses the shared page graphics and
 * the vertical position _y, and starts a new page when the next line would pass the bottom margin.
 * Time, Length and Signed turn TimeSpans into text.
 */
using System;
using System.Globalization;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SoundBox.LocalDatabase.Models;

namespace SoundBox.TimingReport
{
    /// <summary>
    /// Writes a meeting's timing report as a PDF: the meeting's start and end, each timed part
    /// (planned, adapted and actual length), songs and videos, then the meetings before it.
    /// </summary>
    public class PdfTimingReport
    {
        private const string FONT_FAMILY = "Arial";
        private const double MARGIN = 50;
        private const double LINE_HEIGHT = 16;

        private readonly MeetingTimes _current;
        private readonly HistoricalMeetingTimes _history;
        private readonly string _outputFolder;

        private PdfDocument _document;
        private XGraphics _gfx;
        /// <summary>
        /// Baseline of the next line, in points from the page top; NewPage resets it to the margin.
        /// </summary>
        private double _y;

        public PdfTimingReport(MeetingTimes current, HistoricalMeetingTimes history, string outputFolder)
        {
            _current = current;
            _history = history;
            _outputFolder = outputFolder;
        }

        /// <summary>
        /// Writes the report and returns the path of the PDF file.
        /// </summary>
        public string Execute()
        {
            // The TimeSpan custom format hhmm gives the start's hours and minutes, so a 09:05
            // start ends the name in "_0905.pdf".
            var path = Path.Combine(_outputFolder,
                string.Format(CultureInfo.InvariantCulture, "TimingReport_{0:yyyy-MM-dd}_{1:hhmm}.pdf", _current.MeetingDate, _current.MeetingStart));

            using (_document = new PdfDocument())
            {
                _document.Info.Title = "Meeting timing report";
                NewPage();

                WriteLine(string.Format("Meeting timing report {0:D}", _current.MeetingDate), 14, true);
                WriteLine(string.Format("Start {0}   Planned end {1}   Actual end {2}   Overtime {3}",
                    Time(_current.MeetingStart), Time(_current.MeetingPlannedEnd), Time(_current.MeetingActualEnd), Signed(_current.GetMeetingOvertime())));

                WriteHeading("Parts");
                foreach (var part in _current.Parts)
                {
                    // Null while the part was never stopped, which prints "-" and no deviation.
                    // Otherwise the deviation is the actual length less the adapted length; for
                    // example, 5:40 against 5:00 gives "(+0:00:40)".
                    var actual = part.GetDuration();
                    WriteLine(string.Format("{0}  {1}{2}  planned {3}  adapted {4}  actual {5}{6}",
                        Time(part.Start), part.Description, part.IsStudentTalk ? " (student)" : string.Empty,
                        Length(part.PlannedDuration), Length(part.AdaptedDuration),
                        actual.HasValue ? Length(actual.Value) : "-",
                        actual.HasValue ? "  (" + Signed(actual.Value - part.AdaptedDuration) + ")" : string.Empty));
                }

                WriteItems("Songs", _current.Songs);
                WriteItems("Videos", _current.Videos);

                // History is optional: a null or empty history leaves this section out.
                if (_history != null && _history.Meetings.Count > 0)
                {
                    WriteHeading("Previous meetings");
                    foreach (var mtg in _history.Meetings)
                    {
                        WriteLine(string.Format("{0:d}  start {1}  end {2}  overtime {3}",
                            mtg.MeetingDate, Time(mtg.MeetingStart), Time(mtg.MeetingActualEnd), Signed(mtg.GetMeetingOvertime())));
                    }
                }

                // The last page's graphics are released before saving, as WriteLine does for each
                // earlier page.
                _gfx.Dispose();
                _document.Save(path);
            }
            return path;
        }

        private void WriteItems(string heading, System.Collections.Generic.List<TimedItem> items)
        {
            if (items.Count > 0)
            {
                WriteHeading(heading);
                foreach (var item in items)
                {
                    var actual = item.GetDuration();
                    WriteLine(string.Format("{0}  {1}  {2}", Time(item.Start), item.Description, actual.HasValue ? Length(actual.Value) : "-"));
                }
            }
        }

        private void WriteHeading(string text)
        {
            // Adds half a line of extra space above each heading.
            _y += LINE_HEIGHT / 2;
            WriteLine(text, 12, true);
        }

        private void WriteLine(string text, double size = 10, bool bold = false)
        {
            // For example, on a page 842 points high, a baseline of 780 gives 796 > 792, so this
            // line goes to a fresh page at _y = 50.
            if (_y + LINE_HEIGHT > _gfx.PageSize.Height - MARGIN)
            {
                _gfx.Dispose();
                NewPage();
            }
            var font = new XFont(FONT_FAMILY, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            _gfx.DrawString(text, font, XBrushes.Black, MARGIN, _y);
            _y += LINE_HEIGHT;
        }

        private void NewPage()
        {
            _gfx = XGraphics.FromPdfPage(_document.AddPage());
            _y = MARGIN;
        }

        private static string Time(TimeSpan timeOfDay)
        {
            // Zero is the unset value and prints as "-"; a time of exactly midnight therefore
            // shows the same way.
            return timeOfDay == default(TimeSpan) ? "-" : timeOfDay.ToString(@"hh\:mm\:ss");
        }

        private static string Length(TimeSpan length)
        {
            // Formats the minutes and seconds components; for example, 5 min 40 s gives "5:40".
            return length.ToString(@"m\:ss");
        }

        private static string Signed(TimeSpan value)
        {
            // Custom TimeSpan formats print no sign, so the absolute value is formatted and the
            // sign prepended. For example, minus 2 min 5 s gives "-0:02:05", and zero shows as
            // "+0:00:00".
            return (value < TimeSpan.Zero ? "-" : "+") + value.Duration().ToString(@"h\:mm\:ss");
        }
    }
}
