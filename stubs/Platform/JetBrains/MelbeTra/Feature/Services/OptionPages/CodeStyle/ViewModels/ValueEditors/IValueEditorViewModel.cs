// Stand-in for the vendor platform's IValueEditorViewModel: the editor of a code style entry's value:
// whether it is enabled and highlighted, and its tooltip.
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public interface IValueEditorViewModel
  {
    IProperty<bool> IsEnabled { get; }
    IProperty<bool> Highlight { get; }
    IProperty<string> Tooltip { get; }
  }
}
