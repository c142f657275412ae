// Stand-in for the vendor platform's PsiServicesThemedIcons: icons of the code model's services, one
// class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class PsiServicesThemedIcons
  {
    public sealed class Empty : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Empty));
    }
  }
}
