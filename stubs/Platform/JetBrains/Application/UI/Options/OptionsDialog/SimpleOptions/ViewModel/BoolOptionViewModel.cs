// Stand-in for the vendor platform's BoolOptionViewModel: a check box of a simple options page.
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  /// <summary>
  /// A check box; the options' search finds it only by its label's text.
  /// </summary>
  public class BoolOptionViewModel : OptionEntityPrimitive
  {
    public BoolOptionViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText richText, string toolTipText) : base(lifetime)
    {
      RichText = richText;
      ToolTipText = toolTipText;
      CheckedProperty = new Property<bool>(lifetime, "Checked");
    }

    public JetBrains.UI.RichText.RichText RichText { get; }
    public string ToolTipText { get; }
    public IProperty<bool> CheckedProperty { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(RichText?.Text); }
  }
}
