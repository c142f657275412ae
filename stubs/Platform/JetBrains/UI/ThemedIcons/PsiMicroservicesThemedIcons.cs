// Stand-in for the vendor platform's PsiMicroservicesThemedIcons: the icon of a web endpoint, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.UI.ThemedIcons
{
  public static class PsiMicroservicesThemedIcons
  {
    public sealed class Endpoint : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Endpoint));
    }
  }
}
