// Stand-in for the vendor platform's LiveTemplatesThemedIcons: the ids of the live templates' icons.

namespace JetBrains.MelbeTra.LiveTemplates.Resources
{
  public static class LiveTemplatesThemedIcons
  {
    public sealed class ScopeVB : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ScopeVB));
    }
  }
}
