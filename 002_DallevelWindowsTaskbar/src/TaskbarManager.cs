/*
 * Takes one snapshot of the taskbars at construction and forwards hide and show requests to them,
 * by Screen, by screen number, or for all of them. A screen or number with no taskbar in the
 * snapshot is ignored, and taskbars that appear later are never seen.
 */
namespace Dallevel.WindowsTaskbar
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using Dallevel.WindowsTaskbar.Contracts;

  public class TaskbarManager : ITaskbarManager
  {
    private readonly ITaskbarDictionary taskbarDictionary;

    /// <summary>
    /// Enumerates the live taskbars through the default factory.
    /// </summary>
    public TaskbarManager()
    {
      taskbarDictionary = new TaskbarDictionaryFactory().Create();
    }

    public TaskbarManager(ITaskbarDictionaryFactory dictionaryFactory)
    {
      if (dictionaryFactory == null)
      {
        throw new ArgumentNullException("dictionaryFactory");
      }

      taskbarDictionary = dictionaryFactory.Create();
    }

    /// <summary>
    /// With the built-in Taskbar, a taskbar that is already hidden is left alone.
    /// </summary>
    public void HideAll()
    {
      foreach (KeyValuePair<Screen, ITaskbar> lTaskbar in this.taskbarDictionary)
      {
        lTaskbar.Value.Hide();
      }
    }

    public void HideTaskbar(Screen screen)
    {
      ITaskbar lTaskbar;

      // A screen missing from the snapshot is not an error; the call simply does nothing.
      if (!taskbarDictionary.TryGetValue(screen, out lTaskbar))
      {
        return;
      }

      lTaskbar.Hide();
    }

    public void HideTaskbar(int screenNumber)
    {
      // Null means no taskbar was found for this number.
      ITaskbar lTaskbar = taskbarDictionary.GetByScreenId(screenNumber);

      if (lTaskbar == null)
      {
        return;
      }

      lTaskbar.Hide();
    }

    public void ShowAll()
    {
      foreach (KeyValuePair<Screen, ITaskbar> lKeyValuePair in taskbarDictionary)
      {
        lKeyValuePair.Value.Show();
      }
    }

    public void ShowTaskbar(Screen screen)
    {
      if (screen == null)
      {
        throw new ArgumentNullException("screen");
      }

      ITaskbar lTaskbar;

      if (!taskbarDictionary.TryGetValue(screen, out lTaskbar))
      {
        return;
      }

      lTaskbar.Show();
    }

    public void ShowTaskbar(int screenId)
    {
      ITaskbar lTaskbar = taskbarDictionary.GetByScreenId(screenId);

      if (lTaskbar == null)
      {
        return;
      }

      lTaskbar.Show();
    }
  }
}
