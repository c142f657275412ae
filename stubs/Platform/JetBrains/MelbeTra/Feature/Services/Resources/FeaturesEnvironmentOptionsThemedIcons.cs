// Stand-in for the vendor platform's FeaturesEnvironmentOptionsThemedIcons: the icons of the
// features' options pages, one class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class FeaturesEnvironmentOptionsThemedIcons
  {
    public sealed class GeneratedCode : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(GeneratedCode));
    }
  }
}
