// Stand-in for the vendor platform's IAnchor: where an item goes in a bulb menu, by its position
// among the menu's anchors.
namespace JetBrains.Application.UI.Controls.BulbMenu.Anchors
{
  public interface IAnchor
  {
    string Name { get; }
    double Position { get; }
  }
}
