// Stand-in for the profiler viewer's file dialogs, which open in the folder last chosen: the dialogs are the IDE's
// windows, which no one shows here, so no file is chosen and the path is empty.
using JetBrains.Application;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.Util;
using JetBrains.Util;

namespace JetBrains.DotTrace.Features.ShellComponents.Local
{
  [ShellComponent]
  public class PersistentPathDialogs
  {
    public FilePathWithHandle OpenFileDialog(string title, ChooseFileType[] fileTypes) => new FilePathWithHandle(FileSystemPath.Empty);
  }
}
