// Stand-in for the vendor platform's OrderedItemCollectionEditorViewModel: the editor of a code style
// entry that orders its items, kept in the setting as their names separated by commas.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public class OrderedItemCollectionEditorViewModel : ValueEditorViewModel<string>
  {
    public OrderedItemCollectionEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry) : base(lifetime, settings, entry) { }

    public IEnumerable<string> Modifiers => (Value.Value ?? string.Empty).Split(',').Select(item => item.Trim()).Where(item => item.Length > 0);

    public void UpdateValue(IEnumerable<string> items) => Value.Value = string.Join(",", items);
  }
}
