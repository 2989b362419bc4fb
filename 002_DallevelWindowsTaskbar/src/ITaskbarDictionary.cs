/*
 * Maps screens to their taskbars, adds a lookup by screen number, and is disposable.
 */
namespace Dallevel.WindowsTaskbar
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  using Contracts;

  public interface ITaskbarDictionary : IDictionary<Screen, ITaskbar>, IDisposable
  {
    ITaskbar GetByScreenId(int id);
  }
}
