/*
 * Contract for one taskbar window: its handle, a tracked visibility flag, and hide and show calls.
 */
namespace Dallevel.WindowsTaskbar.Contracts
{
  using System;

  public interface ITaskbar : IDisposable
  {
    IntPtr Handle { get; set; }

    bool Visible { get; set; }

    void Hide();

    void Show();
    int ShowWindowInterop(int hwnd, int command);
  }
}
