// Stand-in for the vendor platform's ServicesThemedIcons: the ids of the code model's services'
// icons (the scopes of templates among them), one class each.
namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class ServicesThemedIcons
  {
    public sealed class TypeHierarchyToolWindow : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(TypeHierarchyToolWindow));
    }

    public sealed class LiveTemplate : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(LiveTemplate));
    }

    public sealed class ScopeGlobal : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ScopeGlobal));
    }
  }
}
