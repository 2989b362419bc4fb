/*
 * Works through Win32 calls: the ids of every process with the SoundBox name are collected, then
 * EnumWindows walks the top-level windows, and the callback writes the first match into the
 * captured result. The callback returns false at that match, which stops the walk, so when several
 * windows qualify the first in enumeration order wins.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace BibleTextImageCreator.Utils
{
    /// <summary>
    /// Finds the presentation window of the main SoundBox program (process SoundBox2014) among the
    /// desktop's top-level windows: the visible one without a title (its other windows have one).
    /// </summary>
    class WindowFinder
    {
        private const string SOUNDBOX_PROCESS_NAME = "SoundBox2014";

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Sequential layout gives the struct the four-int shape of the Win32 RECT that
        /// GetWindowRect fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>
        /// The window's rectangle in screen pixels, or default(Rect) when there is none.
        /// </summary>
        public Rect GetPresentationWindowRect()
        {
            // Cast to uint so the ids compare with the process id GetWindowThreadProcessId
            // returns.
            var processIds = Process.GetProcessesByName(SOUNDBOX_PROCESS_NAME).Select(p => (uint)p.Id).ToList();
            var result = default(Rect);
            // No such process, so the windows are not enumerated at all.
            if (processIds.Count == 0)
                return result;

            EnumWindows((hWnd, lParam) =>
            {
                GetWindowThreadProcessId(hWnd, out var processId);
                // A window with zero width or height is skipped even when visible and untitled.
                if (processIds.Contains(processId) && IsWindowVisible(hWnd) && GetWindowTextLength(hWnd) == 0
                    && GetWindowRect(hWnd, out var rect) && rect.Right > rect.Left && rect.Bottom > rect.Top)
                {
                    // Edges become position and size: Left 0, Top 0, Right 1920, Bottom 1080 give
                    // Rect(0, 0, 1920, 1080), in physical pixels, not WPF units.
                    result = new Rect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return result;
        }
    }
}
