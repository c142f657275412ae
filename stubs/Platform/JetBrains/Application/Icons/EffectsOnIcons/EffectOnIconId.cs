// Stand-in for the vendor platform's EffectOnIconId: an icon with an effect on it (its base icon).
using JetBrains.UI.Icons;

namespace JetBrains.Application.Icons.EffectsOnIcons
{
  public sealed class EffectOnIconId : IconId
  {
    public EffectOnIconId(IconId baseIcon) { BaseIcon = baseIcon; }
    public IconId BaseIcon { get; }
  }
}
