// Stand-in for the vendor platform's BulbThemedIcons: the icons of the bulb, one class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class BulbThemedIcons
  {
    public sealed class GhostBulb : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(GhostBulb));
    }
  }
}
