// Stand-in for the vendor platform's FeaturesEnvironmentThemedIcons: icons of the features, one class
// each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class FeaturesEnvironmentThemedIcons
  {
    public sealed class AddFile : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(AddFile));
    }

    public sealed class TypeLayoutAlt : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TypeLayoutAlt));
    }
  }
}
