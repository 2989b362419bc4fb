/*
 * Holds the main window's position, size and state as read from and written back to the shared
 * application options. The constructor loads the stored values and then pulls the window back onto
 * the virtual screen. The window code is expected to copy its current bounds and state into these
 * properties before calling Save.
 */
using System.Windows;
using SoundBox2014.AppOptions;

namespace SoundBox2014
{
    internal class MainWindowSettings
    {
        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowHeight { get; set; }
        public double WindowWidth { get; set; }
        public WindowState WindowState { get; set; }

        public MainWindowSettings()
        {
            Load();
            MoveIntoView();
        }

        private void Load()
        {
            WindowTop = ApplicationOptions.Instance.WindowTop;
            WindowLeft = ApplicationOptions.Instance.WindowLeft;
            WindowHeight = ApplicationOptions.Instance.WindowHeight;
            WindowWidth = ApplicationOptions.Instance.WindowWidth;
            WindowState = ApplicationOptions.Instance.WindowState;
            // A window restored as minimized would seem not to open, so it is shown in the normal
            // state instead.
            if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;
        }

        public void Save()
        {
            // Bounds are stored only in the normal state, so the bounds of a maximized window
            // never replace the restored ones. The state itself is always stored.
            if (WindowState == WindowState.Normal)
            {
                ApplicationOptions.Instance.WindowTop = WindowTop;
                ApplicationOptions.Instance.WindowLeft = WindowLeft;
                ApplicationOptions.Instance.WindowHeight = WindowHeight;
                ApplicationOptions.Instance.WindowWidth = WindowWidth;
            }
            ApplicationOptions.Instance.WindowState = WindowState;
        }

        private void MoveIntoView()
        {
            // The window is moved only when more than half of it lies past the edge. For example,
            // with a screen height of 1080, a window height of 600 and a top of 900, 900 + 300 >
            // 1080, so the top becomes 480.
            if (WindowTop + WindowHeight / 2 > SystemParameters.VirtualScreenHeight)
                WindowTop = SystemParameters.VirtualScreenHeight - WindowHeight;
            if (WindowLeft + WindowWidth / 2 > SystemParameters.VirtualScreenWidth)
                WindowLeft = SystemParameters.VirtualScreenWidth - WindowWidth;
            if (WindowTop < 0) WindowTop = 0;
            if (WindowLeft < 0) WindowLeft = 0;
        }
    }
}
