// Stand-in for the vendor platform's TiImageConverter: an icon's image as SVG text (the images are
// SVG text already here; a missing one is an empty image), and as a bitmap at a resolution: the
// renderer of the images is not here, so the bitmap has the image's size at that resolution and no
// drawing (GDI+ bitmaps work on Windows only).
using JetBrains.Util;

namespace JetBrains.Application.Icons
{
  public static class TiImageConverter
  {
    public static string ToTiSvg(string image, OnError onError) => image ?? "<svg xmlns=\"http://www.w3.org/2000/svg\"/>";

    public static System.Drawing.Bitmap ToGdipBitmapAvalonRendered(string image, JetBrains.Util.Interop.DpiResolution resolution, object theme)
    {
      var size = image.GetLogicalSize();
      return new System.Drawing.Bitmap((int)System.Math.Ceiling(size.Width * resolution.DpiX / 96), (int)System.Math.Ceiling(size.Height * resolution.DpiY / 96));
    }
  }
}
