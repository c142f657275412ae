// Stand-in for the vendor platform's HeaderOptionViewModel: a header of a simple options page.
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class HeaderOptionViewModel : OptionEntityPrimitive
  {
    public HeaderOptionViewModel(Lifetime lifetime, string text) : base(lifetime) => Text = text;

    public string Text { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(Text); }
  }
}
