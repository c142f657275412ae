// Stand-in for the vendor platform's TiImageConverter: an icon's image as SVG text (the images are
// SVG text already here; a missing one is an empty image).
using JetBrains.Util;

namespace JetBrains.Application.Icons
{
  public static class TiImageConverter
  {
    public static string ToTiSvg(string image, OnError onError) => image ?? "<svg xmlns=\"http://www.w3.org/2000/svg\"/>";
  }
}
