// Stand-in for the vendor platform's IntOptionViewModel: a number box of a simple options page,
// between its captions, in its range.
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  /// <summary>
  /// A number box whose value starts at MinValue; search finds it by the prefix caption only, not
  /// its postfix.
  /// </summary>
  public class IntOptionViewModel : OptionEntityPrimitive
  {
    public IntOptionViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText prefixCaption, JetBrains.UI.RichText.RichText postfixCaption,
      string toolTipText, int minValue, int maxValue, int step) : base(lifetime)
    {
      PrefixCaption = prefixCaption;
      PostfixCaption = postfixCaption;
      ToolTipText = toolTipText;
      MinValue = minValue;
      MaxValue = maxValue;
      Step = step;
      IntValueProperty = new Property<int>(lifetime, "IntValue", minValue);
    }

    public JetBrains.UI.RichText.RichText PrefixCaption { get; }
    public JetBrains.UI.RichText.RichText PostfixCaption { get; }
    public string ToolTipText { get; }
    public int MinValue { get; }
    public int MaxValue { get; }
    public int Step { get; }
    public IProperty<int> IntValueProperty { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(PrefixCaption?.Text); }
  }
}
