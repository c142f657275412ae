// Stand-in for the vendor platform's FlaggedEnumValueEditorViewModel: the editor of a code style entry
// that takes any of its enum's flags; the value is made again from the flags checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class FlaggedEnumValueEditorViewModel : ValueEditorViewModel<object>
  {
    public FlaggedEnumValueEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry) : base(lifetime, settings, entry)
    {
      Items = Value.Value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
        .Select(field => new FlaggedEnumMemberViewModel(field, Has(Convert.ToInt32(field.GetValue(null))))).ToList();
    }

    public IReadOnlyList<FlaggedEnumMemberViewModel> Items { get; }

    public bool Has(int flag) => (Convert.ToInt32(Value.Value) & flag) == flag;

    public void UpdateValue() =>
      Value.Value = Enum.ToObject(Value.Value.GetType(), Items.Where(item => item.IsChecked.Value).Aggregate(0, (value, item) => value | Convert.ToInt32(item.Field.GetValue(null))));
  }
}
