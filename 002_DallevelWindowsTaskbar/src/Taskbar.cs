/*
 * Wraps one taskbar window handle and hides or shows it through the Win32 ShowWindow call. It
 * keeps its own Visible flag, so a repeated Hide or Show call does nothing, and disposing shows
 * the window again.
 */
namespace Dallevel.WindowsTaskbar
{
  using System;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;
  using Dallevel.WindowsTaskbar.Contracts;

  internal class Taskbar : ITaskbar
  {
    private const int SW_HIDE = 0;
    private const int SW_SHOW = 1;

    public Taskbar(IntPtr handle)
    {
      Handle = handle;
      // Assumes the window is visible when it is wrapped; the flag then follows only the calls
      // made through this object.
      Visible = true;
    }

    [DllImport("user32.dll")]
    private static extern int ShowWindow(int hwnd, int command);

    public IntPtr Handle { get; set; }

    public bool Visible { get; set; }

    public void Dispose()
    {
      Show();
    }

    public void Hide()
    {
      if (!Visible)
      {
        return;
      }

      ShowWindowInterop((int)Handle, SW_HIDE);
      Visible = false;
    }

    public void Show()
    {
      if (Visible)
      {
        return;
      }

      ShowWindowInterop((int)Handle, SW_SHOW);
      Visible = true;
    }

    public int ShowWindowInterop(int hwnd, int command)
    {
      return ShowWindow(hwnd, command);
    }
  }
}
