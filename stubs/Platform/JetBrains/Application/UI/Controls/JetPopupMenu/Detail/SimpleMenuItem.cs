// Stand-in for the vendor platform's SimpleMenuItem: a menu row described in place.

namespace JetBrains.Application.UI.Controls.JetPopupMenu.Detail
{
  public class SimpleMenuItem : MenuItemDescriptor
  {
    public SimpleMenuItem() : base("") { }
  }
}
