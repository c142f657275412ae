// Stand-in for the vendor platform's CustomOption: an option of a simple options page drawn by its
// own automation (the view model that the page hands in).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public class CustomOption : OptionEntityPrimitive
  {
    public CustomOption(Lifetime lifetime, object automation) : base(lifetime) => Automation = automation;

    public object Automation { get; }

    public override IEnumerable<OptionsPageKeyword> GetKeywords() => Enumerable.Empty<OptionsPageKeyword>();
  }
}
