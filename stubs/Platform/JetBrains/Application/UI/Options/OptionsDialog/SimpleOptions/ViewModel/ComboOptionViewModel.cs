// Stand-in for the vendor platform's ComboOptionViewModel: a combo box of a simple options page, its
// points (values with their tooltips) and the selected value; Refresh fires when the values change.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class ComboOptionViewModel : OptionEntityPrimitive
  {
    public ComboOptionViewModel(Lifetime lifetime, JetBrains.UI.RichText.RichText prefix, JetBrains.UI.RichText.RichText suffix,
      string suffixUrl, JetBrains.UI.RichText.RichText tooltip) : base(lifetime)
    {
      Prefix = prefix;
      Suffix = suffix;
      SuffixUrl = suffixUrl;
      Tooltip = tooltip;
      SelectedValue = new Property<string>(lifetime, "SelectedValue");
    }

    public JetBrains.UI.RichText.RichText Prefix { get; }
    public JetBrains.UI.RichText.RichText Suffix { get; }
    public string SuffixUrl { get; }
    public JetBrains.UI.RichText.RichText Tooltip { get; }
    public List<ComboOptionPoint> Points { get; } = new List<ComboOptionPoint>();
    public IEnumerable<string> AllPossibleValues => Points.Select(point => point.Text);
    public IEnumerable<string> AllPossibleToolTips => Points.Select(point => point.ToolTip);
    public IProperty<string> SelectedValue { get; }
    public ISimpleSignal Refresh { get; } = new SimpleSignal("Refresh");

    public override IEnumerable<OptionsPageKeyword> GetKeywords() => AllPossibleValues.Select(value => new OptionsPageKeyword(value));
  }
}
