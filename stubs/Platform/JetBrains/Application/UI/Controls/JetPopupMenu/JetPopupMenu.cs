// Stand-in for the vendor platform's JetPopupMenu: a popup menu of the IDE, with its document of items.
namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  public class JetPopupMenu
  {
    public JetPopupMenuDocument Document { get; } = new JetPopupMenuDocument();
  }
}
