// Stand-in for the vendor platform's JetRgbaColors: colors by their names.
namespace JetBrains.Util.Media
{
  /// <summary>
  /// Holds six named colors, each opaque through the constructor's default alpha of 255.
  /// </summary>
  public static class JetRgbaColors
  {
    public static readonly JetRgbaColor Gray = new JetRgbaColor(128, 128, 128);
    public static readonly JetRgbaColor Red = new JetRgbaColor(255, 0, 0);
    public static readonly JetRgbaColor Black = new JetRgbaColor(0, 0, 0);
    public static readonly JetRgbaColor LightYellow = new JetRgbaColor(255, 255, 224);
    public static readonly JetRgbaColor Aqua = new JetRgbaColor(0, 255, 255);
    public static readonly JetRgbaColor White = new JetRgbaColor(255, 255, 255);
  }
}
