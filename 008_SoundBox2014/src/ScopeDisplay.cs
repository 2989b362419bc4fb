/*
 * Draws a 256×100 oscilloscope of the sound system's output channels into an Image. While Start
 * has enabled it, Show redraws on the image's dispatcher at most about once every 25 ms. Each
 * redraw reads 256 samples per channel and plots each sample as a one-pixel dot. Stop turns
 * drawing off and replaces the trace with a centred title over a flat line. Each frame reuses the
 * same DrawingVisual and RenderTargetBitmap.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoundBox2014
{
    internal class ScopeDisplay
    {
        private const int WAVEDATASIZE = 256;
        private readonly Image _imageCtrl;
        private readonly SoundSystem _soundSystem;
        private readonly int _numOutputChannels;

        private const int DISPLAY_INTERVAL_MS = 25;
        private readonly RenderTargetBitmap _bitmap;
        private readonly DrawingVisual _drawingVisual;
        private readonly SolidColorBrush _backBrush;
        private bool _enabled;
        private readonly float[] _waveData = new float[WAVEDATASIZE];
        private int _tickCountLastRefresh;

        public ScopeDisplay(SoundSystem ss, Image img, Color background)
        {
            _soundSystem = ss;
            _imageCtrl = img;

            // The width equals the sample count, so sample i is drawn at x = i.
            _bitmap = new RenderTargetBitmap(WAVEDATASIZE, 100, 96, 96, PixelFormats.Pbgra32);
            _drawingVisual = new DrawingVisual();
            _backBrush = new SolidColorBrush { Color = background };

            // The channel count is read once here, and every later frame uses it.
            _numOutputChannels = _soundSystem.GetNumOutputChannels();
        }


        private void DrawOscilliscope()
        {
            using (DrawingContext drawingContext = _drawingVisual.RenderOpen())
            {
                // The full-size background rectangle covers the previous frame, which is still
                // held in the reused bitmap.
                drawingContext.DrawRectangle(_backBrush, null, new Rect(0, 0, _bitmap.Width, _bitmap.Height));

                for (int channel = 0; channel < _numOutputChannels; channel++)
                {
                    _soundSystem.GetWaveData(_waveData, WAVEDATASIZE, channel);

                    for (int plot = 0; plot < WAVEDATASIZE; plot++)
                    {
                        // Maps a sample in −1..1 onto 0..height; for example, 0 gives 50 and 1
                        // gives 100 on the 100-pixel bitmap, where y grows downward.
                        double plotY = ((_waveData[plot] + 1.0f) / 2.0f) * _bitmap.Height;
                        Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(this.CalcAlpha(plot), 255, 255, 255)), 1);
                        drawingContext.DrawRectangle(null, pen, new System.Windows.Rect(plot, plotY, 1, 1));
                    }
                }
            }

            _bitmap.Render(_drawingVisual);
            _imageCtrl.Source = _bitmap;
        }


        private void DrawFlatLine()
        {
            _imageCtrl.Dispatcher.Invoke(() =>
            {
                using (DrawingContext drawingContext = _drawingVisual.RenderOpen())
                {
                    drawingContext.DrawRectangle(_backBrush, null, new Rect(0, 0, _bitmap.Width, _bitmap.Height));

                    FormattedText txt = new FormattedText("S o u n d  B o x", CultureInfo.GetCultureInfo("en-us"),
                        FlowDirection.LeftToRight, new Typeface("Segoe UI"), _bitmap.Height / 5.0, Brushes.White);
                    txt.TextAlignment = TextAlignment.Center;
                    drawingContext.DrawText(txt, new System.Windows.Point(_bitmap.Width / 2.0, _bitmap.Height / 2.0));

                    for (int channel = 0; channel < _numOutputChannels; channel++)
                    {
                        for (int plot = 0; plot < WAVEDATASIZE; plot++)
                        {
                            Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(this.CalcAlpha(plot), 255, 255, 255)), 1);
                            // Every channel draws on the same middle row, so the channels give one
                            // line.
                            drawingContext.DrawRectangle(null, pen, new System.Windows.Rect(plot, _bitmap.Height / 2.0, 1, 1));
                        }
                    }
                }

                _bitmap.Render(_drawingVisual);
                _imageCtrl.Source = _bitmap;
            });
        }


        /// <summary>
        /// Fades the trace at both ends in 8-pixel slices. Slices 0–8 ramp up by 12 per slice,
        /// reaching 96. Slices 25–31 fall from 105 to 15. Slices 9–24 stay at 100.
        /// </summary>
        private byte CalcAlpha(int plot)
        {
            byte alpha = 100;

            int slicenum = plot / 8;

            if (slicenum <= 8)
                alpha = (byte)(12 * slicenum);
            else if (slicenum > (WAVEDATASIZE / 8) - 8)
                alpha = (byte)(15 * ((WAVEDATASIZE / 8) - slicenum));

            return alpha;
        }


        public void Stop()
        {
            _enabled = false;
            // The flat line is drawn synchronously through the image's dispatcher.
            this.DrawFlatLine();
        }


        public void Start()
        {
            _enabled = true;
        }


        public void Show()
        {
            if (_enabled)
            {
                // Masking keeps the tick count non-negative after it wraps. Math.Abs then treats
                // the jump at the wrap as a large gap, so the display still redraws.
                int tickCountNow = Environment.TickCount & Int32.MaxValue;
                if (Math.Abs(tickCountNow - _tickCountLastRefresh) > DISPLAY_INTERVAL_MS)
                {
                    _imageCtrl.Dispatcher.Invoke(this.DrawOscilliscope);

                    _tickCountLastRefresh = tickCountNow;
                }
            }
        }
    }
}
