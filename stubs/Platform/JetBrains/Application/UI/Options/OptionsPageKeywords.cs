// Stand-in for the vendor platform's OptionsPageKeywords: the words of an options page.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Options
{
  public class OptionsPageKeywords
  {
    public OptionsPageKeywords(IEnumerable<OptionsPageKeyword> keywords) => Keywords = new List<OptionsPageKeyword>(keywords);

    public IReadOnlyList<OptionsPageKeyword> Keywords { get; }
  }
}
