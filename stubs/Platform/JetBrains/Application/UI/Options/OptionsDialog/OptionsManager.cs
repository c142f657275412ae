// Stand-in for the vendor platform's OptionsManager: shows the options dialog at a page. The dialog is
// the IDE's window, not here (a host): showing it does nothing.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  [ShellComponent]
  public class OptionsManager
  {
    public void ShowOptionsModal(string pageId) { }
  }
}
