// Stand-in for the vendor platform's CodeInsightsThemedIcons: the icons of the code insights, one
// class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Resources
{
  public static class CodeInsightsThemedIcons
  {
    public sealed class InsightIL : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(InsightIL));
    }
  }
}
