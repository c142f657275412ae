// Stand-in for the vendor platform's helpers of icon images (SVG text here): the logical size of an
// image, from its root's width and height (16 by 16 where it gives none).
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace JetBrains.Application.Icons
{
  public static class TiImageEx
  {
    public static SizeF GetLogicalSize(this string image)
    {
      var root = XDocument.Parse(TiImageConverter.ToTiSvg(image, default)).Root;
      return new SizeF(Length(root?.Attribute("width")?.Value), Length(root?.Attribute("height")?.Value));
    }

    private static float Length(string value) =>
      float.TryParse(value?.TrimEnd('p', 'x'), NumberStyles.Float, CultureInfo.InvariantCulture, out var length) ? length : 16;
  }
}
