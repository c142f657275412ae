/*
 * Answers an action timestamp model of the fix-typo-with-rename kind with a single rule that
 * exposes its rename suggestions; any other model gives an empty sequence.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Refactorings.SpecificRefactorings;
using JetBrains.MelbeTra.Refactorings.Rename;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Actions.AsyncActions.DataRules.Providers;

namespace JetBrains.Rider.Backend.Features.ReSpeller;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class SpellAndGrammarCheckerTimestampDataRuleProvider : IRiderBackendActionTimestampDataRuleProvider
{
  public IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel)
  {
    if (timestampModel is FixTypoWithRenameTimestampModel model)
    {
      // The lambda ignores its data context and returns the model's suggestions each time the rule
      // is evaluated.
      yield return new DataRule<IList<string>>("FixTypoRenameSuggestions", FixTypoRenameSuggestionsDataConstant.SUGGESTIONS,
        _ => model.Suggestions);
    }
  }
}
