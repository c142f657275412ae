// Stand-in for the vendor platform's RadioButtonViewModel: a radio button of a group, its label and
// tooltip, whether it is checked or disabled, and the options that it enables.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class RadioButtonViewModel
  {
    public RadioButtonViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText label, JetBrains.UI.RichText.RichText toolTip)
    {
      Label = new Property<JetBrains.UI.RichText.RichText>(lifetime, "Label", label);
      ToolTip = new Property<JetBrains.UI.RichText.RichText>(lifetime, "ToolTip", toolTip);
      IsChecked = new Property<bool>(lifetime, "IsChecked");
      ShouldBeDisabled = new Property<bool>(lifetime, "ShouldBeDisabled");
    }

    public IProperty<JetBrains.UI.RichText.RichText> Label { get; }
    public IProperty<JetBrains.UI.RichText.RichText> ToolTip { get; }
    public IProperty<bool> IsChecked { get; }
    public IProperty<bool> ShouldBeDisabled { get; }
    public List<IOptionEntity> DependentItems { get; } = new List<IOptionEntity>();
  }
}
