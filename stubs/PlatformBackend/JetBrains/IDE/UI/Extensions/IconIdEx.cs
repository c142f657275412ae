// Stand-in for the vendor platform's helper that turns an icon id into the protocol's icon model.
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.IDE.UI.Extensions
{
  public static class IconIdEx
  {
    public static IconModel GetIcon(this IconId iconId, IconHostBase iconHost) => iconHost.Transform(iconId);
  }
}
