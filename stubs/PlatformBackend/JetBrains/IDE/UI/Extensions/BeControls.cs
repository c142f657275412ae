// Stand-in for the vendor platform's BeControls: makes the IDE's UI controls that the backend
// fills (grids and texts).
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeControls
  {
    public static BeGrid GetEmptyGrid() => new BeGrid();

    public static BeText GetLabel() => new BeText();
  }
}
