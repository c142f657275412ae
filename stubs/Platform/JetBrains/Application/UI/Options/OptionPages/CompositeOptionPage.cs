// Stand-in for the vendor platform's CompositeOptionPage: an options page made of other pages,
// shown one below the other.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Options.OptionPages
{
  public class CompositeOptionPage : IOptionsPage
  {
    public CompositeOptionPage(IEnumerable<IOptionsPage> pages) => Pages = new List<IOptionsPage>(pages);

    public IReadOnlyList<IOptionsPage> Pages { get; }

    public bool OnOk()
    {
      var ok = true;
      foreach (var page in Pages) ok &= page.OnOk();
      return ok;
    }
  }
}
