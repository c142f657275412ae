/*
 * Exposes the rename suggestions carried by a frontend fix-typo action as a data rule under the
 * rename suggestions constant. Any other data constant yields no rules.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.MelbeTra.Refactorings.Rename;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public class SpellAndGrammarCheckerDataRuleProvider : IRdDataRuleProvider
  {
    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      if (constant is RdFixTypoWithRenameDataConstant rename)
      {
        yield return new DataRule<IList<string>>("FixTypoRenameSuggestions", FixTypoRenameSuggestionsDataConstant.SUGGESTIONS,
          _ => rename.Suggestions);
      }
    }
  }
}
