// Stand-in for the vendor platform's margins of a control of the IDE's user interface: the margin
// of each side.
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public sealed class BeMargins
  {
    public BeMarginType Left { get; }
    public BeMarginType Top { get; }
    public BeMarginType Right { get; }
    public BeMarginType Bottom { get; }

    private BeMargins(BeMarginType left, BeMarginType top, BeMarginType right, BeMarginType bottom)
    {
      Left = left;
      Top = top;
      Right = right;
      Bottom = bottom;
    }

    public static BeMargins Create(BeMarginType left, BeMarginType top, BeMarginType right, BeMarginType bottom) =>
      new BeMargins(left, top, right, bottom);

    /// <summary>Margins of so many pixels on each side (the stand-in draws no margin).</summary>
    public static BeMargins Create(int left, int top, int right, int bottom) => new BeMargins(default, default, default, default);

    /// <summary>Margins of so many units of the type on each side (the stand-in draws no margin).</summary>
    public static BeMargins Create(BeMarginType type, int left, int top, int right, int bottom) => new BeMargins(type, type, type, type);

    /// <summary>The margin of a check box's text from its box, on the left.</summary>
    public static BeMargins CheckBoxMargin { get; } = Create(BeMarginType.Left, default, default, default);
  }
}
