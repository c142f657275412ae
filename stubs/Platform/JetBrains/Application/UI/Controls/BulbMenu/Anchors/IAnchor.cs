// Stand-in for the vendor platform's IAnchor: where an item goes in a bulb menu, by its position
// among the menu's anchors.
namespace JetBrains.Application.UI.Controls.BulbMenu.Anchors
{
  public interface IAnchor
  {
    string Name { get; }
    double Position { get; }
    /// <summary>The anchor of the group or submenu that holds this one; null at the menu's top.</summary>
    IAnchor ParentAnchor => null;
  }
}
