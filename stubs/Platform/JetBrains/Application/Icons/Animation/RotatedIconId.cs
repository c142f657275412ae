// Stand-in for the vendor platform's RotatedIconId: an icon turned round (its still icon).
using JetBrains.UI.Icons;

namespace JetBrains.Application.Icons.Animation
{
  public sealed class RotatedIconId : IconId
  {
    public RotatedIconId(IconId staticIcon) { StaticIcon = staticIcon; }
    public IconId StaticIcon { get; }
  }
}
