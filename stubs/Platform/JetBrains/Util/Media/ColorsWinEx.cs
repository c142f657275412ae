// Stand-in for the vendor platform's helpers of the framework's colors.
using System.Drawing;

namespace JetBrains.Util.Media
{
  public static class ColorsWinEx
  {
    public static JetRgbaColor ToJetRgbaColor(Color color) => new JetRgbaColor(color.R, color.G, color.B, color.A);
  }
}
