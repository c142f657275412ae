// Stand-in for the vendor platform's RadioGroupViewModel: a group of radio buttons, its label and
// help, and whether a check box turns the whole group on.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class RadioGroupViewModel
  {
    public RadioGroupViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText label, JetBrains.UI.RichText.RichText labelHelp)
    {
      Label = new Property<JetBrains.UI.RichText.RichText>(lifetime, "Label", label);
      LabelHelp = new Property<JetBrains.UI.RichText.RichText>(lifetime, "LabelHelp", labelHelp);
      IsCheckBoxVisible = new Property<bool>(lifetime, "IsCheckBoxVisible");
    }

    public IProperty<JetBrains.UI.RichText.RichText> Label { get; }
    public IProperty<JetBrains.UI.RichText.RichText> LabelHelp { get; }
    public IProperty<bool> IsCheckBoxVisible { get; }
    public List<RadioButtonViewModel> RadioButtonViewModels { get; } = new List<RadioButtonViewModel>();
  }
}
