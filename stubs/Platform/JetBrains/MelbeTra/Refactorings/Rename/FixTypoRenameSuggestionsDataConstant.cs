// Stand-in for the vendor platform's FixTypoRenameSuggestionsDataConstant: the names that a typo fix suggests to rename to, as
// the data of the rename.
using System.Collections.Generic;
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Refactorings.Rename
{
  public static class FixTypoRenameSuggestionsDataConstant
  {
    public static readonly DataConstant<IList<string>> SUGGESTIONS = new("FixTypoRenameSuggestions");
  }
}
