// Stand-in for the vendor platform's base of the code style entries' value editors: the value of a
// settings entry, read from the settings that the page edits, and each value edited written there.
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors
{
  public abstract class ValueEditorViewModel<T> : IValueEditorViewModel
  {
    protected ValueEditorViewModel(Lifetime lifetime, OptionsSettingsSmartContext settings, SettingsScalarEntry entry)
    {
      Entry = entry;
      Value = new Property<T>(lifetime, entry.LocalName, (T)settings.GetValue(entry));
      Value.Change.Advise_HasNew(lifetime, args =>
      {
        if (args.HasOld) settings.SetValue(entry, args.New);
      });
    }

    public SettingsScalarEntry Entry { get; }
    public IProperty<T> Value { get; }
    public IProperty<bool> IsEnabled { get; } = new Property<bool>("IsEnabled", true);
    public IProperty<bool> Highlight { get; } = new Property<bool>("Highlight", false);
    public IProperty<string> Tooltip { get; } = new Property<string>("Tooltip", string.Empty);
  }
}
