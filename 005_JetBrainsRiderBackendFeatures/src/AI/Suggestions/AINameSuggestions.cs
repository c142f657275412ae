/*
 * Registers the backend handlers for two calls of the AI suggestions model: collecting
 * name-suggestion context and checking whether a name is valid. Both handlers are installed once,
 * in the constructor. Each one commits documents and runs the matching NameSuggestionsContext
 * method under a background read with retry, bound to the call's lifetime.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Backend.Features.AI.Suggestions.Context;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class AINameSuggestions
{
  public AINameSuggestions(SolutionModel solutionModel, NameSuggestionsContext nameSuggestionsContext, IPsiFiles psiFiles)
  {
    var model = solutionModel.GetCurrentSolution().GetAISuggestionsModel();

    // The work runs in a background read because the NameSuggestionsContext methods assert that
    // they are not on the main thread.
    model.CollectNameSuggestionContext.SetAsync(async (lt, parameters) =>
      await psiFiles.CommitWithRetryBackgroundRead(lt, () => nameSuggestionsContext.CollectNameSuggestionContext(parameters)));

    model.CheckIsValidName.SetAsync(async (lt, parameters) =>
      await psiFiles.CommitWithRetryBackgroundRead(lt, () => nameSuggestionsContext.CheckNameIsValid(parameters)));
  }
}
