// Stand-in for the vendor platform's NumericValueEditorViewModel: the editor of a code style entry's
// number, between its bounds.
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class NumericValueEditorViewModel : ValueEditorViewModel<int>
  {
    public NumericValueEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry, int minValue, int maxValue)
      : base(lifetime, settings, entry)
    {
      MinValue = minValue;
      MaxValue = maxValue;
    }

    public int MinValue { get; }
    public int MaxValue { get; }
  }
}
