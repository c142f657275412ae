// Stand-in for the vendor platform's SubmenuAnchor: the place of a submenu in a bulb menu, whose
// items are anchored under it.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.Application.UI.Controls.BulbMenu.Anchors
{
  public class SubmenuAnchor : IAnchor
  {
    private readonly IAnchor myAnchor;

    public SubmenuAnchor(IAnchor anchor, SubmenuBehavior behavior)
    {
      myAnchor = anchor;
      Behavior = behavior;
    }

    public SubmenuBehavior Behavior { get; }
    public IAnchor ParentAnchor => myAnchor.ParentAnchor;
    public double Position => myAnchor.Position;
    public string Name => myAnchor.Name;

    public override string ToString() => Name;
  }
}
