// Stand-in for the vendor platform's InvisibleAnchor: a place in a group of the bulb menu that shows
// no header of its own; the next one stands after it in the same group, a separator before it or not.
namespace JetBrains.Application.UI.Controls.BulbMenu.Anchors
{
  public class InvisibleAnchor : IAnchor
  {
    public InvisibleAnchor(IAnchor parentAnchor) : this(parentAnchor, 0, false)
    {
    }

    public InvisibleAnchor(IAnchor parentAnchor, double position, bool separate)
    {
      ParentAnchor = parentAnchor;
      Position = position;
      Separate = separate;
    }

    public IAnchor ParentAnchor { get; }
    public double Position { get; }
    /// <summary>Whether a separator stands before the items of this place.</summary>
    public bool Separate { get; }
    public string Name => ParentAnchor?.Name + "/" + Position;

    public InvisibleAnchor CreateNext(bool separate = false) => new InvisibleAnchor(ParentAnchor, Position + 1, separate);

    public override string ToString() => Name;
  }
}
