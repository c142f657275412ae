// Stand-in for the vendor platform's RootAnchor: the top of a bulb menu, which the other anchors stand under.
namespace JetBrains.Application.UI.Controls.BulbMenu.Anchors
{
  public sealed class RootAnchor : IAnchor
  {
    public static readonly RootAnchor Instance = new RootAnchor();

    private RootAnchor() { }

    public string Name => "Root";
    public double Position => 0;
  }
}
