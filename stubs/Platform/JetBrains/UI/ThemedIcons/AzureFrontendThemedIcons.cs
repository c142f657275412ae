// Stand-in for the vendor platform's AzureFrontendThemedIcons: the icons of the Azure plug-in, one
// class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.UI.ThemedIcons
{
  public static class AzureFrontendThemedIcons
  {
    public sealed class FunctionAppRun : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(FunctionAppRun));
    }
  }
}
