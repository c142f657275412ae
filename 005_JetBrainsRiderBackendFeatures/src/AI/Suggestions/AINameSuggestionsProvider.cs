/*
 * Supplies AI-backed name suggestions to the shared base provider. Whether suggestions are on
 * comes from the current solution's AI chat model. Each query goes through a session built on that
 * model and the logger. Each prompt and response pair is written to the name-suggestion logger.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Feature.Services.AI.Suggestions;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions
{
  [SolutionComponent]
  public class AINameSuggestionsProvider : AINameSuggestionsProviderBase
  {
    [NotNull] private readonly AIChatModel myChatModel;
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly AINameSuggestionsLogger myNameSuggestionsLogger;

    public AINameSuggestionsProvider(ISolution solution, IPsiFiles psiFiles,
      [NotNull] SolutionModel solutionModel, [NotNull] ILogger logger,
      [NotNull] AINameSuggestionsLogger nameSuggestionsLogger) : base(solution, psiFiles)
    {
      // The chat model is looked up once, at construction, and kept for the component's lifetime;
      // later state changes are read through its properties.
      myChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();
      myLogger = logger;
      myNameSuggestionsLogger = nameSuggestionsLogger;
    }

    /// <summary>
    /// Both the model's readiness and the name-suggestion setting must hold true; a property with
    /// no value counts as off.
    /// </summary>
    public override bool AreSuggestionsEnabled() =>
      myChatModel.IsReady.HasTrueValue() && myChatModel.IsNameSuggestionsEnabled.HasTrueValue();

    public override IconId GetSuggestionIcon() => CommonThemedIcons.AIOptions16.Id;

    /// <summary>
    /// A new session is created on every call and none is cached.
    /// </summary>
    protected override IQuerySession GetQuerySession() => new AINameSuggestionSession(myChatModel, myLogger);

    /// <summary>
    /// Prompt and response are joined into one log entry, with the response on a new line.
    /// </summary>
    public override void LogSuggestionSession(string prompt, string response) => myNameSuggestionsLogger.OnNameSuggestion(writer =>
      writer.WriteLine("Prompt: " + prompt + "\n Response: " + response));
  }
}
