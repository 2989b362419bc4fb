using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SoundBox.Toast
{
    /// <summary>
    /// A borderless topmost window that stacks toasts at its Top/Left. Each toast closes after a
    /// few seconds or when clicked (running its ClickAction); the window hides when none is left.
    /// </summary>
    public class GrowlNotifications : Window
    {
        private const int MAX_NOTIFICATIONS = 4;
        private static readonly TimeSpan DISPLAY_TIME = TimeSpan.FromSeconds(6);

        private readonly StackPanel _panel;

        public GrowlNotifications()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ShowInTaskbar = false;
            // ShowActivated is false so that a new toast does not take focus from the window the
            // user is working in.
            ShowActivated = false;
            Topmost = true;
            Width = 360;
            // The width stays at 360 while the height follows the stacked toasts, so the window
            // grows and shrinks as toasts come and go.
            SizeToContent = SizeToContent.Height;
            _panel = new StackPanel();
            Content = _panel;
        }

        public void AddNotification(Notification notification)
        {
            // At most four toasts are shown, so the oldest one (index 0) makes room. Its timer
            // still fires later, and removing an element that is no longer in the panel leaves the
            // panel as it is.
            if (_panel.Children.Count >= MAX_NOTIFICATIONS)
            {
                _panel.Children.RemoveAt(0);
            }

            var toast = CreateToast(notification);
            _panel.Children.Add(toast);
            if (!IsVisible)
            {
                Show();
            }

            // Each toast has its own timer. It stops on its first tick, so it fires once. If the
            // toast was clicked away first, the tick finds nothing to remove.
            var timer = new DispatcherTimer { Interval = DISPLAY_TIME };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                Remove(toast);
            };
            timer.Start();
        }

        private Border CreateToast(Notification notification)
        {
            var text = new StackPanel { Margin = new Thickness(8, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            text.Children.Add(new TextBlock { Text = notification.Title, FontWeight = FontWeights.Bold, Foreground = Brushes.White });
            text.Children.Add(new TextBlock { Text = notification.Message, TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White, MaxWidth = 280 });

            var row = new DockPanel();
            if (!string.IsNullOrEmpty(notification.ImageUrl))
            {
                // ImageUrl must be an absolute URI, because the Uri constructor throws on a
                // relative one.
                row.Children.Add(new Image { Source = new BitmapImage(new Uri(notification.ImageUrl)), Width = 32, Height = 32 });
            }
            row.Children.Add(text);

            var toast = new Border
            {
                Background = new SolidColorBrush(Color.FromArgb(0xE0, 0x30, 0x30, 0x30)),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(10),
                Margin = new Thickness(0, 0, 0, 6),
                Child = row
            };
            toast.MouseLeftButtonUp += (s, e) =>
            {
                // The toast is removed before the action runs, so it goes away even if the action
                // throws.
                Remove(toast);
                notification.ClickAction?.Invoke();
            };
            return toast;
        }

        private void Remove(UIElement toast)
        {
            _panel.Children.Remove(toast);
            if (_panel.Children.Count == 0)
            {
                // Hide, not Close, because a closed WPF window cannot be shown again, and
                // AddNotification calls Show on this same window.
                Hide();
            }
        }
    }
}
