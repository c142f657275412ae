// Stand-in for the vendor platform's MainWindowPopupWindowContext: where the IDE's main window shows popups (a plain host: the IDE draws it).
using JetBrains.Application;

namespace JetBrains.Application.UI.PopupLayout
{
  [ShellComponent]
  public class MainWindowPopupWindowContext : IMainWindowPopupWindowContext
  {
  }
}
