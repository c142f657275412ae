// Stand-in for the vendor platform's DummyCommonLocateFile: the file locator of a shell that has no
// file browser to show a file in; a product's own locator hides it.
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  [ShellComponent]
  public class DummyCommonLocateFile : ICommonLocateFile
  {
    public string LocateActionName() => null;

    public void LocateFile(FileSystemPath file) { }
  }
}
