// Stand-in for the vendor platform's JetRgbaColors: colors by their names.
namespace JetBrains.Util.Media
{
  public static class JetRgbaColors
  {
    public static readonly JetRgbaColor Gray = new JetRgbaColor(128, 128, 128);
    public static readonly JetRgbaColor Red = new JetRgbaColor(255, 0, 0);
  }
}
