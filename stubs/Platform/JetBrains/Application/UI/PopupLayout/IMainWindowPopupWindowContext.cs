// Stand-in for the vendor platform's IMainWindowPopupWindowContext: popups anchored at the main window.
namespace JetBrains.Application.UI.PopupLayout
{
  public interface IMainWindowPopupWindowContext
  {
    PopupWindowContextSource Source { get; }
  }
}
