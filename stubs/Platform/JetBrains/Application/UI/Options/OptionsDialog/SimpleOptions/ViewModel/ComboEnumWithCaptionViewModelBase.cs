// Stand-in for the vendor platform's ComboEnumWithCaptionViewModelBase: a combo box of a simple
// options page over an enumeration's values, as they are presented, between its captions.
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  /// <summary>
  /// Holds the given captions, postfix URL and presented values plus a PresentedValue property; its
  /// only search keyword is the prefix caption's text.
  /// </summary>
  public abstract class ComboEnumWithCaptionViewModelBase : OptionEntityPrimitive
  {
    protected ComboEnumWithCaptionViewModelBase(Lifetime lifetime, JetBrains.UI.RichText.RichText prefixCaption,
      JetBrains.UI.RichText.RichText postfixCaption, string postfixUrl, IEnumerable<string> allPresentedValues) : base(lifetime)
    {
      PrefixCaption = prefixCaption;
      PostfixCaption = postfixCaption;
      PostfixUrl = postfixUrl;
      AllPresentedValues = allPresentedValues;
      PresentedValue = new Property<string>(lifetime, "PresentedValue");
    }

    public JetBrains.UI.RichText.RichText PrefixCaption { get; }
    public JetBrains.UI.RichText.RichText PostfixCaption { get; }
    public string PostfixUrl { get; }
    public IEnumerable<string> AllPresentedValues { get; }
    public IProperty<string> PresentedValue { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(PrefixCaption?.Text); }
  }
}
