// Stand-in for the vendor platform's helper that puts one control in a grid in place of what it
// holds.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeGridElementEx
  {
    /// <summary>The grid holds the control alone (nothing, for a null control).</summary>
    public static BeGrid SetElement(this BeGrid grid, BeControl element, BeSizingType sizing = BeSizingType.Flex)
    {
      grid.Items.Clear();
      if (element != null) grid.AddElement(element, sizing);
      return grid;
    }
  }
}
