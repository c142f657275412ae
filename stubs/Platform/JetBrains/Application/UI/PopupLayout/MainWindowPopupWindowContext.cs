// Stand-in for the vendor platform's popup context of the main window.
namespace JetBrains.Application.UI.PopupLayout
{
  [ShellComponent]
  public class MainWindowPopupWindowContext : IMainWindowPopupWindowContext
  {
    public PopupWindowContextSource Source { get; } = new PopupWindowContextSource();
  }
}
