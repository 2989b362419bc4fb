/*
 * Hides or shows taskbars one screen at a time, chosen by Screen object or by screen number, or
 * all at once.
 */
namespace Dallevel.WindowsTaskbar.Contracts
{
  using System.Windows.Forms;

  public interface ITaskbarManager
  {
    void HideTaskbar(Screen screen);
    void HideTaskbar(int screenNumber);
    void HideAll();

    void ShowTaskbar(Screen screen);
    void ShowTaskbar(int screenNumber);
    void ShowAll();
  }
}
