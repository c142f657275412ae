// Stand-in for the vendor platform's BoolValueEditorViewModel: the editor of a code style entry that is on or off.
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class BoolValueEditorViewModel : ValueEditorViewModel<bool>
  {
    public BoolValueEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry) : base(lifetime, settings, entry) { }
  }
}
