// Stand-in for the vendor platform's EffectOnIconId: an icon with an effect on it (its base icon).
using JetBrains.UI.Icons;

namespace JetBrains.Application.Icons.EffectsOnIcons
{
  public sealed class EffectOnIconId : IconId
  {
    public EffectOnIconId(IconId baseIcon) { BaseIcon = baseIcon; }

    /// <summary>The icon drawn with the opacity, over the tint (none where null) and with the saturation given.</summary>
    public EffectOnIconId(IconId baseIcon, double opacity, JetBrains.Util.Media.JetRgbaColor? tint, double saturation) : this(baseIcon)
    {
      Opacity = opacity;
      Tint = tint;
      Saturation = saturation;
    }

    public double Opacity { get; } = 1;
    public JetBrains.Util.Media.JetRgbaColor? Tint { get; }
    public double Saturation { get; } = 1;
    public IconId BaseIcon { get; }
  }
}
