// Stand-in for the vendor platform's RichTextOptionViewModel: a text of a simple options page.
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class RichTextOptionViewModel : OptionEntityPrimitive
  {
    public RichTextOptionViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText richText) : base(lifetime) => RichText = richText;

    public JetBrains.UI.RichText.RichText RichText { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(RichText?.Text); }
  }
}
