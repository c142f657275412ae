/*
 * Supplies AI-generated method names for the extract-method refactoring. The supplier reports
 * itself available only while the solution's chat model is ready and has name suggestions turned
 * on. GetSuggestionsAsync asks the base flow's ComposePrompt for a prompt and sends it through a
 * new AINameSuggestionSession. It then logs the prompt and response and lets the base flow's
 * ParseResponse turn the response into names. The chat model is read once, from the current
 * solution, when the component is constructed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.NameSuggestions;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class AIExtractMethodNameSuggestionsProvider : ExtractMethodNameSuggestionFlowBase, IExtractMethodNameSuggestionSupplier
{
  private readonly ILogger myLogger;
  private readonly AINameSuggestionsLogger myNameSuggestionsLogger;

  [NotNull]
  private readonly AIChatModel myChatModel;

  public AIExtractMethodNameSuggestionsProvider(
    [NotNull] ICodeSetProvider codeSetProvider,
    [NotNull] NamingManager namingManager,
    [NotNull] SolutionModel solutionModel,
    [NotNull] ILogger logger,
    [NotNull] AINameSuggestionsLogger nameSuggestionsLogger)
    : base(codeSetProvider, namingManager)
  {
    myLogger = logger;
    myNameSuggestionsLogger = nameSuggestionsLogger;

    myChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();
  }

  public bool IsAvailable()
  {
    // Both properties must report true; any other state of either one disables the supplier.
    return myChatModel.IsReady.HasTrueValue() && myChatModel.IsNameSuggestionsEnabled.HasTrueValue();
  }

  public IconId? GetSuggestionIcon()
  {
    return CommonThemedIcons.AIOptions16.Id;
  }


  public async Task<List<string>> GetSuggestionsAsync(Lifetime lifetime, ExtractMethodNameSuggestionContext context)
  {
    // Each request gets its own session over the shared chat model.
    var session = new AINameSuggestionSession(myChatModel, myLogger);
    var prompt = ComposePrompt(lifetime, context);
    // A missing prompt is logged and then raised as an exception, so callers see a failure rather
    // than an empty list.
    if (prompt == null)
    {
      myNameSuggestionsLogger.OnNameSuggestion(writer => writer.WriteLine("Prompt: null"));
      throw new InvalidOperationException("prompt == null");
    }
    // The query is bound to the caller's lifetime, so ending that lifetime ends the pending
    // request.
    var response = await session.Query(lifetime, prompt);
    myNameSuggestionsLogger.OnNameSuggestion(writer => writer.WriteLine($"Prompt: {prompt}\nResponse: {response}"));
    return ParseResponse(response, context);
  }
}
