// Stand-in for the vendor platform's BulbMenuAnchors: the anchors of a bulb menu's items.
namespace JetBrains.Application.UI.Controls.BulbMenu.Anchors
{
  public static class BulbMenuAnchors
  {
    /// <summary>Items that always stand in the menu, before the others.</summary>
    public static readonly IAnchor PermanentItem = new Anchor(nameof(PermanentItem), 0);

    /// <summary>The place of the items that always stand in the menu behind the others.</summary>
    public static readonly InvisibleAnchor PermanentBackgroundItems = new InvisibleAnchor(null, 1, false);

    private sealed class Anchor : IAnchor
    {
      public Anchor(string name, double position) { Name = name; Position = position; }
      public string Name { get; }
      public double Position { get; }
      public override string ToString() => Name;
    }
  }
}
