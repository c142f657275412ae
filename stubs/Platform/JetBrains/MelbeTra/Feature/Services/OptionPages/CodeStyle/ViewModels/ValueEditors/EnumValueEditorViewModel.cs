// Stand-in for the vendor platform's EnumValueEditorViewModel: the editor of a code style entry that
// takes one of its enum's values, each with its name.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class EnumValueEditorViewModel : ValueEditorViewModel<object>
  {
    public EnumValueEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry) : base(lifetime, settings, entry)
    {
      Items = Enum.GetValues(Value.Value.GetType()).Cast<object>().Select(value => new EnumValueItem(value.ToString(), value)).ToList();
    }

    public IReadOnlyList<EnumValueItem> Items { get; }

    public sealed class EnumValueItem
    {
      public EnumValueItem(string name, object value)
      {
        Name = name;
        Value = value;
      }

      public string Name { get; }
      public object Value { get; }
    }
  }
}
