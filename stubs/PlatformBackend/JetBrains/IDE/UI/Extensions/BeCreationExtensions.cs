// Stand-in for the vendor platform's BeCreationExtensions: controls made from values, and the
// grids' and texts' helpers. The IDE lays out a grid's elements; their sizing and alignment are
// not kept here.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeCreationExtensions
  {
    public static BeControl GetBeLabel(this string text) => new BeLabel(text, false);

    public static BeGrid AddElement(this BeGrid grid, BeControl element, BeSizingType sizing, BeAlignment alignment)
    {
      grid.Items.Add(element);
      return grid;
    }

    public static BeGrid AddElements(this BeGrid grid, params BeControl[] elements)
    {
      foreach (var element in elements) grid.Items.Add(element);
      return grid;
    }

    public static void SetText(this BeAbstractText text, string value) => text.Text.Value = value;
  }
}
