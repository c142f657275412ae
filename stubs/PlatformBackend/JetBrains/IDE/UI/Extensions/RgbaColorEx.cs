// Stand-in for the vendor platform's helpers between colors and the protocol's colors.
using System.Drawing;
using JetBrains.Rider.Model;
using JetBrains.Util.Media;

namespace JetBrains.IDE.UI.Extensions
{
  public static class RgbaColorEx
  {
    public static RgbaColor ToModel(this JetRgbaColor color) => new RgbaColor(color.R, color.G, color.B, color.A);
    public static Color ToColor(this RgbaColor color) => Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
  }
}
