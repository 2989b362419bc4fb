/*
 * Screen-keyed dictionary of taskbars that shows each taskbar again when disposed and can find a
 * taskbar by screen number.
 */
namespace Dallevel.WindowsTaskbar
{
  using System.Collections.Generic;
  using System.Windows.Forms;
  using Dallevel.WindowsTaskbar.Contracts;

  internal class TaskbarDictionary : Dictionary<Screen, ITaskbar>, ITaskbarDictionary
  {
    public void Dispose()
    {
      foreach (ITaskbar lTaskbar in this.Values)
      {
        lTaskbar.Dispose();
      }
    }

    public ITaskbar GetByScreenId(int id)
    {
      foreach (Screen lScreen in this.Keys)
      {
        int lNumber;
        // The screen number is the last character of the device name, so a name ending in "2"
        // matches id 2.
        if (!int.TryParse(lScreen.DeviceName.Substring(lScreen.DeviceName.Length - 1, 1), out lNumber))
        {
          return null;
        }

        if (lNumber == id)
        {
          return this[lScreen];
        }
      }

      return null;
    }
  }
}
