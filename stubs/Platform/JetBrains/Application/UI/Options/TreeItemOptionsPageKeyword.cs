// Stand-in for the vendor platform's TreeItemOptionsPageKeyword: a word of an options page with
// the words of the items below it.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Options
{
  public class TreeItemOptionsPageKeyword : OptionsPageKeyword
  {
    public TreeItemOptionsPageKeyword(string word, IEnumerable<OptionsPageKeyword> children) : base(word) => Children = new List<OptionsPageKeyword>(children);

    public IReadOnlyList<OptionsPageKeyword> Children { get; }
  }
}
