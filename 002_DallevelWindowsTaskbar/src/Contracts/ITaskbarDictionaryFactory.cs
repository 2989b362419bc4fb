/*
 * Builds the screen-to-taskbar map that a manager works on.
 */
namespace Dallevel.WindowsTaskbar.Contracts
{
  public interface ITaskbarDictionaryFactory
  {
    ITaskbarDictionary Create();
  }
}
