// Stand-in for the vendor platform's CommonFileDialogs: the IDE's dialogs that choose files and
// folders (a host: the IDE shows them).
namespace JetBrains.Application.UI.Controls.FileSystem
{
  [ShellComponent]
  public class CommonFileDialogs : ICommonFileDialogs
  {
  }
}
