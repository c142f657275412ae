// Stand-in for the vendor platform's IIconHost.Transform: the icon host the backend hands out is its
// IconHostBase, which turns an icon id into the protocol's icon model.
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.IDE.UI
{
  public static class IconHostEx
  {
    public static IconModel Transform(this IIconHost iconHost, IconId iconId) => ((IconHostBase)iconHost).Transform(iconId);
  }
}
