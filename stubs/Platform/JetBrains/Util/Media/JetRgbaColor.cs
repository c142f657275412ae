// Stand-in for the vendor platform's JetRgbaColor: a color by its red, green, blue and alpha bytes.
namespace JetBrains.Util.Media
{
  public readonly struct JetRgbaColor
  {
    public JetRgbaColor(byte r, byte g, byte b, byte a = 255)
    {
      R = r;
      G = g;
      B = b;
      A = a;
    }

    public byte R { get; }
    public byte G { get; }
    public byte B { get; }
    public byte A { get; }
    public static JetRgbaColor FromArgb(byte a, byte r, byte g, byte b) => new(r, g, b, a);
    public static JetRgbaColor FromRgba(byte r, byte g, byte b, byte a) => new(r, g, b, a);
    public static JetRgbaColor FromRgb(byte r, byte g, byte b) => new(r, g, b);

    /// <summary>An opaque color from an integer whose bytes, from the lowest, are blue, green and red.</summary>
    public static JetRgbaColor From_BB_GG_RR(int value) => new((byte)(value >> 16), (byte)(value >> 8), (byte)value);

    public override string ToString() => $"#{R:X2}{G:X2}{B:X2}{A:X2}";
  }
}
