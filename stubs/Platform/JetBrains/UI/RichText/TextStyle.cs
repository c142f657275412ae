// Stand-in for the vendor platform's TextStyle: the style of a part of a rich text, here by the
// name of the text attributes the IDE draws it with.
namespace JetBrains.UI.RichText
{
  public sealed class TextStyle
  {
    public static readonly TextStyle Default = new TextStyle(null);

    public TextStyle(string attributesKey) { AttributesKey = attributesKey; }

    public TextStyle(JetFontStyles fontStyle) { FontStyle = fontStyle; }

    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public TextStyle(JetFontStyles fontStyle, JetBrains.Util.Media.JetRgbaColor foregroundColor)
    {
      FontStyle = fontStyle;
      ForegroundColor = foregroundColor;
    }

    public TextStyle(JetFontStyles fontStyle, JetBrains.Util.Media.JetRgbaColor foregroundColor, JetBrains.Util.Media.JetRgbaColor backgroundColor)
    {
      FontStyle = fontStyle;
      ForegroundColor = foregroundColor;
      BackgroundColor = backgroundColor;
    }

    /// <summary>A plain font in the foreground color over the background color.</summary>
    public TextStyle(JetBrains.Util.Media.JetRgbaColor foregroundColor, JetBrains.Util.Media.JetRgbaColor backgroundColor)
    {
      ForegroundColor = foregroundColor;
      BackgroundColor = backgroundColor;
    }

    /// <summary>A style of a plain font in the color.</summary>
    public static TextStyle FromForeColor(JetBrains.Util.Media.JetRgbaColor color) => new TextStyle((string)null) { ForegroundColor = color };

    /// <summary>A style of a plain font in the color.</summary>
    public static TextStyle FromForeColor(System.Drawing.Color color) => FromForeColor(new JetBrains.Util.Media.JetRgbaColor(color.R, color.G, color.B, color.A));

    public string AttributesKey { get; }
    public JetFontStyles FontStyle { get; }
    public JetBrains.Util.Media.JetRgbaColor? ForegroundColor { get; private init; }
    public JetBrains.Util.Media.JetRgbaColor? BackgroundColor { get; }
    public override string ToString() => AttributesKey ?? "";
  }
}
