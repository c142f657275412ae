// Stand-in for the vendor platform's DpiResolution: a resolution in dots per inch, horizontally and
// vertically.
namespace JetBrains.Util.Interop
{
  public readonly struct DpiResolution
  {
    public DpiResolution(double dpiX, double dpiY)
    {
      DpiX = dpiX;
      DpiY = dpiY;
    }

    public static readonly DpiResolution DeviceIndependent96Dpi = new DpiResolution(96, 96);

    public double DpiX { get; }
    public double DpiY { get; }

    public static DpiResolution operator *(DpiResolution resolution, double factor) => new DpiResolution(resolution.DpiX * factor, resolution.DpiY * factor);

    public override string ToString() => $"{DpiX}x{DpiY} dpi";
  }
}
