// Stand-in for the vendor platform's CompiledIconId: an icon of a pack of compiled icons, by the
// pack and its name.
using System;

namespace JetBrains.UI.Icons.CompiledIcons
{
  public sealed class CompiledIconId : IconId
  {
    public CompiledIconId(Lazy<string> iconPack, string iconName)
    {
      IconPack = iconPack;
      IconName = iconName;
    }

    public Lazy<string> IconPack { get; }
    public string IconName { get; }
  }
}
