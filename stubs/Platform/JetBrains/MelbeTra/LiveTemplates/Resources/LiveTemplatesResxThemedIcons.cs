// Stand-in for the vendor platform's LiveTemplatesResxThemedIcons: the ids of the resource files' templates' icons.

namespace JetBrains.MelbeTra.LiveTemplates.Resources
{
  public static class LiveTemplatesResxThemedIcons
  {
    public sealed class Resx : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Resx));
    }
  }
}
