// Stand-in for the vendor platform's toolbars over a control: the toolbar docked to a side of the
// content, its buttons of the backend's actions (the IDE runs them by their group's and own ids) and
// its other items.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeToolbarEx
  {
    public static BeToolbar InToolbar(this BeControl content, string id, BeDock dock)
    {
      var toolbar = new BeToolbar(dock);
      toolbar.Content.Value = content;
      return toolbar;
    }

    public static BeToolbar AddActionButton(this BeToolbar toolbar, string groupId, string actionId) => toolbar.AddItem(new BeActionButton(groupId, actionId));

    public static BeToolbar AddItem(this BeToolbar toolbar, BeControl item)
    {
      toolbar.Items.Add(item);
      return toolbar;
    }
  }
}
