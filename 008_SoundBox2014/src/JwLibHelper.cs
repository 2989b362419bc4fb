/*
 * Brings the first running process with the given name to the foreground by walking the desktop's
 * top-level windows through user32 calls and activating the first window owned by that process.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Linq;
using Screen = System.Windows.Forms.Screen;


namespace SoundBox2014
{
    /// <summary>
    /// Some methods are potentially helpful to interact with JW Library
    /// </summary>
    internal static class JwLibHelper
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr handle);

        /// <summary>
        /// Does nothing when no such process exists or no desktop handle is returned. Passing the
        /// previous handle makes FindWindowEx continue after it, and null class and title match any
        /// window; the loop ends on a zero handle or the first match.
        /// </summary>
        public static void BringToFront(string processName)
        {
            var proc = Process.GetProcessesByName(processName).FirstOrDefault();

            if (proc != null)
            {
                var desktop = GetDesktopWindow();
                if (desktop != IntPtr.Zero)
                {
                    var lastWindow = IntPtr.Zero;
                    bool foundWindow = false;
                    while(!foundWindow)
                    {
                        lastWindow = FindWindowEx(desktop, lastWindow, null, null);
                        if (lastWindow == IntPtr.Zero) break;
                        uint processId;
                        // The returned thread id is ignored; only the owning process id is
                        // compared.
                        GetWindowThreadProcessId(lastWindow, out processId);
                        if (processId == proc.Id)
                        {
                            foundWindow = true;
                            SetForegroundWindow(lastWindow);
                        }
                    }
                }
            }
        }

    }
}
