/*
 * Finds the visible taskbar windows by walking the top-level windows, wraps each one in a Taskbar,
 * and keys it by the screen it sits on.
 */
namespace Dallevel.WindowsTaskbar
{
  using System;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows.Forms;
  using Dallevel.WindowsTaskbar.Contracts;

  internal class TaskbarDictionaryFactory : ITaskbarDictionaryFactory
  {
    public ITaskbarDictionary Create()
    {
      IntPtr lShellWindow = GetShellWindow();

      var lWindows = new TaskbarDictionary();

      // EnumWindows calls back synchronously for each top-level window, so the inline delegate
      // stays alive for the whole walk; returning true keeps the enumeration going.
      EnumWindows(delegate(IntPtr hWnd, int lParam)
      {
        if (hWnd == lShellWindow)
        {
          return true;
        }

        if (!IsWindowVisible(hWnd))
        {
          return true;
        }

        // Class names longer than 99 characters are cut off and then match neither tray class.
        var lBuilder = new StringBuilder(100);
        GetClassName(hWnd, lBuilder, 100);
        switch (lBuilder.ToString())
        {
          case "Shell_TrayWnd":
          case "Shell_SecondaryTrayWnd":
            var lKey = Screen.FromHandle(hWnd);
            // A second taskbar on the same screen replaces the first.
            lWindows[lKey] = new Taskbar(hWnd);
            break;
          default:
            break;
        }

        return true;
      }, 0);
      return lWindows;
    }

    private delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);

    [DllImport("USER32.DLL")]
    private static extern bool EnumWindows(EnumWindowsProc enumFunc, int lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

    [DllImport("USER32.DLL")]
    private static extern IntPtr GetShellWindow();

    [DllImport("USER32.DLL")]
    private static extern bool IsWindowVisible(IntPtr hWnd);
  }
}
