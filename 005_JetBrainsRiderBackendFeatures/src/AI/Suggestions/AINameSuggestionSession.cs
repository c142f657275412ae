/*
 * Forwards a prompt text to the chat model's name-suggestion call as a task that completes with
 * the model's reply. The call is tied to the caller's lifetime.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions;

public class AINameSuggestionSession(
  [NotNull] AIChatModel chatModel,
  [NotNull] ILogger logger)
  : IQuerySession
{
  [NotNull] private readonly AIChatModel myChatModel = chatModel;
  [NotNull] private readonly ILogger myLogger = logger;

  public Task<string> Query(Lifetime lifetime, string request)
  {
    // The warning is attached to the caller's lifetime, so it is written whenever that lifetime
    // ends.
    lifetime.OnTermination(() => myLogger.Warn("Name suggestion query was terminated"));
    var parameters = new GetNameSuggestionsParameters(request);
    return myChatModel.GetNameSuggestions.Start(lifetime, parameters).AsTask();
  }
}
