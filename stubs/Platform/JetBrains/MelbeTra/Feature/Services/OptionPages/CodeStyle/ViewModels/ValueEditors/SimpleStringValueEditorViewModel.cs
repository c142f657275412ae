// Stand-in for the vendor platform's SimpleStringValueEditorViewModel: the editor of a code style entry's text.
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class SimpleStringValueEditorViewModel : ValueEditorViewModel<string>
  {
    public SimpleStringValueEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry) : base(lifetime, settings, entry) { }
  }
}
