/*
 * Answers the connected client's GetIconData requests with rendered pixels. Once the Unity
 * connection is alive, BindTo installs a handler that maps the requested icon model back to an
 * IconId through UnityIconHost. It renders that icon with the light or dark theme at the requested
 * scale and copies the bitmap into an RGBA array. The reply carries both the logical size and the
 * rendered pixel size, and is returned as an already completed task.
 */
using System.Drawing;
using System.Drawing.Imaging;
using JetBrains.Application.Icons;
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.Application.UI.Icons;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.SymbolIcons;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Icons;
using JetBrains.Util.Interop;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityIconProtocolHost
  {
    private readonly IconTheme myLightTheme;
    private readonly IconTheme myDarkTheme;
    private readonly UnityIconHost myIconHost;
    private readonly IIconIdOwner2 myCompiledIconOwner;

    public UnityIconProtocolHost(Lifetime lifetime, UnityIconHost iconHost, CompiledIconCsIdOwner compiledIconOwner, UnityProtocolController protocolController)
    {
      myIconHost = iconHost;
      myCompiledIconOwner = compiledIconOwner;
      // Each theme combines symbol and generic icon aspects with a Rider aspect, and the light and
      // dark themes differ only in which variants they name.
      myLightTheme = IconTheme.FromAspectsUnsorted(new[] { PsiSymbolIconThemeAspect.SymbolsVs11Gray, GenericIconThemeAspect.Gray, new IconThemeAspect("Rider", 2.0, "RiderLight") });
      myDarkTheme = IconTheme.FromAspectsUnsorted(new[] { PsiSymbolIconThemeAspect.SymbolsVs11GrayDark, GenericIconThemeAspect.GrayDark, new IconThemeAspect("Rider", 2.0, "RiderDark") });

      ReactiveEx.WhenTrue(protocolController.UnityConnectionAlive, lifetime, lf =>
      {
        var api = protocolController.GetModel<UnitySolutionModel>().RiderFlowModel.Value;

        BindTo(lf, api);
      });
    }

    private void BindTo(Lifetime lf, Rider.Model.RiderFlowApi model)
    {
      model.GetIconData.Set((callLifetime, iconParams) =>
      {
        var id = myIconHost.UnTransform(iconParams.IconModel);

        var tiImage = myCompiledIconOwner.TryGetImage2(id, iconParams.IsDarkMode ? myDarkTheme : myLightTheme, null, OnError.LogException);

        var logicalSize = tiImage.GetLogicalSize();
        // Scale is a percentage: with 150, the resolution is 96 * 1.5 = 144 dpi, so a 16-unit
        // logical icon renders 24 pixels wide.
        var gdipBitmapAvalonRendered = TiImageConverter.ToGdipBitmapAvalonRendered(tiImage, DpiResolution.DeviceIndependent96Dpi * (iconParams.Scale / 100f), null);

        var rgbaColors = new RgbaColor[gdipBitmapAvalonRendered.Width * gdipBitmapAvalonRendered.Height];

        // Locking as Format32bppArgb fixes the in-memory byte order at B, G, R, A for each pixel,
        // which is the order the loop below reads.
        var bitmapData = gdipBitmapAvalonRendered.LockBits(new Rectangle(new Point(), gdipBitmapAvalonRendered.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        try
        {
          unsafe
          {
            var pixel = (byte*) bitmapData.Scan0.ToPointer();

            for (int y = 0; y < gdipBitmapAvalonRendered.Height; y++)
            {
              // Each row starts at a multiple of Stride rather than width * 4, because bitmap rows
              // may be padded.
              var row = pixel + y * bitmapData.Stride;

              for (int x = 0; x < gdipBitmapAvalonRendered.Width; x++)
              {
                var b = *row++;
                var g = *row++;
                var r = *row++;
                var a = *row++;

                // Rows are flipped vertically: with height 16, source row 0 lands in target row
                // 15.
                rgbaColors[(gdipBitmapAvalonRendered.Height - 1 - y) * gdipBitmapAvalonRendered.Width + x] = new RgbaColor(r, g, b, a);
              }
            }
          }
        }
        finally
        {
          gdipBitmapAvalonRendered.UnlockBits(bitmapData);
        }

        var rdTask = new RdTask<IconDataResult>();
        rdTask.Set(new IconDataResult((int) logicalSize.Width, (int) logicalSize.Height, gdipBitmapAvalonRendered.Width, gdipBitmapAvalonRendered.Height, rgbaColors));
        return rdTask;
      });
    }
  }
}
