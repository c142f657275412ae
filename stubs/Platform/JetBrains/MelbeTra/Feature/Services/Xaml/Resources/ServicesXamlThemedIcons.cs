// Stand-in for the vendor platform's ServicesXamlThemedIcons: the ids of the XAML features' icons.

namespace JetBrains.MelbeTra.Feature.Services.Xaml.Resources
{
  public static class ServicesXamlThemedIcons
  {
    public sealed class ScopeXaml : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ScopeXaml));
    }
  }
}
