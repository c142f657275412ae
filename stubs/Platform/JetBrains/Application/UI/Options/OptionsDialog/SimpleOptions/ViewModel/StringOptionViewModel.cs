// Stand-in for the vendor platform's StringOptionViewModel: a text box of a simple options page.
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  /// <summary>
  /// A text box whose string starts empty; search finds it by its label's text only.
  /// </summary>
  public class StringOptionViewModel : OptionEntityPrimitive
  {
    public StringOptionViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText text, string toolTipText, bool acceptsReturn) : base(lifetime)
    {
      Text = text;
      ToolTipText = toolTipText;
      AcceptsReturn = acceptsReturn;
      StringProperty = new Property<string>(lifetime, "String", string.Empty);
    }

    public JetBrains.UI.RichText.RichText Text { get; }
    public string ToolTipText { get; }
    public bool AcceptsReturn { get; }
    public IProperty<string> StringProperty { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() { yield return new OptionsPageKeyword(Text?.Text); }
  }
}
