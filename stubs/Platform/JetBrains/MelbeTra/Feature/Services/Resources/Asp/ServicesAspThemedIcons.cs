// Stand-in for the vendor platform's ServicesAspThemedIcons: the ids of the ASP.NET features' icons.

namespace JetBrains.MelbeTra.Feature.Services.Resources.Asp
{
  public static class ServicesAspThemedIcons
  {
    public sealed class ScopeAsp : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ScopeAsp));
    }
  }
}
