// Stand-in for the vendor platform's BeControls: makes the IDE's UI controls that the backend
// fills (grids and texts).
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeControls
  {
    public static BeGrid GetEmptyGrid() => new BeGrid();

    public static BeGrid GetGrid() => new BeGrid();

    /// <summary>An icon of the IDE's icon packs, as the icon host gives it to the IDE.</summary>
    public static BeIcon GetBeIcon(JetBrains.UI.Icons.IconId iconId, IconHostBase iconHost) => new BeIcon(iconHost.Transform(iconId));

    public static BeText GetLabel() => new BeText();
  }
}
