// Stand-in for the vendor platform's RiderMainWindowPopupWindowContext: popups anchored at the IDE's main
// window; it takes the place of the shell's main window context.
using JetBrains.Application;
using JetBrains.Application.UI.PopupLayout;

namespace JetBrains.RdBackend.Common.Features.Services
{
  [ShellComponent]
  public class RiderMainWindowPopupWindowContext : MainWindowPopupWindowContext
  {
  }
}
