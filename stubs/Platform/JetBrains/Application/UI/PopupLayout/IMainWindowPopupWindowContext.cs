// Stand-in for the vendor platform's IMainWindowPopupWindowContext: where the IDE's main window shows popups.

namespace JetBrains.Application.UI.PopupLayout
{
  public interface IMainWindowPopupWindowContext
  {
  }
}
