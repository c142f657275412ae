// Stand-in for the vendor platform's wrapping of a control of the IDE in a grid of its own.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeInGridEx
  {
    /// <summary>A grid in that direction that holds the control alone (the IDE lays out its size and margin).</summary>
    public static BeGrid InGrid(this BeControl control, GridOrientation orientation, BeSizingType sizing, BeMarginType margin)
    {
      var grid = new BeGrid(orientation);
      grid.Items.Add(control);
      return grid;
    }
  }
}
