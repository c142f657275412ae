// Stand-in for the vendor platform's IMenuItemDescriptor: the text, icon and style of a menu's row.
using JetBrains.Annotations;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  public interface IMenuItemDescriptor
  {
    [CanBeNull] IconId Icon { get; set; }
    MenuItemStyle Style { get; set; }
    RichText Text { get; set; }
    [CanBeNull] RichText ShortcutText { get; set; }
  }
}
