// Stand-in for the vendor platform's BulbMenuComponent: shows the menu of a bulb (the actions of a
// highlighting) in an editor (a host of the IDE's menu).
using JetBrains.Application;

namespace JetBrains.Application.UI.Controls.GotoByName
{
  [ShellComponent]
  public class BulbMenuComponent
  {
    /// <summary>The items of the menu shown last (the IDE draws the menu).</summary>
    public System.Collections.Generic.IReadOnlyList<JetBrains.Application.UI.Controls.BulbMenu.Items.BulbMenuItem> ShownItems { get; private set; }

    public void ShowBulbMenu(System.Collections.Generic.IEnumerable<JetBrains.Application.UI.Controls.BulbMenu.Items.BulbMenuItem> items,
      JetBrains.Application.UI.PopupLayout.PopupWindowContextSource windowContext, string caption, object anchoring) =>
      ShownItems = System.Linq.Enumerable.ToList(items);
  }
}
