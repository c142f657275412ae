// Stand-in for the vendor platform's JetPopupMenuItem: a row of a popup menu, its key and how it shows.
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;

namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  public class JetPopupMenuItem
  {
    public JetPopupMenuItem(object key, MenuItemDescriptor descriptor)
    {
      Key = key;
      Descriptor = descriptor;
    }

    public object Key { get; }
    public MenuItemDescriptor Descriptor { get; }
  }
}
