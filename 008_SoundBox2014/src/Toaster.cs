/*
 * Shows toast notifications near the top right corner of the screen that holds the parent window.
 * Every public method picks an icon from the application's resources and, when no title is given,
 * the default title; all go through Show, which runs on the parent's dispatcher thread, places the
 * notification window and adds the notification with an optional click action. ShowEndOfLife
 * builds either a countdown message or an ended message whose click opens a web page.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using PresentationSource = System.Windows.PresentationSource;
using Rectangle = System.Drawing.Rectangle;
using Screen = System.Windows.Forms.Screen;

namespace SoundBox2014
{
    public class Toaster
    {
        /// <summary>
        /// A single notification window is reused for every toast and is only closed by Close.
        /// </summary>
        private readonly SoundBox.Toast.GrowlNotifications _toaster;
        private const string DEF_TITLE = "SoundBox";
        private readonly Window _parent;

        public Toaster(Window parent)
        {
            _toaster = new SoundBox.Toast.GrowlNotifications();
            _parent = parent;
        }

        private void SetLocation()
        {
            // The screen is picked from the parent's window handle, so display scaling does not
            // matter.
            Screen s = Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(_parent).Handle);
            // The presentation source supplies the scaling between device pixels and the window's
            // units; it can be missing, for example before the parent has been shown.
            PresentationSource ps = PresentationSource.FromVisual(_parent);

            if (ps?.CompositionTarget != null)
            {
                //can have high DPI setting
                double dpiX = ps.CompositionTarget.TransformToDevice.M11;
                double dpiY = ps.CompositionTarget.TransformToDevice.M22;

                // The working area is in device pixels and is divided by the scale factors to get
                // window units: at a scale of 1.5 on a 1920-pixel-wide area starting at 0, Left is
                // 1920 / 1.5 - 380 = 900 and Top is 0 / 1.5 + 20 = 20.
                _toaster.Top = s.WorkingArea.Top / dpiY + 20; //only small border to screen top
                _toaster.Left = (s.WorkingArea.Left + s.WorkingArea.Width) / dpiX - 380; //380 approx width of control
            }
            else
            {
                // Without scale factors, device pixels are used as they are.
                _toaster.Top = s.WorkingArea.Top + 20; //only small border to screen top
                _toaster.Left = s.WorkingArea.Left + s.WorkingArea.Width - 380; //380 approx width of control
            }
        }

        private void Show(string title, string msg, string imageUrl, Action onClick)
        {
            // Invoke runs the work on the parent's UI thread and waits for it, so the toasts can
            // be raised from any thread.
            _parent.Dispatcher.Invoke(new Action(() =>
            {
                SetLocation();

                _toaster.AddNotification(new SoundBox.Toast.Notification
                {
                    Title = title,
                    ImageUrl = imageUrl,
                    Message = msg,
                    ClickAction = onClick
                });
            }));
        }

        public void ShowEndOfLife(TimeSpan timeLeft)
        {
            // A click opens the page with the shell's default handler for web addresses.
            System.Action onClick = () =>
            {
                Process.Start(new ProcessStartInfo("http://updates.example/soundbox/jan2017.html") { UseShellExecute = true });
            };

            // A positive remaining time gives a message that includes the time as text; zero or
            // less gives the message that the period has ended.
            if (timeLeft > TimeSpan.Zero)
                ShowInfo(Properties.Resources.END_OF_LIFE_NOTE, string.Format(Properties.Resources.END_OF_LIFE, TimeSpanAsText(timeLeft)), onClick);
            else
                ShowInfo(Properties.Resources.END_OF_LIFE_ENDED_2018, onClick);
        }

        private string TimeSpanAsText(TimeSpan timeLeft)
        {
            // Thresholds in days: under 2 gives the single-day text, under 7 the whole days (5.9
            // becomes 5), under 10 the single-week text, under 60 whole weeks (45 days becomes 6).
            if (timeLeft.TotalDays < 2)
                return Properties.Resources.END_OF_LIFE_DAY;

            if (timeLeft.TotalDays < 7)
                return string.Format(Properties.Resources.END_OF_LIFE_DAYS, (int)timeLeft.TotalDays);

            if (timeLeft.TotalDays < 10)
                return Properties.Resources.END_OF_LIFE_WEEK;

            if (timeLeft.TotalDays < 60)
            {
                int weeks = (int)(timeLeft.TotalDays / 7);
                return string.Format(Properties.Resources.END_OF_LIFE_WEEKS, weeks);
            }
            else
            {
                // From 60 days on, months are counted as 30 days and rounded down: 95 days becomes
                // 3.
                int months = (int)(timeLeft.TotalDays / 30);
                return string.Format(Properties.Resources.END_OF_LIFE_MONTHS, months);
            }
        }

        public void ShowWarning(string title, string msg, System.Action onClick = null)
        {
            Show(title, msg, "pack://application:,,,/Resources/ToastWarning.png", onClick);
        }

        public void ShowWarning(string msg, System.Action onClick = null)
        {
            ShowWarning(DEF_TITLE, msg, onClick);
        }

        public void ShowInfo(string title, string msg, System.Action onClick = null)
        {
            Show(title, msg, "pack://application:,,,/Resources/ToastInfo.png", onClick);
        }

        public void ShowInfo(string msg, System.Action onClick = null)
        {
            ShowInfo(DEF_TITLE, msg, onClick);
        }

        public void ShowSuccess(string title, string msg, System.Action onClick = null)
        {
            Show(title, msg, "pack://application:,,,/Resources/ToastSuccess.png", onClick);
        }

        public void ShowSuccess(string msg, System.Action onClick = null)
        {
            ShowSuccess(DEF_TITLE, msg, onClick);
        }

        public void ShowRedClock(string title, string msg, System.Action onClick = null)
        {
            Show(title, msg, "pack://application:,,,/Resources/ToastDelTime.png", onClick);
        }

        public void ShowRedClock(string msg, System.Action onClick = null)
        {
            ShowRedClock(DEF_TITLE, msg, onClick);
        }

        public void ShowGreenClock(string title, string msg, System.Action onClick = null)
        {
            Show(title, msg, "pack://application:,,,/Resources/ToastAddTime.png", onClick);
        }

        public void ShowGreenClock(string msg, System.Action onClick = null)
        {
            ShowGreenClock(DEF_TITLE, msg, onClick);
        }

        public void Close()
        {
            // Closes the shared notification window.
            _toaster.Close();
        }
    }
}
