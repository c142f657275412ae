// Stand-in for the vendor platform's JetSystemColors: the colors of the system's theme that texts use.
namespace JetBrains.Util.Media
{
  public static class JetSystemColors
  {
    public static readonly JetRgbaColor GrayText = new JetRgbaColor(109, 109, 109);
    public static readonly JetRgbaColor HotTrack = new JetRgbaColor(0, 102, 204);
  }
}
