// Stand-in for the vendor platform's PsiFeaturesUnsortedThemedIcons: the ids of the code features' icons, one class each.
namespace JetBrains.MelbeTra.Resources.Resources.Icons
{
  public static class PsiFeaturesUnsortedThemedIcons
  {
    public sealed class FuncZoneAnalyze : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(FuncZoneAnalyze));
    }
  }
}
