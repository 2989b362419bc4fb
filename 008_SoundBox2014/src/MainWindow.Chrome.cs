using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoundBox2014
{
    /// <summary>
    /// The window draws its own title bar (no system chrome): caption buttons, title, keys.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Minimise.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Maximise, or restore a maximised window.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ToggleMaximised();
        }

        /// <summary>
        /// Close: Window_Closing applies the close guards.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A double click on the title maximises or restores, as on a system title bar.
        /// </summary>
        private void tbTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                ToggleMaximised();
                e.Handled = true;
            }
        }

        private void ToggleMaximised()
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        /// <summary>
        /// The middle caption button shows the maximise or the restore glyph (Marlett "1"/"2").
        /// </summary>
        private void TheMainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (CaptionStackPanel.Children.Count > 1 && CaptionStackPanel.Children[1] is Button maxRestore)
            {
                maxRestore.Content = WindowState == WindowState.Maximized ? "2" : "1";
            }
        }

        private void TheMainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The title says "F1 for help".
            if (e.Key == Key.F1)
            {
                HelpSupport.Launch();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Stops the window's timers, closes the platform timer window and lets the system sleep
        /// again (PreventHybernation kept the state it replaced).
        /// </summary>
        private void TheMainWindow_Closed(object sender, EventArgs e)
        {
            _timeOfDayTimer?.Stop();
            _housekeepingTimer?.Stop();
            _platformTimerWindow?.Close();
            if (_previousExecutionState != 0)
            {
                NativeMethods.SetThreadExecutionState(_previousExecutionState);
            }
        }
    }
}
