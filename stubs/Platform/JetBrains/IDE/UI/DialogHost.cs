// Stand-in for the vendor platform's DialogHost: the IDE draws the backend's dialogs; none of the
// built callers shows one yet.
using JetBrains.Application;

namespace JetBrains.IDE.UI
{
  [ShellComponent]
  public class DialogHost : IDialogHost
  {
  }
}
