// Stand-in for the vendor platform's ColorIconId: an icon of one color.
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Icons.ColorIcons
{
  public sealed class ColorIconId : IconId
  {
    public ColorIconId(JetBrains.Util.Media.JetRgbaColor color) { Color = color; }
    public JetBrains.Util.Media.JetRgbaColor Color { get; }
  }
}
