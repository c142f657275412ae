// Stand-in for the vendor platform's RadioOptionViewModel: a group of radio buttons of a simple options page.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class RadioOptionViewModel : OptionEntityPrimitive
  {
    public RadioOptionViewModel(Lifetime lifetime, RadioGroupViewModel radioGroupViewModel) : base(lifetime) => RadioGroupViewModel = radioGroupViewModel;

    public RadioGroupViewModel RadioGroupViewModel { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() =>
      RadioGroupViewModel.RadioButtonViewModels.Select(button => new OptionsPageKeyword(button.Label.Value?.Text));
  }
}
