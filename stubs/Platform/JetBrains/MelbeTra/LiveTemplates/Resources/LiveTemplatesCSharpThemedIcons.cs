// Stand-in for the vendor platform's LiveTemplatesCSharpThemedIcons: the ids of the C# live templates' icons.

namespace JetBrains.MelbeTra.LiveTemplates.Resources
{
  public static class LiveTemplatesCSharpThemedIcons
  {
    public sealed class ScopeCS : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ScopeCS));
    }
  }
}
