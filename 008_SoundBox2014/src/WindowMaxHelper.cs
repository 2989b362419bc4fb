using System;
using System.Runtime.InteropServices;

namespace SoundBox2014
{
    /// <summary>
    /// A window without system chrome would cover the taskbar when maximised: WM_GETMINMAXINFO is
    /// answered with the work area of the window's monitor, and the smallest size to track.
    /// </summary>
    internal static class WindowMaxHelper
    {
        private static int _minHeight;
        private static int _minWidth;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        /// <summary>
        /// The window's minimum size, height first (its MinHeight and MinWidth).
        /// </summary>
        public static void SetMinWindowSize(int height, int width)
        {
            _minHeight = height;
            _minWidth = width;
        }

        public static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            var mmi = Marshal.PtrToStructure<MINMAXINFO>(lParam);

            // The monitor nearest the window; positions are relative to its top-left corner.
            var screen = System.Windows.Forms.Screen.FromHandle(hwnd);
            mmi.ptMaxPosition.X = screen.WorkingArea.Left - screen.Bounds.Left;
            mmi.ptMaxPosition.Y = screen.WorkingArea.Top - screen.Bounds.Top;
            mmi.ptMaxSize.X = screen.WorkingArea.Width;
            mmi.ptMaxSize.Y = screen.WorkingArea.Height;

            if (_minWidth > 0) mmi.ptMinTrackSize.X = _minWidth;
            if (_minHeight > 0) mmi.ptMinTrackSize.Y = _minHeight;

            Marshal.StructureToPtr(mmi, lParam, true);
        }
    }
}
