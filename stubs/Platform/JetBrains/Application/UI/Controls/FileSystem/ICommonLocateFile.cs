// Stand-in for the vendor platform's ICommonLocateFile: shows a file in the system's file browser.
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface ICommonLocateFile
  {
    /// <summary>The name of the action that shows a file, as the UI names it.</summary>
    string LocateActionName();

    void LocateFile(FileSystemPath file);
  }
}
