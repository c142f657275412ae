// Stand-in for the vendor platform's CommonFileDialogs (a plain host: the IDE shows the dialogs).
using JetBrains.Application;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  [ShellComponent]
  public class CommonFileDialogs : ICommonFileDialogs
  {
  }
}
