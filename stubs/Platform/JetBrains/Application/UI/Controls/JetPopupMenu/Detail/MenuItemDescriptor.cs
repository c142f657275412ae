// Stand-in for the vendor platform's MenuItemDescriptor: the text a popup menu's row shows.

namespace JetBrains.Application.UI.Controls.JetPopupMenu.Detail
{
  public class MenuItemDescriptor
  {
    public MenuItemDescriptor(string text) { Text = text; }

    public string Text { get; set; }
  }
}
