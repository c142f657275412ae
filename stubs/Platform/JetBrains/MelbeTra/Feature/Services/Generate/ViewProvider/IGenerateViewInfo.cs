// Stand-in for the vendor platform's IGenerateViewInfo: the title, description, icon and grouping of a
// generate dialog.
using JetBrains.MelbeTra.Feature.Services.Generate;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Generate.ViewProvider
{
  public interface IGenerateViewInfo
  {
    string WindowTitle { get; }
    string Description { get; }
    IconId Icon { get; }
    GeneratorGroupingBehavior GroupingBehavior { get; }
  }
}
