/*
 * Applies the same rule to action timestamp models. A fix-typo rename model exposes its
 * suggestions as a data rule under the rename suggestions constant, and any other model yields an
 * empty sequence.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Actions.DataRules.Providers;
using JetBrains.MelbeTra.Refactorings.Rename;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public class SpellAndGrammarCheckerTimestampDataRuleProvider : RiderBackendActionTimestampDataRuleProvider
  {
    public IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel)
    {
      if (timestampModel is FixTypoWithRenameTimestampModel model)
      {
        yield return new DataRule<IList<string>>("FixTypoRenameSuggestions", FixTypoRenameSuggestionsDataConstant.SUGGESTIONS,
          _ => model.Suggestions);
      }
    }
  }
}
