// Stand-in for the vendor platform's automation of the options: the layers that a dialog can save
// to (the stand-in store's one layer, the default) and the page shown in preview.
using System.Collections.Generic;
using JetBrains.DataFlow;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsAutomation
  {
    public IReadOnlyList<SettingsSaveTarget> SaveToLayers { get; } = new[] { new SettingsSaveTarget("This computer", "", 0, true) };

    public IProperty<OptionsPageInOptionsContextAutomation> SelectedPageInContextForPreview { get; } =
      new Property<OptionsPageInOptionsContextAutomation>("SelectedPageInContextForPreview");
  }
}
