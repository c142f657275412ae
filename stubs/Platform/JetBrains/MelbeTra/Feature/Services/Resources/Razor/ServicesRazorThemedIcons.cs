// Stand-in for the vendor platform's ServicesRazorThemedIcons: the ids of the Razor features' icons.

namespace JetBrains.MelbeTra.Feature.Services.Resources.Razor
{
  public static class ServicesRazorThemedIcons
  {
    public sealed class ScopeRazor : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ScopeRazor));
    }
  }
}
