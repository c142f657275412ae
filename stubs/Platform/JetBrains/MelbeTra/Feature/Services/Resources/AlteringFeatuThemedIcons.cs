// Stand-in for the vendor platform's AlteringFeatuThemedIcons: the ids of the altering features'
// icons, one class each.
namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class AlteringFeatuThemedIcons
  {
    public sealed class CodeCleanupOptionPage : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(CodeCleanupOptionPage));
    }
  }
}
