// Stand-in for the vendor platform's layer of the defaults that the product overrides: once the
// shell starts, each IExtraOverridenDefaultSetting writes its values into the store's product
// defaults, which values that the user stored still take precedence over.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Settings;

namespace JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop
{
  [ShellComponent]
  public class ExtraOverriddenDefaultSettingsLayer
  {
    public ExtraOverriddenDefaultSettingsLayer(ISettingsStore settingsStore, IEnumerable<IExtraOverridenDefaultSetting> settings)
    {
      var defaults = settingsStore.BindToContextTransient(ContextRange.ProductDefaults);
      foreach (var setting in settings) setting.SetExtraValues(defaults);
    }
  }
}
