/*
 * Answers a data constant of the fix-typo-with-rename kind with a single rule that exposes its
 * rename suggestions; any other constant gives an empty sequence.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Refactorings.SpecificRefactorings;
using JetBrains.MelbeTra.Refactorings.Rename;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class SpellAndGrammarCheckerDataRuleProvider : IRdDataRuleProvider
{
  public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
  {
    if (constant is RdFixTypoWithRenameDataConstant rename)
    {
      // The lambda ignores its data context and returns the suggestion list carried by the matched
      // constant.
      yield return new DataRule<IList<string>>("FixTypoRenameSuggestions", FixTypoRenameSuggestionsDataConstant.SUGGESTIONS,
        _ => rename.Suggestions);
    }
  }
}
